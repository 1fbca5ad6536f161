/*
 * Parses the statements that may appear inside spline blocks and builds AST subtrees for them,
 * using the ANTLR 3 C# runtime's token stream, tree adaptor and rewrite streams.
 * splineBlockElements and splinePtpCommandStmt peek at one token and hand off to exactly one
 * sub-rule, of which constVelStatement and timeBlockStatement are two. Those two consume a fixed
 * token sequence and rebuild it so that the leading keyword token becomes the root and the
 * remaining pieces become its children. Every sub-rule call is wrapped in PushFollow/PopFollow so
 * the runtime's error recovery knows which tokens may follow at each depth. On a
 * RecognitionException each rule reports it, resynchronizes the input and returns an error node
 * instead of letting the exception escape to its caller.
 */
namespace BelneVel.Krl2.SyntaxTree
{
	using System.CodeDom.Compiler;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using Antlr.Runtime;
	using Antlr.Runtime.Tree;
	using ConditionalAttribute = System.Diagnostics.ConditionalAttribute;

	public partial class KrlTreeParser : Parser
	{
		#region ADAPTED from AntlR File:

		/// <summary>
		/// Dispatch rule for one element of a spline block: a single lookahead token selects one of
		/// nine sub-rules, and that sub-rule's tree is returned as this rule's tree.
		/// </summary>
		[GrammarRule("splineBlockElements")]
		private AstParserRuleReturnScope<object, IToken> splineBlockElements()
		{
			// The returned scope carries the start and stop tokens and the built tree; Start is
			// captured before anything is consumed so error nodes and token boundaries can span
			// from here.
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = (IToken)input.LT(1);
			object root_0 = default(object);

			AstParserRuleReturnScope<object, IToken> constVelStatement160 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> stopWhenStmt161 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> trigger162 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> splStatement163 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> sLinStatement164 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> sCircStatement165 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> splineRelStmt166 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> timeBlockStatement168 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline169 = default(AstParserRuleReturnScope<object, IToken>);


			try {
				// The initial 9 never survives as a default: every matching branch below assigns
				// alt7, and a token that matches none throws instead.
				int alt7 = 9;
				// LA(1) only peeks at the next token's type without consuming it, so the chosen
				// sub-rule still sees that token as its own first token.
				try { int LA7 = input.LA(1);
				// Both constant-velocity keywords lead to the same sub-rule, which then tells the
				// start and end forms apart by the same token.
				if ((LA7 == ConstVelStart || LA7 == ConstVelEnd)) {
					alt7 = 1;
				}
				else if ((LA7 == Stop)) {
					alt7 = 2;
				}
				else if ((LA7 == 284)) {
					// The numeric token types in this chain are compared literally;
					// splinePtpCommandStmt tests the same values for its shared alternatives, so
					// they must stay in step.
					alt7 = 3;
				}
				else if ((LA7 == 251)) {
					alt7 = 4;
				}
				else if ((LA7 == 249)) {
					alt7 = 5;
				}
				else if ((LA7 == 247)) {
					alt7 = 6;
				}
				else if ((LA7 == 248 || LA7 == 250 || LA7 == 252 || LA7 == 254)) {
					// Four distinct token types all select splineRelStmt, so any of them may begin
					// that statement here.
					alt7 = 7;
				}
				else if ((LA7 == TimeBlockEnd || LA7 == TimeBlockPart || LA7 == TimeBlockStart)) {
					// All three time-block keywords go to timeBlockStatement, which then chooses
					// among its three forms on the same token.
					alt7 = 8;
				}
				else if ((LA7 == 76 || LA7 == 209)) {
					// Token types 76 and 209 select the newline rule, so empty lines between
					// spline elements are accepted as elements in their own right.
					alt7 = 9;
				}

				else  {
					// Decision number 178 identifies this choice point in the error message; the
					// exception is caught by the outer handler of this method, not propagated.
					NoViableAltException nvae = new NoViableAltException("", 178, 0, input);

					throw nvae;
				} 
				} finally {
				}

				switch (alt7) {
				case 1:
					// KrlTree.g:132:5: constVelStatement
					{
					// A nil root acts as a flat list; the sub-rule's tree is added to it and
					// RulePostProcessing later unwraps a nil root that holds a single child.
					root_0 = (object)adaptor.Nil();
					// The follow set pushed here tells recovery inside constVelStatement what may
					// legally come after it in this context; PopFollow must run afterwards to keep
					// the stack balanced.
					PushFollow(Follow._constVelStatement_in_splineBlockElements10196);
					constVelStatement160 = constVelStatement();
					PopFollow();

					// The sub-rule returns an error node rather than throwing when it fails, so
					// its Tree is still available to add here.
					adaptor.AddChild(root_0, constVelStatement160.Tree);

					}
					break;
				case 2:
					// KrlTree.g:133:7: stopWhenStmt
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._stopWhenStmt_in_splineBlockElements10200);
					stopWhenStmt161 = stopWhenStmt();
					PopFollow();

					adaptor.AddChild(root_0, stopWhenStmt161.Tree);

					}
					break;
				case 3:
					// KrlTree.g:134:4: trigger
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._trigger_in_splineBlockElements10204);
					trigger162 = trigger();
					PopFollow();

					adaptor.AddChild(root_0, trigger162.Tree);

					}
					break;
				case 4:
					// KrlTree.g:135:4: splStatement
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._splStatement_in_splineBlockElements10208);
					splStatement163 = splStatement();
					PopFollow();

					adaptor.AddChild(root_0, splStatement163.Tree);

					}
					break;
				case 5:
					// KrlTree.g:136:4: sLinStatement
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._sLinStatement_in_splineBlockElements10212);
					sLinStatement164 = sLinStatement();
					PopFollow();

					adaptor.AddChild(root_0, sLinStatement164.Tree);

					}
					break;
				case 6:
					// KrlTree.g:137:4: sCircStatement
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._sCircStatement_in_splineBlockElements10216);
					sCircStatement165 = sCircStatement();
					PopFollow();

					adaptor.AddChild(root_0, sCircStatement165.Tree);

					}
					break;
				case 7:
					// KrlTree.g:138:4: splineRelStmt
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._splineRelStmt_in_splineBlockElements10220);
					splineRelStmt166 = splineRelStmt();
					PopFollow();

					adaptor.AddChild(root_0, splineRelStmt166.Tree);

					}
					break;
				case 8:
					// KrlTree.g:139:6: timeBlockStatement
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._timeBlockStatement_in_splineBlockElements10224);
					timeBlockStatement168 = timeBlockStatement();
					PopFollow();

					adaptor.AddChild(root_0, timeBlockStatement168.Tree);

					}
					break;
				case 9:
					// KrlTree.g:140:12: newline
					{
					// A newline element is wrapped like every other alternative, so the result of
					// this rule always holds exactly one subtree.
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._newline_in_splineBlockElements10228);
					newline169 = newline();
					PopFollow();

					adaptor.AddChild(root_0, newline169.Tree);

					}
					break;

				}
				// LT(-1) is the last token consumed, i.e. the final token of whichever sub-rule
				// ran.
				retval.Stop = (IToken)input.LT(-1);

				// RulePostProcessing turns the nil-rooted list into the final tree; with one child
				// that child itself becomes the result.
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				// Recording the start and stop tokens on the tree lets later stages map the node
				// back to its source token range.
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			} catch (RecognitionException re) {
				// The error is reported first, then Recover skips input to a resynchronization
				// point, then an error node covering the tokens from Start to the last consumed
				// token replaces the tree.
				ReportError(re);
				Recover(input, re);
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			} finally {
			}
			return retval;
		}

		/// <summary>
		/// Same dispatch scheme as splineBlockElements for elements of a point-to-point spline
		/// block, but with seven alternatives: token 253 leads to sPtpStatement, and the tokens
		/// that select splStatement, sLinStatement or sCircStatement above are not accepted here
		/// and raise a NoViableAltException.
		/// </summary>
		[GrammarRule("splinePtpCommandStmt")]
		private AstParserRuleReturnScope<object, IToken> splinePtpCommandStmt()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = (IToken)input.LT(1);
			object root_0 = default(object);

			AstParserRuleReturnScope<object, IToken> constVelStatement170 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> stopWhenStmt171 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> trigger172 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> sPtpStatement173 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> splineRelStmt174 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> timeBlockStatement175 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline176 = default(AstParserRuleReturnScope<object, IToken>);


			try {
				// As above, the initial value is always replaced by a matching branch or the
				// method throws before the switch.
				int alt8 = 7;
				try { int LA8 = input.LA(1);
				if ((LA8 == ConstVelStart || LA8 == ConstVelEnd)) {
					alt8 = 1;
				}
				else if ((LA8 == Stop)) {
					alt8 = 2;
				}
				else if ((LA8 == 284)) {
					// Token type 284 selects trigger, matching the same value tested in
					// splineBlockElements.
					alt8 = 3;
				}
				else if ((LA8 == 253)) {
					// This is the only motion-statement alternative unique to this rule.
					alt8 = 4;
				}
				else if ((LA8 == 248 || LA8 == 250 || LA8 == 252 || LA8 == 254)) {
					alt8 = 5;
				}
				else if ((LA8 == TimeBlockEnd || LA8 == TimeBlockPart || LA8 == TimeBlockStart)) {
					alt8 = 6;
				}
				else if ((LA8 == 76 || LA8 == 209)) {
					alt8 = 7;
				}

				else  {
					// Decision number 179 distinguishes this choice point from the one in
					// splineBlockElements in error reports.
					NoViableAltException nvae = new NoViableAltException("", 179, 0, input);

					throw nvae;
				} 
				} finally {
				}

				switch (alt8) {
				case 1:
					// KrlTree.g:143:5: constVelStatement
					{
					// Each case starts its own nil root, so only the single sub-rule tree of the
					// chosen branch ends up in the result.
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._constVelStatement_in_splinePtpCommandStmt10239);
					constVelStatement170 = constVelStatement();
					PopFollow();

					adaptor.AddChild(root_0, constVelStatement170.Tree);

					}
					break;
				case 2:
					// KrlTree.g:144:7: stopWhenStmt
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._stopWhenStmt_in_splinePtpCommandStmt10243);
					stopWhenStmt171 = stopWhenStmt();
					PopFollow();

					adaptor.AddChild(root_0, stopWhenStmt171.Tree);

					}
					break;
				case 3:
					// KrlTree.g:145:4: trigger
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._trigger_in_splinePtpCommandStmt10247);
					trigger172 = trigger();
					PopFollow();

					adaptor.AddChild(root_0, trigger172.Tree);

					}
					break;
				case 4:
					// KrlTree.g:146:4: sPtpStatement
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._sPtpStatement_in_splinePtpCommandStmt10251);
					sPtpStatement173 = sPtpStatement();
					PopFollow();

					adaptor.AddChild(root_0, sPtpStatement173.Tree);

					}
					break;
				case 5:
					// KrlTree.g:147:4: splineRelStmt
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._splineRelStmt_in_splinePtpCommandStmt10255);
					splineRelStmt174 = splineRelStmt();
					PopFollow();

					adaptor.AddChild(root_0, splineRelStmt174.Tree);

					}
					break;
				case 6:
					// KrlTree.g:148:6: timeBlockStatement
					{
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._timeBlockStatement_in_splinePtpCommandStmt10259);
					timeBlockStatement175 = timeBlockStatement();
					PopFollow();

					adaptor.AddChild(root_0, timeBlockStatement175.Tree);

					}
					break;
				case 7:
					// KrlTree.g:149:7: newline
					{
					// Blank lines are accepted here as well, so they may appear between
					// point-to-point spline elements.
					root_0 = (object)adaptor.Nil();
					PushFollow(Follow._newline_in_splinePtpCommandStmt10263);
					newline176 = newline();
					PopFollow();

					adaptor.AddChild(root_0, newline176.Tree);

					}
					break;

				}
				// The stop token is taken after the switch so it covers the whole consumed element
				// regardless of the branch.
				retval.Stop = (IToken)input.LT(-1);

				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			} catch (RecognitionException re) {
				// Same recovery sequence as splineBlockElements: report, resync, then return an
				// error node in place of the tree.
				ReportError(re);
				Recover(input, re);
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			} finally {
			}
			return retval;
		}

		/// <summary>
		/// Parses a start or end constant-velocity setting of the form keyword, Equal, addition,
		/// optional OnStart, newline, and returns a tree rooted at the keyword token, e.g.
		/// ConstVelStart Equal addition OnStart newline becomes ^(ConstVelStart Equal addition
		/// OnStart newline).
		/// </summary>
		[GrammarRule("constVelStatement")]
		public AstParserRuleReturnScope<object, IToken> constVelStatement()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = (IToken)input.LT(1);
			object root_0 = default(object);


			IToken ConstVelStart177 = default(IToken);
			IToken Equal178 = default(IToken);
			IToken ConstVelEnd179 = default(IToken);
			IToken Equal180 = default(IToken);
			IToken OnStart181 = default(IToken);
			IToken OnStart182 = default(IToken);

			AstParserRuleReturnScope<object, IToken> addition183 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline184 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> addition185 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline186 = default(AstParserRuleReturnScope<object, IToken>);



			// Matched tokens and sub-trees are queued in these rewrite streams and pulled back out
			// in the order the rewrite below needs, which is how the flat input becomes a rooted
			// tree.
			RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
			RewriteRuleTokenStream stream_ConstVelEnd = new RewriteRuleTokenStream(adaptor, "token ConstVelEnd");
			RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor, "token OnStart");
			RewriteRuleTokenStream stream_ConstVelStart = new RewriteRuleTokenStream(adaptor, "token ConstVelStart");
			RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
			RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
			try {
				// KrlTree.g:151:19: ( ConstVelStart Equal ( addition ) ( OnStart )? newline -> ^( ConstVelStart Equal ( addition ) ( OnStart )? newline ) | ConstVelEnd Equal ( addition ) ( OnStart )? newline -> ^( ConstVelEnd Equal ( addition ) ( OnStart )? newline ) )
				int alt11 = 2;
				// One token of lookahead is enough because the two forms differ only in their
				// first keyword.
				try { int LA11 = input.LA(1);
				if ((LA11 == ConstVelStart)) {
					alt11 = 1;
				}
				else if ((LA11 == ConstVelEnd)) {
					alt11 = 2;
				}

				else  {
					// Reaching this throw means the caller dispatched here on a token that is
					// neither keyword; the outer catch turns it into an error node.
					NoViableAltException nvae = new NoViableAltException("", 182, 0, input);

					throw nvae;
				} 
				} finally {
				}

				switch (alt11) {
				case 1:
					// KrlTree.g:152:5: ConstVelStart Equal ( addition ) ( OnStart )? newline
					{
					// Match consumes the token only if it has the expected type; otherwise the
					// runtime's mismatch recovery runs and may throw a RecognitionException
					// handled below.
					ConstVelStart177 = (IToken)Match(input, ConstVelStart, Follow._ConstVelStart_in_constVelStatement10282);
					stream_ConstVelStart.Add(ConstVelStart177);

					Equal178 = (IToken)Match(input, Equal, Follow._Equal_in_constVelStatement10284);
					stream_Equal.Add(Equal178);

					// KrlTree.g:152:25: ( addition )
					// KrlTree.g:152:27: addition
					{
					// The value is parsed by the addition rule, not by the general expression rule
					// that timeBlockStatement uses.
					PushFollow(Follow._addition_in_constVelStatement10286);
					addition183 = addition();
					PopFollow();
					stream_addition.Add(addition183.Tree);
					}

					// KrlTree.g:152:38: ( OnStart )?
					int alt9 = 2;
					// The OnStart flag is optional: alt9 keeps its value 2 when the next token is
					// anything else, and then nothing is consumed here.
					try { int LA9 = input.LA(1);
					if ((LA9 == OnStart)) {
						alt9 = 1;
					}
					} finally {
					}
					switch (alt9) {
					case 1:
						// KrlTree.g:0:0: OnStart
						{
						OnStart181 = (IToken)Match(input, OnStart, Follow._OnStart_in_constVelStatement10288);
						stream_OnStart.Add(OnStart181);
						}
						break;

					}

					// A newline is required after the value and flag, and its tree is kept as the
					// last child of the rebuilt node.
					PushFollow(Follow._newline_in_constVelStatement10291);
					newline184 = newline();
					PopFollow();
					stream_newline.Add(newline184.Tree);

					// AST REWRITE
					// elements:          addition, OnStart, ConstVelStart, Equal, newline
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval!=null ? retval.Tree : default(object)));
					// A fresh nil root receives the rewritten subtree, replacing whatever tree the
					// matching phase held.
					root_0 = (object)adaptor.Nil();
					// 152:47: -> ^( ConstVelStart Equal ( addition ) ( OnStart )? newline )
					{
						// KrlTree.g:153:12: ^( ConstVelStart Equal ( addition ) ( OnStart )? newline )
						{
						object root_2 = (object)adaptor.Nil();
						// BecomeRoot turns the ConstVelStart token node into the root of root_2,
						// so the later AddChild calls hang Equal, addition, OnStart and newline
						// beneath it in that order.
						root_2 = (object)adaptor.BecomeRoot(stream_ConstVelStart.NextNode(), root_2);

						adaptor.AddChild(root_2, stream_Equal.NextNode());
						// KrlTree.g:153:34: ( addition )
						// KrlTree.g:153:36: addition
						{
						adaptor.AddChild(root_2, stream_addition.NextTree());
						}

						// KrlTree.g:153:47: ( OnStart )?
						if (stream_OnStart.HasNext) {
							adaptor.AddChild(root_2, stream_OnStart.NextNode());

						}
						// Resetting the stream after the optional element leaves it ready if the
						// same stream is read again.
						stream_OnStart.Reset();

						// The child order here fixes the positions later tree walkers see: Equal
						// first, then the value, then the optional flag, then the newline last.
						adaptor.AddChild(root_2, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_2);
						}

					}

					// root_0 now holds the rewritten tree; the post-processing after the switch
					// unwraps the nil root around it.
					retval.Tree = root_0;

					}
					break;
				case 2:
					// KrlTree.g:154:5: ConstVelEnd Equal ( addition ) ( OnStart )? newline
					{
					// This branch mirrors the start form exactly, differing only in the root
					// keyword, so a change to one form's structure usually applies to both.
					ConstVelEnd179 = (IToken)Match(input, ConstVelEnd, Follow._ConstVelEnd_in_constVelStatement10329);
					stream_ConstVelEnd.Add(ConstVelEnd179);

					Equal180 = (IToken)Match(input, Equal, Follow._Equal_in_constVelStatement10331);
					stream_Equal.Add(Equal180);

					// KrlTree.g:154:23: ( addition )
					// KrlTree.g:154:25: addition
					{
					PushFollow(Follow._addition_in_constVelStatement10333);
					addition185 = addition();
					PopFollow();
					stream_addition.Add(addition185.Tree);
					}

					// KrlTree.g:154:36: ( OnStart )?
					int alt10 = 2;
					// As in the start form, OnStart is consumed only when it is the very next
					// token.
					try { int LA10 = input.LA(1);
					if ((LA10 == OnStart)) {
						alt10 = 1;
					}
					} finally {
					}
					switch (alt10) {
					case 1:
						// KrlTree.g:0:0: OnStart
						{
						OnStart182 = (IToken)Match(input, OnStart, Follow._OnStart_in_constVelStatement10335);
						stream_OnStart.Add(OnStart182);
						}
						break;

					}

					PushFollow(Follow._newline_in_constVelStatement10338);
					newline186 = newline();
					PopFollow();
					stream_newline.Add(newline186.Tree);

					// AST REWRITE
					// elements:          Equal, addition, OnStart, ConstVelEnd, newline
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval!=null ? retval.Tree : default(object)));
					root_0 = (object)adaptor.Nil();
					// 154:45: -> ^( ConstVelEnd Equal ( addition ) ( OnStart )? newline )
					{
						// KrlTree.g:155:12: ^( ConstVelEnd Equal ( addition ) ( OnStart )? newline )
						{
						object root_2 = (object)adaptor.Nil();
						// ConstVelEnd becomes the root here, giving ^(ConstVelEnd Equal addition
						// OnStart newline) when the flag is present.
						root_2 = (object)adaptor.BecomeRoot(stream_ConstVelEnd.NextNode(), root_2);

						adaptor.AddChild(root_2, stream_Equal.NextNode());
						// KrlTree.g:155:32: ( addition )
						// KrlTree.g:155:34: addition
						{
						adaptor.AddChild(root_2, stream_addition.NextTree());
						}

						// KrlTree.g:155:45: ( OnStart )?
						if (stream_OnStart.HasNext) {
							adaptor.AddChild(root_2, stream_OnStart.NextNode());

						}
						// The optional stream is reset as in the start form.
						stream_OnStart.Reset();

						adaptor.AddChild(root_2, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_2);
						}

					}

					retval.Tree = root_0;

					}
					break;

				}
				// Stop is the last token consumed, normally the final token of the newline rule.
				retval.Stop = (IToken)input.LT(-1);

				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			} catch (RecognitionException re) {
				// On failure the whole statement collapses to one error node spanning from its
				// first token to the last one consumed.
				ReportError(re);
				Recover(input, re);
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			} finally {
			}
			return retval;
		}

		/// <summary>
		/// Parses the three time-block markers: TimeBlockStart followed only by a newline, and
		/// TimeBlockEnd or TimeBlockPart followed by Equal, an expression and a newline; each
		/// becomes a tree rooted at its keyword token.
		/// </summary>
		[GrammarRule("timeBlockStatement")]
		public AstParserRuleReturnScope<object, IToken> timeBlockStatement()
		{
			AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
			retval.Start = (IToken)input.LT(1);
			object root_0 = default(object);


			IToken TimeBlockStart187 = default(IToken);
			IToken TimeBlockEnd188 = default(IToken);
			IToken Equal189 = default(IToken);
			IToken TimeBlockPart190 = default(IToken);
			IToken Equal191 = default(IToken);

			AstParserRuleReturnScope<object, IToken> newline192 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> expression193 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline194 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> expression195 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> newline196 = default(AstParserRuleReturnScope<object, IToken>);



			// The rewrite streams collect matched pieces so the rewrite step can pull them back in
			// root-first order.
			RewriteRuleTokenStream stream_TimeBlockEnd = new RewriteRuleTokenStream(adaptor, "token TimeBlockEnd");
			RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
			RewriteRuleTokenStream stream_TimeBlockPart = new RewriteRuleTokenStream(adaptor, "token TimeBlockPart");
			RewriteRuleTokenStream stream_TimeBlockStart = new RewriteRuleTokenStream(adaptor, "token TimeBlockStart");
			RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
			RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
			try {
				// KrlTree.g:157:19: ( TimeBlockStart newline -> ^( TimeBlockStart newline ) | TimeBlockEnd Equal expression newline -> ^( TimeBlockEnd Equal expression newline ) | TimeBlockPart Equal expression newline -> ^( TimeBlockPart Equal expression newline ) )
				int alt12 = 3;
				// The first token alone decides the form, since each form starts with a different
				// keyword.
				try { int LA12 = input.LA(1);
				if ((LA12 == TimeBlockStart)) {
					alt12 = 1;
				}
				else if ((LA12 == TimeBlockEnd)) {
					alt12 = 2;
				}
				else if ((LA12 == TimeBlockPart)) {
					alt12 = 3;
				}

				else  {
					// Decision 183 is reported if none of the three keywords is next; the outer
					// catch turns this into an error node.
					NoViableAltException nvae = new NoViableAltException("", 183, 0, input);

					throw nvae;
				} 
				} finally {
				}

				switch (alt12) {
				case 1:
					// KrlTree.g:158:5: TimeBlockStart newline
					{
					// The start marker takes no value: only a newline may follow it.
					TimeBlockStart187 = (IToken)Match(input, TimeBlockStart, Follow._TimeBlockStart_in_timeBlockStatement10378);
					stream_TimeBlockStart.Add(TimeBlockStart187);

					PushFollow(Follow._newline_in_timeBlockStatement10380);
					newline192 = newline();
					PopFollow();
					stream_newline.Add(newline192.Tree);

					// AST REWRITE
					// elements:          newline, TimeBlockStart
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval!=null ? retval.Tree : default(object)));
					root_0 = (object)adaptor.Nil();
					// 158:28: -> ^( TimeBlockStart newline )
					{
						// KrlTree.g:159:12: ^( TimeBlockStart newline )
						{
						object root_2 = (object)adaptor.Nil();
						// The result is ^(TimeBlockStart newline), with the newline tree as the
						// only child.
						root_2 = (object)adaptor.BecomeRoot(stream_TimeBlockStart.NextNode(), root_2);

						adaptor.AddChild(root_2, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_2);
						}

					}

					retval.Tree = root_0;

					}
					break;
				case 2:
					// KrlTree.g:160:5: TimeBlockEnd Equal expression newline
					{
					// The end marker must be followed by Equal and a full expression, not the
					// narrower addition rule used for constant velocity.
					TimeBlockEnd188 = (IToken)Match(input, TimeBlockEnd, Follow._TimeBlockEnd_in_timeBlockStatement10404);
					stream_TimeBlockEnd.Add(TimeBlockEnd188);

					Equal189 = (IToken)Match(input, Equal, Follow._Equal_in_timeBlockStatement10406);
					stream_Equal.Add(Equal189);

					PushFollow(Follow._expression_in_timeBlockStatement10408);
					expression193 = expression();
					PopFollow();
					stream_expression.Add(expression193.Tree);
					PushFollow(Follow._newline_in_timeBlockStatement10410);
					newline194 = newline();
					PopFollow();
					stream_newline.Add(newline194.Tree);

					// AST REWRITE
					// elements:          TimeBlockEnd, Equal, expression, newline
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval!=null ? retval.Tree : default(object)));
					root_0 = (object)adaptor.Nil();
					// 160:42: -> ^( TimeBlockEnd Equal expression newline )
					{
						// KrlTree.g:161:12: ^( TimeBlockEnd Equal expression newline )
						{
						object root_2 = (object)adaptor.Nil();
						// The result is ^(TimeBlockEnd Equal expression newline), children added
						// in that fixed order.
						root_2 = (object)adaptor.BecomeRoot(stream_TimeBlockEnd.NextNode(), root_2);

						adaptor.AddChild(root_2, stream_Equal.NextNode());
						adaptor.AddChild(root_2, stream_expression.NextTree());
						adaptor.AddChild(root_2, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_2);
						}

					}

					retval.Tree = root_0;

					}
					break;
				case 3:
					// KrlTree.g:162:5: TimeBlockPart Equal expression newline
					{
					// The part marker has the same shape as the end marker: Equal, expression and
					// newline are all required.
					TimeBlockPart190 = (IToken)Match(input, TimeBlockPart, Follow._TimeBlockPart_in_timeBlockStatement10438);
					stream_TimeBlockPart.Add(TimeBlockPart190);

					Equal191 = (IToken)Match(input, Equal, Follow._Equal_in_timeBlockStatement10440);
					stream_Equal.Add(Equal191);

					PushFollow(Follow._expression_in_timeBlockStatement10442);
					expression195 = expression();
					PopFollow();
					stream_expression.Add(expression195.Tree);
					PushFollow(Follow._newline_in_timeBlockStatement10444);
					newline196 = newline();
					PopFollow();
					stream_newline.Add(newline196.Tree);

					// AST REWRITE
					// elements:          newline, TimeBlockPart, expression, Equal
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", (retval!=null ? retval.Tree : default(object)));
					root_0 = (object)adaptor.Nil();
					// 162:44: -> ^( TimeBlockPart Equal expression newline )
					{
						// KrlTree.g:163:12: ^( TimeBlockPart Equal expression newline )
						{
						object root_2 = (object)adaptor.Nil();
						// TimeBlockPart becomes the root with Equal, expression and newline as its
						// children in that order.
						root_2 = (object)adaptor.BecomeRoot(stream_TimeBlockPart.NextNode(), root_2);

						adaptor.AddChild(root_2, stream_Equal.NextNode());
						adaptor.AddChild(root_2, stream_expression.NextTree());
						adaptor.AddChild(root_2, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_2);
						}

					}

					retval.Tree = root_0;

					}
					break;

				}
				// Stop is recorded after the switch so it covers whichever of the three forms was
				// matched.
				retval.Stop = (IToken)input.LT(-1);

				// RulePostProcessing unwraps the nil root around the rebuilt subtree before token
				// boundaries are attached.
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
			} catch (RecognitionException re) {
				// A failure in any form yields an error node spanning from the marker token to the
				// last token consumed, and the method still returns normally.
				ReportError(re);
				Recover(input, re);
				retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
			} finally {
			}
			return retval;
		}
		#endregion ADAPTED
	}
}
