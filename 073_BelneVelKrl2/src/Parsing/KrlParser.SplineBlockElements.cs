// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 168, 219
// Unreachable code detected.
#pragma warning disable 162

namespace  BelneVel.Krl2.Parsing 
{
using Antlr.Runtime;
using Antlr.Runtime.Tree;

public partial class KrlParser : Antlr.Runtime.Parser
{
	

		

	// $ANTLR start "splineBlockElements"
	// Parsing/Krl2.g:988:1: splineBlockElements : ( constVelStatement | stopWhenStmt | trigger | splStatement | sLinStatement | sCircStatement | splineRelStmt | timeBlockStatement | Newline );
	[GrammarRule("splineBlockElements")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> splineBlockElements()
	{
		// Start is recorded before any token is consumed, so both the token boundaries and any
		// error node span from this token.
		Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Newline40 = null;
		// There is one result holder per alternative, and only the holder for the alternative
		// chosen below is ever assigned.
		AstParserRuleReturnScope<object, IToken> constVelStatement39 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> stopWhenStmt41 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> trigger42 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splStatement43 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> sLinStatement44 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> sCircStatement45 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splineRelStmt46 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> timeBlockStatement47 = default(AstParserRuleReturnScope<object, IToken>);

		object Newline40_tree=null;

		try 
		{
			// Parsing/Krl2.g:989:2: ( constVelStatement | stopWhenStmt | trigger | splStatement | sLinStatement | sCircStatement | splineRelStmt | timeBlockStatement | Newline )
			int alt13 = 9;
			// Prediction uses a single token of lookahead: the type of LA(1) alone fixes the
			// alternative, and nothing is consumed until the second switch. Numeric cases are
			// token types matched exactly like the named ones; each leads to the alternative whose
			// rule is called under the same number below.
			switch (input.LA(1)) 
			{
			case ConstVelEnd:
			case ConstVelStart:
				{
				alt13 = 1;
				}
				break;
			case Stop:
				{
				alt13 = 2;
				}
				break;
			case 255:
				{
				alt13 = 3;
				}
				break;
			case 229:
				{
				alt13 = 4;
				}
				break;
			case 227:
				{
				alt13 = 5;
				}
				break;
			case 225:
				{
				alt13 = 6;
				}
				break;
			// These four token types all lead to splineRelStmt. The same four appear in
			// splinePtpCommandStmt, so relative spline motions are accepted in both block kinds.
			case 226:
			case 228:
			case 230:
			case 232:
				{
				alt13 = 7;
				}
				break;
			// All three time-block tokens lead to one alternative, and timeBlockStatement
			// separates them again with its own switch on LA(1).
			case TimeBlockEnd:
			case TimeBlockPart:
			case TimeBlockStart:
				{
				alt13 = 8;
				}
				break;
			case Newline:
				{
				alt13 = 9;
				}
				break;
			default:
				{
					// A token not listed above raises NoViableAltException (decision 177) before
					// anything is consumed. The catch below reports it and turns it into an error
					// node.
					NoViableAltException nvae = new NoViableAltException("", 177, 0, input);
					throw nvae;
				}
			}

			// Every alternative has the same shape: a fresh nil root, then the chosen subrule's
			// tree or the Newline node as its only child.
			switch (alt13) 
			{
			case 1 :
				// Parsing/Krl2.g:989:4: constVelStatement
				{
				root_0 = (object)adaptor.Nil();

				// PushFollow and PopFollow bracket the subrule call, so during the call this
				// position's follow set sits on the stack that ANTLR recovery uses to
				// resynchronize after an error inside the subrule.
				PushFollow(Follow._constVelStatement_in_splineBlockElements9782);
				constVelStatement39 = constVelStatement();
				PopFollow();

				// The subrule's tree is added under a nil root. RulePostProcessing later collapses
				// a nil root with one child into that child, so this rule adds no node of its own.
				adaptor.AddChild(root_0, constVelStatement39.Tree);

				}
				break;
			case 2 :
				// Parsing/Krl2.g:990:4: stopWhenStmt
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._stopWhenStmt_in_splineBlockElements9786);
				stopWhenStmt41 = stopWhenStmt();
				PopFollow();

				adaptor.AddChild(root_0, stopWhenStmt41.Tree);

				}
				break;
			case 3 :
				// Parsing/Krl2.g:991:4: trigger
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._trigger_in_splineBlockElements9790);
				trigger42 = trigger();
				PopFollow();

				adaptor.AddChild(root_0, trigger42.Tree);

				}
				break;
			case 4 :
				// Parsing/Krl2.g:992:4: splStatement
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._splStatement_in_splineBlockElements9794);
				splStatement43 = splStatement();
				PopFollow();

				adaptor.AddChild(root_0, splStatement43.Tree);

				}
				break;
			case 5 :
				// Parsing/Krl2.g:993:4: sLinStatement
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._sLinStatement_in_splineBlockElements9798);
				sLinStatement44 = sLinStatement();
				PopFollow();

				adaptor.AddChild(root_0, sLinStatement44.Tree);

				}
				break;
			case 6 :
				// Parsing/Krl2.g:994:4: sCircStatement
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._sCircStatement_in_splineBlockElements9802);
				sCircStatement45 = sCircStatement();
				PopFollow();

				adaptor.AddChild(root_0, sCircStatement45.Tree);

				}
				break;
			case 7 :
				// Parsing/Krl2.g:995:4: splineRelStmt
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._splineRelStmt_in_splineBlockElements9806);
				splineRelStmt46 = splineRelStmt();
				PopFollow();

				adaptor.AddChild(root_0, splineRelStmt46.Tree);

				}
				break;
			case 8 :
				// Parsing/Krl2.g:996:4: timeBlockStatement
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._timeBlockStatement_in_splineBlockElements9810);
				timeBlockStatement47 = timeBlockStatement();
				PopFollow();

				adaptor.AddChild(root_0, timeBlockStatement47.Tree);

				}
				break;
			case 9 :
				// Parsing/Krl2.g:997:4: Newline
				{
				root_0 = (object)adaptor.Nil();

				// A blank line is matched directly and kept as a Newline node, so empty lines
				// inside the block still appear in the tree and are not skipped.
				Newline40=(IToken)Match(input,Newline,Follow._Newline_in_splineBlockElements9814); 
				Newline40_tree = (object)adaptor.Create(Newline40);
				adaptor.AddChild(root_0, Newline40_tree);


				}
				break;

			}
			// LT(-1) is the last token consumed by the chosen alternative, so Start and Stop bound
			// exactly the tokens this rule used.
			retval.Stop = input.LT(-1);

			// With exactly one child under root_0, this yields that child's tree, for example the
			// constVelStatement node, not a nil wrapper.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
		}
		catch (RecognitionException e) 
		{
			// ReportError records the problem and Recover skips input to resynchronize. The error
			// node then covers Start up to the last consumed token, so the caller receives a tree
			// and no exception.
			ReportError(e);
			Recover(input,e);
			// Conversion of the second argument necessary, but harmless
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e); 
		}
		finally 
		{
		}
		return retval;

	}
	// $ANTLR end "splineBlockElements"

	// $ANTLR start "splinePtpCommandStmt"
	// Parsing/Krl2.g:1002:1: splinePtpCommandStmt : ( constVelStatement | stopWhenStmt | trigger | sPtpStatement | splineRelStmt | timeBlockStatement | Newline );
	[GrammarRule("splinePtpCommandStmt")]
	private Antlr.Runtime.AstParserRuleReturnScope<object, IToken> splinePtpCommandStmt()
	{
		// Same two-phase structure as splineBlockElements: predict from LA(1), then call the
		// chosen subrule under a nil root.
		Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Newline53 = null;
		AstParserRuleReturnScope<object, IToken> constVelStatement48 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> stopWhenStmt49 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> trigger50 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> sPtpStatement51 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splineRelStmt52 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> timeBlockStatement54 = default(AstParserRuleReturnScope<object, IToken>);

		object Newline53_tree=null;

		try 
		{
			// Parsing/Krl2.g:1003:2: ( constVelStatement | stopWhenStmt | trigger | sPtpStatement | splineRelStmt | timeBlockStatement | Newline )
			int alt14 = 7;
			// The accepted set differs from splineBlockElements: types 229, 227 and 225, which
			// lead there to splStatement, sLinStatement and sCircStatement, are absent and raise
			// NoViableAltException here, while 231 leads to sPtpStatement instead.
			switch (input.LA(1)) 
			{
			case ConstVelEnd:
			case ConstVelStart:
				{
				alt14 = 1;
				}
				break;
			case Stop:
				{
				alt14 = 2;
				}
				break;
			case 255:
				{
				alt14 = 3;
				}
				break;
			case 231:
				{
				alt14 = 4;
				}
				break;
			case 226:
			case 228:
			case 230:
			case 232:
				{
				alt14 = 5;
				}
				break;
			case TimeBlockEnd:
			case TimeBlockPart:
			case TimeBlockStart:
				{
				alt14 = 6;
				}
				break;
			case Newline:
				{
				alt14 = 7;
				}
				break;
			default:
				{
					// The decision number 178 distinguishes this failure from the one in
					// splineBlockElements in error reports.
					NoViableAltException nvae = new NoViableAltException("", 178, 0, input);
					throw nvae;
				}
			}

			switch (alt14) 
			{
			case 1 :
				// Parsing/Krl2.g:1003:4: constVelStatement
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._constVelStatement_in_splinePtpCommandStmt9825);
				constVelStatement48 = constVelStatement();
				PopFollow();

				adaptor.AddChild(root_0, constVelStatement48.Tree);

				}
				break;
			case 2 :
				// Parsing/Krl2.g:1004:4: stopWhenStmt
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._stopWhenStmt_in_splinePtpCommandStmt9829);
				stopWhenStmt49 = stopWhenStmt();
				PopFollow();

				adaptor.AddChild(root_0, stopWhenStmt49.Tree);

				}
				break;
			case 3 :
				// Parsing/Krl2.g:1005:4: trigger
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._trigger_in_splinePtpCommandStmt9833);
				trigger50 = trigger();
				PopFollow();

				adaptor.AddChild(root_0, trigger50.Tree);

				}
				break;
			case 4 :
				// Parsing/Krl2.g:1006:4: sPtpStatement
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._sPtpStatement_in_splinePtpCommandStmt9837);
				// sPtpStatement is the only alternative that differs from splineBlockElements; the
				// others call the same rules with this rule's follow sets.
				sPtpStatement51 = sPtpStatement();
				PopFollow();

				adaptor.AddChild(root_0, sPtpStatement51.Tree);

				}
				break;
			case 5 :
				// Parsing/Krl2.g:1007:4: splineRelStmt
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._splineRelStmt_in_splinePtpCommandStmt9841);
				splineRelStmt52 = splineRelStmt();
				PopFollow();

				adaptor.AddChild(root_0, splineRelStmt52.Tree);

				}
				break;
			case 6 :
				// Parsing/Krl2.g:1008:4: timeBlockStatement
				{
				root_0 = (object)adaptor.Nil();

				PushFollow(Follow._timeBlockStatement_in_splinePtpCommandStmt9845);
				timeBlockStatement54 = timeBlockStatement();
				PopFollow();

				adaptor.AddChild(root_0, timeBlockStatement54.Tree);

				}
				break;
			case 7 :
				// Parsing/Krl2.g:1009:4: Newline
				{
				root_0 = (object)adaptor.Nil();

				// As in splineBlockElements, a blank line becomes a Newline node under the nil
				// root.
				Newline53=(IToken)Match(input,Newline,Follow._Newline_in_splinePtpCommandStmt9849); 
				Newline53_tree = (object)adaptor.Create(Newline53);
				adaptor.AddChild(root_0, Newline53_tree);


				}
				break;

			}
			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
		}
		catch (RecognitionException e) 
		{
			ReportError(e);
			Recover(input,e);
			// Conversion of the second argument necessary, but harmless
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e); 
		}
		finally 
		{
		}
		return retval;

	}
	// $ANTLR end "splinePtpCommandStmt"

	// $ANTLR start "constVelStatement"
	// Parsing/Krl2.g:1014:1: constVelStatement : ( ConstVelStart Equal addition ( OnStart )? Newline -> ^( ConstVelStart Equal addition ( OnStart )? Newline ) | ConstVelEnd Equal addition ( OnStart )? Newline -> ^( ConstVelEnd Equal addition ( OnStart )? Newline ) );
	[GrammarRule("constVelStatement")]
	public Antlr.Runtime.AstParserRuleReturnScope<object, IToken> constVelStatement()
	{
		// Both alternatives parse an assignment to a constant-velocity marker; they differ only in
		// which token becomes the root of the rewritten tree.
		Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken ConstVelStart55 = null;
		IToken Equal56 = null;
		IToken OnStart58 = null;
		IToken Newline59 = null;
		IToken ConstVelEnd60 = null;
		IToken Equal61 = null;
		IToken OnStart63 = null;
		IToken Newline64 = null;
		AstParserRuleReturnScope<object, IToken> addition57 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> addition62 = default(AstParserRuleReturnScope<object, IToken>);

		// Matched tokens and subtrees are first collected into rewrite streams. The tree is built
		// afterwards from these streams by the rewrite ^( ... ), not in match order.
		RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
		RewriteRuleTokenStream stream_ConstVelEnd = new RewriteRuleTokenStream(adaptor, "token ConstVelEnd");
		RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor, "token OnStart");
		RewriteRuleTokenStream stream_ConstVelStart = new RewriteRuleTokenStream(adaptor, "token ConstVelStart");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
		RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
		try 
		{
			// Parsing/Krl2.g:1015:2: ( ConstVelStart Equal addition ( OnStart )? Newline -> ^( ConstVelStart Equal addition ( OnStart )? Newline ) | ConstVelEnd Equal addition ( OnStart )? Newline -> ^( ConstVelEnd Equal addition ( OnStart )? Newline ) )
			int alt16 = 2;
			// ConstVelStart selects alternative 1 and ConstVelEnd selects 2; any other token
			// throws with decision 181 before anything is consumed.
			int LA16_0 = input.LA(1);

			if ((LA16_0 == ConstVelStart))
			{
				alt16 = 1;
			}
			else if ((LA16_0 == ConstVelEnd))
			{
				alt16 = 2;
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 181, 0, input);
				throw nvae;
			}
			switch (alt16) 
			{
			case 1 :
				// Parsing/Krl2.g:1015:4: ConstVelStart Equal addition ( OnStart )? Newline
				{
				// Each Match consumes the expected token or raises a RecognitionException. A
				// missing Equal after ConstVelStart therefore lands in the catch.
				ConstVelStart55=(IToken)Match(input,ConstVelStart,Follow._ConstVelStart_in_constVelStatement9868); 
				stream_ConstVelStart.Add(ConstVelStart55);

				Equal56=(IToken)Match(input,Equal,Follow._Equal_in_constVelStatement9870); 
				stream_Equal.Add(Equal56);

				PushFollow(Follow._addition_in_constVelStatement9872);
				addition57 = addition();
				PopFollow();

				stream_addition.Add(addition57.Tree);
				// Parsing/Krl2.g:1015:46: ( OnStart )?
				int alt15 = 2;
				// alt15 defaults to 2, meaning skip, so OnStart is consumed only when it is the
				// very next token after the addition; otherwise the next required token is
				// Newline.
				int LA15_0 = input.LA(1);

				if ((LA15_0 == OnStart))
				{
					alt15 = 1;
				}
				switch (alt15) 
				{
				case 1 :
					// Parsing/Krl2.g:0:0: OnStart
					{
					OnStart58=(IToken)Match(input,OnStart,Follow._OnStart_in_constVelStatement9874); 
					stream_OnStart.Add(OnStart58);


					}
					break;

				}

				Newline59=(IToken)Match(input,Newline,Follow._Newline_in_constVelStatement9877); 
				stream_Newline.Add(Newline59);



				{
				// AST REWRITE
				// elements:          Newline, ConstVelStart, OnStart, addition, Equal
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree: null);
				// root_0 is reset to a fresh nil, so the rewritten tree replaces the empty
				// match-phase root.
				root_0 = (object)adaptor.Nil();
				// 1016:3: -> ^( ConstVelStart Equal addition ( OnStart )? Newline )
				{
					// Parsing/Krl2.g:1016:6: ^( ConstVelStart Equal addition ( OnStart )? Newline )
					{
					object root_1 = (object)adaptor.Nil();
					// BecomeRoot makes the ConstVelStart node the parent. Children follow in the
					// order Equal, addition, optional OnStart, Newline. Tokens ConstVelStart Equal
					// <addition> OnStart Newline give a root with four children; without OnStart
					// there are three, and Newline becomes the third.
					root_1 = (object)adaptor.BecomeRoot(stream_ConstVelStart.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_Equal.NextNode());
					adaptor.AddChild(root_1, stream_addition.NextTree());
					// Parsing/Krl2.g:1017:9: ( OnStart )?
					if (stream_OnStart.HasNext)
					{
						// Reached only when OnStart was matched above. Otherwise the stream is
						// empty and the node is left out.
						adaptor.AddChild(root_1, stream_OnStart.NextNode());

					}
					stream_OnStart.Reset();
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}

				}
				break;
			case 2 :
				// Parsing/Krl2.g:1018:4: ConstVelEnd Equal addition ( OnStart )? Newline
				{
				// This mirrors alternative 1 token for token, with ConstVelEnd as the root.
				ConstVelEnd60=(IToken)Match(input,ConstVelEnd,Follow._ConstVelEnd_in_constVelStatement9915); 
				stream_ConstVelEnd.Add(ConstVelEnd60);

				Equal61=(IToken)Match(input,Equal,Follow._Equal_in_constVelStatement9917); 
				stream_Equal.Add(Equal61);

				PushFollow(Follow._addition_in_constVelStatement9919);
				addition62 = addition();
				PopFollow();

				stream_addition.Add(addition62.Tree);
				// Parsing/Krl2.g:1018:44: ( OnStart )?
				int alt17 = 2;
				int LA17_0 = input.LA(1);

				if ((LA17_0 == OnStart))
				{
					alt17 = 1;
				}
				switch (alt17) 
				{
				case 1 :
					// Parsing/Krl2.g:0:0: OnStart
					{
					// OnStart is consumed here only under the same one-token test as in the
					// ConstVelStart branch.
					OnStart63=(IToken)Match(input,OnStart,Follow._OnStart_in_constVelStatement9921); 
					stream_OnStart.Add(OnStart63);


					}
					break;

				}

				Newline64=(IToken)Match(input,Newline,Follow._Newline_in_constVelStatement9924); 
				stream_Newline.Add(Newline64);



				{
				// AST REWRITE
				// elements:          Equal, ConstVelEnd, addition, Newline, OnStart
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree: null);
				root_0 = (object)adaptor.Nil();
				// 1019:3: -> ^( ConstVelEnd Equal addition ( OnStart )? Newline )
				{
					// Parsing/Krl2.g:1019:6: ^( ConstVelEnd Equal addition ( OnStart )? Newline )
					{
					object root_1 = (object)adaptor.Nil();
					// The ConstVelEnd node becomes the parent, with children in the same order as
					// in the ConstVelStart branch.
					root_1 = (object)adaptor.BecomeRoot(stream_ConstVelEnd.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_Equal.NextNode());
					adaptor.AddChild(root_1, stream_addition.NextTree());
					// Parsing/Krl2.g:1020:9: ( OnStart )?
					if (stream_OnStart.HasNext)
					{
						adaptor.AddChild(root_1, stream_OnStart.NextNode());

					}
					stream_OnStart.Reset();
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}

				}
				break;

			}
			retval.Stop = input.LT(-1);

			// root_0 holds one ConstVel subtree, so post-processing returns that subtree itself as
			// the rule's tree.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
		}
		catch (RecognitionException e) 
		{
			// On failure the result is an error node spanning Start to the last consumed token,
			// not a partial ConstVel tree.
			ReportError(e);
			Recover(input,e);
			// Conversion of the second argument necessary, but harmless
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e); 
		}
		finally 
		{
		}
		return retval;

	}
	// $ANTLR end "constVelStatement"

	// $ANTLR start "timeBlockStatement"
	// Parsing/Krl2.g:1026:1: timeBlockStatement : ( TimeBlockStart Newline -> ^( TimeBlockStart Newline ) | TimeBlockEnd Equal expression Newline -> ^( TimeBlockEnd Equal expression Newline ) | TimeBlockPart Equal expression Newline -> ^( TimeBlockPart Equal expression Newline ) );
	[GrammarRule("timeBlockStatement")]
	public Antlr.Runtime.AstParserRuleReturnScope<object, IToken> timeBlockStatement()
	{
		// Three alternatives: TimeBlockStart takes no value, while TimeBlockEnd and TimeBlockPart
		// each take Equal and an expression before the Newline.
		Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken TimeBlockStart65 = null;
		IToken Newline66 = null;
		IToken TimeBlockEnd67 = null;
		IToken Equal68 = null;
		IToken Newline70 = null;
		IToken TimeBlockPart71 = null;
		IToken Equal72 = null;
		IToken Newline74 = null;
		AstParserRuleReturnScope<object, IToken> expression69 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expression73 = default(AstParserRuleReturnScope<object, IToken>);

		RewriteRuleTokenStream stream_TimeBlockEnd = new RewriteRuleTokenStream(adaptor, "token TimeBlockEnd");
		RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
		RewriteRuleTokenStream stream_TimeBlockPart = new RewriteRuleTokenStream(adaptor, "token TimeBlockPart");
		RewriteRuleTokenStream stream_TimeBlockStart = new RewriteRuleTokenStream(adaptor, "token TimeBlockStart");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
		RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
		try 
		{
			// Parsing/Krl2.g:1027:2: ( TimeBlockStart Newline -> ^( TimeBlockStart Newline ) | TimeBlockEnd Equal expression Newline -> ^( TimeBlockEnd Equal expression Newline ) | TimeBlockPart Equal expression Newline -> ^( TimeBlockPart Equal expression Newline ) )
			int alt18 = 3;
			// One token of lookahead picks the alternative, matching the three time-block tokens
			// that splineBlockElements and splinePtpCommandStmt route here.
			switch (input.LA(1)) 
			{
			case TimeBlockStart:
				{
				alt18 = 1;
				}
				break;
			case TimeBlockEnd:
				{
				alt18 = 2;
				}
				break;
			case TimeBlockPart:
				{
				alt18 = 3;
				}
				break;
			default:
				{
					// Reached only when this rule is called directly with another token, since
					// both callers test for these three types first. It raises decision 182.
					NoViableAltException nvae = new NoViableAltException("", 182, 0, input);
					throw nvae;
				}
			}

			switch (alt18) 
			{
			case 1 :
				// Parsing/Krl2.g:1027:4: TimeBlockStart Newline
				{
				// TimeBlockStart must be followed immediately by Newline, so a value after it
				// fails the Newline match.
				TimeBlockStart65=(IToken)Match(input,TimeBlockStart,Follow._TimeBlockStart_in_timeBlockStatement9964); 
				stream_TimeBlockStart.Add(TimeBlockStart65);

				Newline66=(IToken)Match(input,Newline,Follow._Newline_in_timeBlockStatement9966); 
				stream_Newline.Add(Newline66);



				{
				// AST REWRITE
				// elements:          Newline, TimeBlockStart
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree: null);
				root_0 = (object)adaptor.Nil();
				// 1028:3: -> ^( TimeBlockStart Newline )
				{
					// Parsing/Krl2.g:1028:6: ^( TimeBlockStart Newline )
					{
					object root_1 = (object)adaptor.Nil();
					// The result is ^( TimeBlockStart Newline ): a root with the Newline as its
					// only child.
					root_1 = (object)adaptor.BecomeRoot(stream_TimeBlockStart.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}

				}
				break;
			case 2 :
				// Parsing/Krl2.g:1030:4: TimeBlockEnd Equal expression Newline
				{
				// TimeBlockEnd and TimeBlockPart share the shape Equal expression Newline. A full
				// expression is parsed here, where constVelStatement accepts only an addition.
				TimeBlockEnd67=(IToken)Match(input,TimeBlockEnd,Follow._TimeBlockEnd_in_timeBlockStatement9990); 
				stream_TimeBlockEnd.Add(TimeBlockEnd67);

				Equal68=(IToken)Match(input,Equal,Follow._Equal_in_timeBlockStatement9992); 
				stream_Equal.Add(Equal68);

				PushFollow(Follow._expression_in_timeBlockStatement9994);
				expression69 = expression();
				PopFollow();

				stream_expression.Add(expression69.Tree);
				Newline70=(IToken)Match(input,Newline,Follow._Newline_in_timeBlockStatement9996); 
				stream_Newline.Add(Newline70);



				{
				// AST REWRITE
				// elements:          expression, Newline, TimeBlockEnd, Equal
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree: null);
				root_0 = (object)adaptor.Nil();
				// 1031:3: -> ^( TimeBlockEnd Equal expression Newline )
				{
					// Parsing/Krl2.g:1031:6: ^( TimeBlockEnd Equal expression Newline )
					{
					object root_1 = (object)adaptor.Nil();
					// Children of the TimeBlockEnd root are Equal, the expression subtree and
					// Newline, always three, since none is optional.
					root_1 = (object)adaptor.BecomeRoot(stream_TimeBlockEnd.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_Equal.NextNode());
					adaptor.AddChild(root_1, stream_expression.NextTree());
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}

				}
				break;
			case 3 :
				// Parsing/Krl2.g:1033:4: TimeBlockPart Equal expression Newline
				{
				// Same shape as the TimeBlockEnd branch, with TimeBlockPart as the root.
				TimeBlockPart71=(IToken)Match(input,TimeBlockPart,Follow._TimeBlockPart_in_timeBlockStatement10024); 
				stream_TimeBlockPart.Add(TimeBlockPart71);

				Equal72=(IToken)Match(input,Equal,Follow._Equal_in_timeBlockStatement10026); 
				stream_Equal.Add(Equal72);

				PushFollow(Follow._expression_in_timeBlockStatement10028);
				expression73 = expression();
				PopFollow();

				stream_expression.Add(expression73.Tree);
				Newline74=(IToken)Match(input,Newline,Follow._Newline_in_timeBlockStatement10030); 
				stream_Newline.Add(Newline74);



				{
				// AST REWRITE
				// elements:          expression, Newline, TimeBlockPart, Equal
				// rule labels:       retval
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree: null);
				root_0 = (object)adaptor.Nil();
				// 1034:3: -> ^( TimeBlockPart Equal expression Newline )
				{
					// Parsing/Krl2.g:1034:6: ^( TimeBlockPart Equal expression Newline )
					{
					object root_1 = (object)adaptor.Nil();
					// The tree is ^( TimeBlockPart Equal expression Newline ), with three children
					// in the rewrite order.
					root_1 = (object)adaptor.BecomeRoot(stream_TimeBlockPart.NextNode(), root_1);

					adaptor.AddChild(root_1, stream_Equal.NextNode());
					adaptor.AddChild(root_1, stream_expression.NextTree());
					adaptor.AddChild(root_1, stream_Newline.NextNode());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}

				}
				break;

			}
			// Stop is the last consumed token, normally the Newline that ends the statement.
			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);
		}
		catch (RecognitionException e) 
		{
			// Errors are handled as in the other rules: report, resynchronize, then return an
			// error node spanning the consumed tokens.
			ReportError(e);
			Recover(input,e);
			// Conversion of the second argument necessary, but harmless
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e); 
		}
		finally 
		{
		}
		return retval;

	}
	// $ANTLR end "timeBlockStatement"
}
}
