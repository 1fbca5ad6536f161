// The variable 'variable' is assigned but its value is never used.
#pragma warning disable 219
// Unreachable code detected.
#pragma warning disable 162
// Missing XML comment for publicly visible type or member 'Type_or_Member'
#pragma warning disable 1591
// Ambiguous reference in cref attribute
#pragma warning disable 419
					
			namespace BelneVel.Krl2.SyntaxTree {
using Antlr.Runtime;
using Ilist_type = System.Collections.IList;
using CollectionType = System.Collections.ArrayList;
using Antlr.Runtime.Tree;


			using System.Collections.Generic;
public partial class KrlTreeParser : Parser {

		[GrammarRule("splineRelStmt")]
	public AstParserRuleReturnScope<object, IToken> splineRelStmt()
	{
		// Result holder returned to the caller; Start, Stop and Tree are filled in as parsing
		// proceeds, and an error node replaces Tree if recognition fails.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// Records the first token of the statement before anything is consumed, so the tree's
		// token boundaries and any error node can cover the whole statement.
		retval.Start = (IToken)input.LT(1);
		// Stays null until one branch builds its output; the nil node later assigned here only
		// holds the finished statement node as a child.
		object root_0 = null;

		// Each branch matches its own leading keyword into a separate variable (SPlRel into d2,
		// SPtpRel into d4, SLinRel into d6, SCircRel into d8); the token is also queued in the
		// matching token stream, which is what actually reaches the output tree.
		IToken d2 = null;
		IToken d4 = null;
		IToken d6 = null;
		IToken d8 = null;
		IToken Comma11 = null;
		IToken Comma13 = null;
		IToken Ca14 = null;
		// Results of the sub-rule calls. Only their Tree parts are used, by being queued in the
		// subtree streams below; helpPoint and point are kept apart because the circular form
		// places them in different positions.
		AstParserRuleReturnScope<object, IToken> geometricExpression1 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> helpPoint = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> withStmt3 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> point = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> withStmt4 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splBlendingFlag5 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splBlendingFlag6 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> geometricExpression8 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> geometricExpression9 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> addition15 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> withStmt5 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splBlendingFlag7 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> litEnum1 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> newline2 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> litEnum7 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> newline10 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> litEnum13 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> newline14 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> withStmt16 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> splBlendingFlag17 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> litEnum18 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> newline19 = default(AstParserRuleReturnScope<object, IToken>);

		// Token streams collect matched tokens so the rewrite step can turn them into tree nodes.
		// Comma and Ca tokens are collected but never read back, so they do not appear in the
		// output tree.
		RewriteRuleTokenStream stream_SPlRel = new RewriteRuleTokenStream(adaptor,"token SPlRel");
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_SLinRel = new RewriteRuleTokenStream(adaptor,"token SLinRel");
		RewriteRuleTokenStream stream_SCircRel = new RewriteRuleTokenStream(adaptor,"token SCircRel");
		RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor,"token Ca");
		RewriteRuleTokenStream stream_SPtpRel = new RewriteRuleTokenStream(adaptor,"token SPtpRel");
		// Subtree streams collect the trees returned by sub-rules, in the order parsed; the
		// rewrite step pulls them out again to assemble the statement node.
		RewriteRuleSubtreeStream stream_splBlendingFlag = new RewriteRuleSubtreeStream(adaptor,"rule splBlendingFlag");
		RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor,"rule newline");
		RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor,"rule withStmt");
		RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor,"rule litEnum");
		RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
		RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");

		try
		{
			// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:338:2: ( ^(d= SPlRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline ) | ^(d= SPtpRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline ) | ^(d= SLinRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline ) | ^(d= SCircRel geometricExpression Comma geometricExpression ( Comma Ca addition )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline ))
			int alt165=4;
			// A single token of lookahead picks the form: SPlRel, SPtpRel, SLinRel or SCircRel.
			// Nothing is consumed here.
			switch ( input.LA(1) ) {
			case SPlRel:
				{
				alt165=1;
				}
				break;
			case SPtpRel:
				{
				alt165=2;
				}
				break;
			case SLinRel:
				{
				alt165=3;
				}
				break;
			case SCircRel:
				{
				alt165=4;
				}
				break;
			default:
				// Any other leading token cannot start this statement; the exception is handled by
				// the catch block at the end of the method, so the caller gets an error node
				// rather than an exception.
				NoViableAltException nvae =
					new NoViableAltException("", 165, 0, input);
				throw nvae;
			}
			// The first three forms share one shape: keyword, geometric expression, optional
			// withStmt, optional blending flag, optional litEnum, then a required newline. The
			// fourth form takes two comma-separated expressions and an optional extra part.
			switch (alt165) {
				case 1 :
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:338:4: ^(d= SPlRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
					// Consumes the keyword; the Follow set tells error recovery which tokens may
					// come next if the match fails.
					d2=(IToken)Match(input,SPlRel,Follow._SPlRel_in_splineRelStmt9730);  
					stream_SPlRel.Add(d2);

					// The follow set is pushed before the sub-rule call and popped right after it;
					// every push must be paired with the decrement, or later error recovery would
					// see a stale follow stack.
					PushFollow(Follow._geometricExpression_in_splineRelStmt9732);
					geometricExpression1 = geometricExpression();
					state._fsp--;

					// Only the subtree is queued, not the return scope, so the rewrite below works
					// with trees alone.
					stream_geometricExpression.Add(geometricExpression1.Tree);
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:339:7: ( withStmt )?
					int alt32=2;
					// withStmt is attempted only when the next token is Id; any other token skips
					// it. This means any Id in this position is taken as the start of a withStmt.
					int LA32_0 = input.LA(1);
					if ((LA32_0==Id))
					{
						alt32=1;
					}
					switch (alt32) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: withStmt
					        {
					        PushFollow(Follow._withStmt_in_splineRelStmt9734);
					        withStmt3 = withStmt();
					        state._fsp--;

					        stream_withStmt.Add(withStmt3.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:340:7: ( splBlendingFlag )?
					int alt33=2;
					// The blending flag is tried only on CDis or CSpl. Because the optional parts
					// are tested in a fixed order, a withStmt placed after the flag is not
					// accepted: after the flag, the code looks only for NrSign and then newline.
					int LA33_0 = input.LA(1);
					if ((LA33_0==CDis||LA33_0==CSpl))
					{
						alt33=1;
					}
					switch (alt33) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: splBlendingFlag
					        {
					        PushFollow(Follow._splBlendingFlag_in_splineRelStmt9737);
					        splBlendingFlag5 = splBlendingFlag();
					        state._fsp--;

					        stream_splBlendingFlag.Add(splBlendingFlag5.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:341:7: ( litEnum )?
					int alt34=2;
					// litEnum is attempted only when the next token is NrSign.
					int LA34_0 = input.LA(1);
					if ((LA34_0==NrSign))
					{
						alt34=1;
					}
					switch (alt34) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: litEnum
					        {
					        PushFollow(Follow._litEnum_in_splineRelStmt9740);
					        litEnum1 = litEnum();
					        state._fsp--;

					        stream_litEnum.Add(litEnum1.Tree);
					        }
					        break;

					}

					// The newline is required, so every successful branch puts exactly one tree
					// into stream_newline; the rewrite relies on that when it calls NextTree
					// without checking HasNext.
					PushFollow(Follow._newline_in_splineRelStmt9743);
					newline2 = newline();
					state._fsp--;

					stream_newline.Add(newline2.Tree);

					// AST REWRITE
					// elements:          SPlRel, withStmt, splBlendingFlag, geometricExpression, litEnum, newline
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					// A nil root acts as a flat list; the statement node is added to it as its
					// only child and unwrapped by RulePostProcessing after the switch.
					root_0 = (object)adaptor.Nil();
					// 342:5: -> ^( SPlRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:342:8: ^( SPlRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
						{
						object root_1 = (object)adaptor.Nil();
						// The keyword token becomes a new node and the root of the statement
						// subtree. Every other element is attached as its child.
						root_1 = (object)adaptor.BecomeRoot(stream_SPlRel.NextNode(), root_1);

						// Children are attached in source order. Optional children that are absent
						// are simply left out, so tree consumers can rely on position only for the
						// first child; for example, the blending flag is child 1 when there is no
						// withStmt and child 2 when there is one.
						adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:342:38: ( withStmt )?
						if ( stream_withStmt.HasNext )
						{
							adaptor.AddChild(root_1, stream_withStmt.NextTree());
						}
						// HasNext guards the optional child, so an absent withStmt adds nothing
						// instead of throwing; Reset rewinds the stream's read cursor after use.
						stream_withStmt.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:342:49: ( splBlendingFlag )?
						if ( stream_splBlendingFlag.HasNext )
						{
							adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());
						}
						stream_splBlendingFlag.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:342:65: ( litEnum )?
						if ( stream_litEnum.HasNext )
						{
							adaptor.AddChild(root_1, stream_litEnum.NextTree());
						}
						stream_litEnum.Reset();
						// Example: SLinRel, an expression, CSpl and a newline produce ^(SLinRel
						// expr splBlendingFlag newline) in the third branch; this branch gives the
						// same shape with SPlRel as root.
						adaptor.AddChild(root_1, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_1);
						}

					}

					// Stores the nil-rooted result; the common code after the switch finishes it
					// the same way for all four forms.
					retval.Tree = root_0;
					}
					break;
				case 2 :
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:344:4: ^(d= SPtpRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
					// Same steps as the first form, with SPtpRel as the keyword and root; only the
					// leading token differs in the output shape.
					d4=(IToken)Match(input,SPtpRel,Follow._SPtpRel_in_splineRelStmt9772);  
					stream_SPtpRel.Add(d4);

					PushFollow(Follow._geometricExpression_in_splineRelStmt9774);
					geometricExpression8 = geometricExpression();
					state._fsp--;

					stream_geometricExpression.Add(geometricExpression8.Tree);
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:345:7: ( withStmt )?
					int alt35=2;
					int LA35_0 = input.LA(1);
					if ((LA35_0==Id))
					{
						alt35=1;
					}
					switch (alt35) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: withStmt
					        {
					        PushFollow(Follow._withStmt_in_splineRelStmt9776);
					        withStmt4 = withStmt();
					        state._fsp--;

					        stream_withStmt.Add(withStmt4.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:346:7: ( splBlendingFlag )?
					int alt36=2;
					int LA36_0 = input.LA(1);
					if ((LA36_0==CDis||LA36_0==CSpl))
					{
						alt36=1;
					}
					switch (alt36) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: splBlendingFlag
					        {
					        PushFollow(Follow._splBlendingFlag_in_splineRelStmt9779);
					        splBlendingFlag6 = splBlendingFlag();
					        state._fsp--;

					        stream_splBlendingFlag.Add(splBlendingFlag6.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:347:7: ( litEnum )?
					int alt37=2;
					int LA37_0 = input.LA(1);
					if ((LA37_0==NrSign))
					{
						alt37=1;
					}
					switch (alt37) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: litEnum
					        {
					        PushFollow(Follow._litEnum_in_splineRelStmt9782);
					        litEnum7 = litEnum();
					        state._fsp--;

					        stream_litEnum.Add(litEnum7.Tree);
					        }
					        break;

					}

					PushFollow(Follow._newline_in_splineRelStmt9785);
					newline10 = newline();
					state._fsp--;

					stream_newline.Add(newline10.Tree);

					// AST REWRITE
					// elements:          SPtpRel, geometricExpression, withStmt, litEnum, splBlendingFlag, newline
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = (object)adaptor.Nil();
					// 348:5: -> ^( SPtpRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:348:8: ^( SPtpRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
						{
						object root_1 = (object)adaptor.Nil();
						// The SPtpRel token becomes the subtree root; its children are attached in
						// the same order as in the first form.
						root_1 = (object)adaptor.BecomeRoot(stream_SPtpRel.NextNode(), root_1);

						adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:348:39: ( withStmt )?
						if ( stream_withStmt.HasNext )
						{
							adaptor.AddChild(root_1, stream_withStmt.NextTree());
						}
						stream_withStmt.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:348:50: ( splBlendingFlag )?
						if ( stream_splBlendingFlag.HasNext )
						{
							adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());
						}
						stream_splBlendingFlag.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:348:66: ( litEnum )?
						if ( stream_litEnum.HasNext )
						{
							adaptor.AddChild(root_1, stream_litEnum.NextTree());
						}
						stream_litEnum.Reset();
						adaptor.AddChild(root_1, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;
					}
					break;
				case 3 :
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:350:4: ^(d= SLinRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
					// Same steps again for SLinRel; the lookahead tests for the optional parts are
					// identical across the first three forms.
					d6=(IToken)Match(input,SLinRel,Follow._SLinRel_in_splineRelStmt9815);  
					stream_SLinRel.Add(d6);

					PushFollow(Follow._geometricExpression_in_splineRelStmt9817);
					geometricExpression9 = geometricExpression();
					state._fsp--;

					stream_geometricExpression.Add(geometricExpression9.Tree);
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:351:7: ( withStmt )?
					int alt38=2;
					int LA38_0 = input.LA(1);
					if ((LA38_0==Id))
					{
						alt38=1;
					}
					switch (alt38) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: withStmt
					        {
					        PushFollow(Follow._withStmt_in_splineRelStmt9819);
					        withStmt5 = withStmt();
					        state._fsp--;

					        stream_withStmt.Add(withStmt5.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:352:7: ( splBlendingFlag )?
					int alt39=2;
					int LA39_0 = input.LA(1);
					if ((LA39_0==CDis||LA39_0==CSpl))
					{
						alt39=1;
					}
					switch (alt39) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: splBlendingFlag
					        {
					        PushFollow(Follow._splBlendingFlag_in_splineRelStmt9822);
					        splBlendingFlag7 = splBlendingFlag();
					        state._fsp--;

					        stream_splBlendingFlag.Add(splBlendingFlag7.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:353:7: ( litEnum )?
					int alt40=2;
					int LA40_0 = input.LA(1);
					if ((LA40_0==NrSign))
					{
						alt40=1;
					}
					switch (alt40) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: litEnum
					        {
					        PushFollow(Follow._litEnum_in_splineRelStmt9825);
					        litEnum13 = litEnum();
					        state._fsp--;

					        stream_litEnum.Add(litEnum13.Tree);
					        }
					        break;

					}

					PushFollow(Follow._newline_in_splineRelStmt9828);
					newline14 = newline();
					state._fsp--;

					stream_newline.Add(newline14.Tree);

					// AST REWRITE
					// elements:          splBlendingFlag, SLinRel, geometricExpression, withStmt, newline, litEnum
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					root_0 = (object)adaptor.Nil();
					// 354:5: -> ^( SLinRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:354:8: ^( SLinRel geometricExpression ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
						{
						object root_1 = (object)adaptor.Nil();
						// The SLinRel token becomes the subtree root, with children in the same
						// fixed order as the other linear forms.
						root_1 = (object)adaptor.BecomeRoot(stream_SLinRel.NextNode(), root_1);

						adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:354:38: ( withStmt )?
						if ( stream_withStmt.HasNext )
						{
							adaptor.AddChild(root_1, stream_withStmt.NextTree());
						}
						stream_withStmt.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:354:49: ( splBlendingFlag )?
						if ( stream_splBlendingFlag.HasNext )
						{
							adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());
						}
						stream_splBlendingFlag.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:354:65: ( litEnum )?
						if ( stream_litEnum.HasNext )
						{
							adaptor.AddChild(root_1, stream_litEnum.NextTree());
						}
						stream_litEnum.Reset();
						adaptor.AddChild(root_1, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;
					}
					break;
				case 4 :
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:356:4: ^(d= SCircRel geometricExpression Comma geometricExpression ( Comma Ca addition )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
					// The circular form needs two geometric expressions. The first is labelled
					// helpPoint and the second point, so the rewrite can wrap the first in its own
					// node.
					d8=(IToken)Match(input,SCircRel,Follow._SCircRel_in_splineRelStmt9858);  
					stream_SCircRel.Add(d8);

					// Both expressions are also queued in stream_geometricExpression, but this
					// branch's rewrite reads them through the helpPoint and point streams instead.
					PushFollow(Follow._geometricExpression_in_splineRelStmt9862);
					helpPoint = geometricExpression();
					state._fsp--;

					stream_geometricExpression.Add(helpPoint.Tree);
					// The comma between the two expressions is required; without it this statement
					// fails to match here.
					Comma11=(IToken)Match(input,Comma,Follow._Comma_in_splineRelStmt9864);  
					stream_Comma.Add(Comma11);

					PushFollow(Follow._geometricExpression_in_splineRelStmt9868);
					point = geometricExpression();
					state._fsp--;

					stream_geometricExpression.Add(point.Tree);
					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:358:7: ( Comma Ca addition )?
					int alt41=2;
					// A Comma right after the second expression commits to the Comma Ca addition
					// sequence. A comma followed by anything other than Ca is then treated as a
					// mismatch, not as the end of the expression list.
					int LA41_0 = input.LA(1);
					if ((LA41_0==Comma))
					{
						alt41=1;
					}
					switch (alt41) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:358:8: Comma Ca addition
					        {
					        // Both the Comma and the Ca token are consumed only to recognise the
					        // sequence; only the addition tree goes into the output.
					        Comma13=(IToken)Match(input,Comma,Follow._Comma_in_splineRelStmt9871);  
					        stream_Comma.Add(Comma13);

					        Ca14=(IToken)Match(input,Ca,Follow._Ca_in_splineRelStmt9873);  
					        stream_Ca.Add(Ca14);

					        PushFollow(Follow._addition_in_splineRelStmt9875);
					        // The addition result is the only part of this optional sequence that
					        // is kept; it is placed in the tree before any withStmt.
					        addition15 = addition();
					        state._fsp--;

					        stream_addition.Add(addition15.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:359:7: ( withStmt )?
					int alt42=2;
					// From here on the optional parts follow the same Id, CDis/CSpl and NrSign
					// lookahead tests as in the other forms.
					int LA42_0 = input.LA(1);
					if ((LA42_0==Id))
					{
						alt42=1;
					}
					switch (alt42) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: withStmt
					        {
					        PushFollow(Follow._withStmt_in_splineRelStmt9880);
					        withStmt16 = withStmt();
					        state._fsp--;

					        stream_withStmt.Add(withStmt16.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:360:7: ( splBlendingFlag )?
					int alt43=2;
					int LA43_0 = input.LA(1);
					if ((LA43_0==CDis||LA43_0==CSpl))
					{
						alt43=1;
					}
					switch (alt43) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: splBlendingFlag
					        {
					        PushFollow(Follow._splBlendingFlag_in_splineRelStmt9883);
					        splBlendingFlag17 = splBlendingFlag();
					        state._fsp--;

					        stream_splBlendingFlag.Add(splBlendingFlag17.Tree);
					        }
					        break;

					}

					// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:361:7: ( litEnum )?
					int alt44=2;
					int LA44_0 = input.LA(1);
					if ((LA44_0==NrSign))
					{
						alt44=1;
					}
					switch (alt44) 
					{
					    case 1 :
					        // D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:0:0: litEnum
					        {
					        PushFollow(Follow._litEnum_in_splineRelStmt9886);
					        litEnum18 = litEnum();
					        state._fsp--;

					        stream_litEnum.Add(litEnum18.Tree);
					        }
					        break;

					}

					PushFollow(Follow._newline_in_splineRelStmt9889);
					newline19 = newline();
					state._fsp--;

					stream_newline.Add(newline19.Tree);

					// AST REWRITE
					// elements:          withStmt, geometricExpression, splBlendingFlag, litEnum, SCircRel, newline, addition, helpPoint, point
					// token labels:      
					// rule labels:       retval, helpPoint, point
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
					// Each labelled expression gets its own stream built from that one tree. This
					// lets the rewrite place helpPoint and point separately, whatever order the
					// shared stream holds them in.
					RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", helpPoint!=null ? helpPoint.Tree : null);
					RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", point!=null ? point.Tree : null);

					// Example: SCircRel A, B, Ca C, then an Id-led withStmt and a newline,
					// rewrites to ^(SCircRel ^(CircHelpPoint A) B C withStmt newline).
					root_0 = (object)adaptor.Nil();
					// 362:5: -> ^( SCircRel ^( CircHelpPoint $helpPoint) $point ( addition )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
					{
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:362:8: ^( SCircRel ^( CircHelpPoint $helpPoint) $point ( addition )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? newline )
						{
						object root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot(stream_SCircRel.NextNode(), root_1);

						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:363:11: ^( CircHelpPoint $helpPoint)
						{
						object root_2 = (object)adaptor.Nil();
						// CircHelpPoint is a node made up here rather than taken from the input,
						// so it has no source token of its own. It marks the first expression as
						// the help point.
						root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

						adaptor.AddChild(root_2, stream_helpPoint.NextTree());
						// The wrapped help point is always child 0 of the circular node, and the
						// target point is always child 1; only from child 2 on do positions depend
						// on which optional parts were present.
						adaptor.AddChild(root_1, root_2);
						}

						adaptor.AddChild(root_1, stream_point.NextTree());
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:366:11: ( addition )?
						if ( stream_addition.HasNext )
						{
							// The optional addition comes right after the target point, ahead of
							// withStmt, the blending flag and litEnum.
							adaptor.AddChild(root_1, stream_addition.NextTree());
						}
						stream_addition.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:366:21: ( withStmt )?
						if ( stream_withStmt.HasNext )
						{
							adaptor.AddChild(root_1, stream_withStmt.NextTree());
						}
						stream_withStmt.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:366:32: ( splBlendingFlag )?
						if ( stream_splBlendingFlag.HasNext )
						{
							adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());
						}
						stream_splBlendingFlag.Reset();
						// D:/Studium/MASTERarbeit/implementation/SourceCode/Krl2/Parser/KrlTree.g:366:48: ( litEnum )?
						if ( stream_litEnum.HasNext )
						{
							adaptor.AddChild(root_1, stream_litEnum.NextTree());
						}
						stream_litEnum.Reset();
						// As in the other branches, the newline is always last and always present.
						adaptor.AddChild(root_1, stream_newline.NextTree());

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;
					}
					break;

			}
			// LT(-1) is the last token consumed, which marks the end of the statement, newline
			// included.
			retval.Stop = (IToken)input.LT(-1);

			// Finishes the nil-rooted list; a nil root holding a single child is replaced by that
			// child, so the caller gets the keyword-rooted statement node directly.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			// Attaches the start and stop tokens to the tree so its source span can be recovered
			// later.
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) {
			// Handles both the no-viable-alternative case for an unknown leading token and
			// mismatches raised inside the branches.
			ReportError(e);
			// Recovery consumes input using the follow sets pushed by callers, so that parsing can
			// carry on after this statement.
			Recover(input, e);
			// The error node spans from the statement's first token to the last token consumed,
			// including any consumed during recovery, and it replaces any partly built tree.
			retval.Tree = adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), e);
		}
		finally {
		}
		// The method returns normally even after a recognition error, so callers have to check for
		// an error node rather than catch an exception.
		return retval;
	}
}
}
