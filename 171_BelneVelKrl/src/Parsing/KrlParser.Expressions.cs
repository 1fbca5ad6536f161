/*
 * Parses the expression layers of KRL source into an AST by recursive descent. expression splits a
 * comparison into a left side, an optional RelOp token and a right side. Each side is an
 * expressionComparable, which is a chain of operands joined by logical or bitwise keywords, and
 * each operand wraps an arithmetic chain from expressionArithmetic. Every rule method matches
 * tokens from input while filling rewrite streams, then assembles its subtree with adaptor under
 * an imaginary root token and returns it in an AstParserRuleReturnScope with its start and stop
 * tokens. On a RecognitionException a rule reports the error, resynchronizes and returns an error
 * node instead of throwing.
 */
namespace BelneVel.Krl.Parsing {
    using Antlr.Runtime;
    using IList = System.Collections.IList;
    using ArrayList = System.Collections.ArrayList;

    using IDictionary = System.Collections.IDictionary;
    using Hashtable = System.Collections.Hashtable;
    
    using Antlr.Runtime.Tree;
using System.CodeDom.Compiler;

public partial class KrlParser : Parser {

	// $ANTLR start "expression"
	// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:266:1: expression : expressionComparable ( RelOp expressionComparable )? -> ^( Expression ^( ExpressionLeft expressionComparable ) ( RelOp )? ( ^( ExpressionRight expressionComparable ) )? ) ;
	[GrammarRule("expression")]
	private AstParserRuleReturnScope<object, IToken> expression()
	{
		// Start is taken before anything is consumed, so both the token boundaries and a possible
		// error node can span from the rule's first token.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null, RelOp6=null;
		AstParserRuleReturnScope<object,IToken> expressionComparable5 = default(AstParserRuleReturnScope<object,IToken>);
		AstParserRuleReturnScope<object,IToken> expressionComparable7 = default(AstParserRuleReturnScope<object,IToken>);
		// The rewrite further down builds the tree only from what was added to these streams while
		// matching, so a matched token that is never added cannot appear in the result.
		RewriteRuleTokenStream stream_RelOp=new RewriteRuleTokenStream(adaptor,"token RelOp");
		RewriteRuleSubtreeStream stream_expressionComparable=new RewriteRuleSubtreeStream(adaptor,"rule expressionComparable");
		try
		{
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:267:2: ( expressionComparable ( RelOp expressionComparable )? -> ^( Expression ^( ExpressionLeft expressionComparable ) ( RelOp )? ( ^( ExpressionRight expressionComparable ) )? ) )
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:268:2: expressionComparable ( RelOp expressionComparable )?
			{
				// The follow set is pushed before the nested call so that recovery inside it knows
				// which tokens may legally come next here; it is popped as soon as the call
				// returns.
				PushFollow(Follow._expressionComparable_in_expression5712);
				expressionComparable5 = expressionComparable();
				PopFollow();

				stream_expressionComparable.Add(expressionComparable5.Tree);
				// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:269:10: ( RelOp expressionComparable )?
				int alt1 = 2;
				try { DebugEnterSubRule(1);
				// A single token of lookahead decides the optional comparison. Only a RelOp token
				// selects alternative 1; any other token leaves alt1 at 2, and the expression ends
				// after the left side.
				int LA1_0 = input.LA(1);

				if ((LA1_0 == RelOp))
				{
					alt1 = 1;
				}
				} finally { DebugExitSubRule(1); }
				switch (alt1) 
				{
				case 1:
					DebugEnterAlt(1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:269:12: RelOp expressionComparable
					{
						// Match consumes the RelOp token just confirmed by lookahead. The token is
						// kept for the rewrite, where it becomes a bare child between the two
						// sides.
						RelOp6=(IToken)Match(input,RelOp,Follow._RelOp_in_expression5715); 
						stream_RelOp.Add(RelOp6);

						PushFollow(Follow._expressionComparable_in_expression5719);
						expressionComparable7 = expressionComparable();
						PopFollow();

						stream_expressionComparable.Add(expressionComparable7.Tree);
					}
					break;

				}
				retval.Tree = root_0;
				// Both sides were added to the same stream_expressionComparable and could not be
				// told apart there, so each gets its own stream built from the returned tree. With
				// no RelOp, expressionComparable7 stays null, stream_right holds nothing, and its
				// HasNext is false.
				RewriteRuleSubtreeStream stream_left=new RewriteRuleSubtreeStream(adaptor,"rule left",expressionComparable5!=null?expressionComparable5.Tree:null);
				RewriteRuleSubtreeStream stream_right=new RewriteRuleSubtreeStream(adaptor,"rule right",expressionComparable7!=null?expressionComparable7.Tree:null);
				RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor,"rule retval",retval!=null?retval.Tree:null);

				// The nil node is a flat list root that RulePostProcessing unwraps later, so the
				// rule returns the Expression node itself.
				root_0 = (object)adaptor.Nil();
				// 270:4: -> ^( Expression ^( ExpressionLeft expressionComparable ) ( RelOp )? ( ^( ExpressionRight expressionComparable ) )? )
				{
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:270:7: ^( Expression ^( ExpressionLeft expressionComparable ) ( RelOp )? ( ^( ExpressionRight expressionComparable ) )? )
					{
					object root_1 = (object)adaptor.Nil();
					// The children of Expression are added in a fixed order: ExpressionLeft, then
					// the optional RelOp, then the optional ExpressionRight. For operands x and y
					// joined by a RelOp this gives Expression(ExpressionLeft(x), RelOp,
					// ExpressionRight(y)). For x alone it gives Expression(ExpressionLeft(x)).
					root_1 = (object)adaptor.BecomeRoot(adaptor.Create(Expression, "Expression"), root_1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:271:10: ^( ExpressionLeft expressionComparable )
					{
					object root_2 = (object)adaptor.Nil();
					root_2 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionLeft, "ExpressionLeft"), root_2);

					// stream_left always holds exactly one tree, because expressionComparable5 is
					// assigned before any branch is taken.
					adaptor.AddChild(root_2, stream_left.NextTree());

					adaptor.AddChild(root_1, root_2);
					}
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:275:9: ( RelOp )?
					if (stream_RelOp.HasNext)
					{
						adaptor.AddChild(root_1, stream_RelOp.NextNode());
					}
					// Reset rewinds the stream after its optional use, so its read position does
					// not carry over.
					stream_RelOp.Reset();
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:275:15: ( ^( ExpressionRight expressionComparable ) )?
					if (stream_right.HasNext)
					{
						// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:275:17: ^( ExpressionRight expressionComparable )
						{
						object root_2 = (object)adaptor.Nil();
						root_2 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionRight, "ExpressionRight"), root_2);

						// This part is reached only when a RelOp was matched, since that is the
						// only path that assigns expressionComparable7.
						adaptor.AddChild(root_2, stream_right.NextTree());

						adaptor.AddChild(root_1, root_2);
						}

					}
					stream_right.Reset();

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
			}

			// Stop is the last consumed token, so the rule's token range runs from Start to Stop
			// inclusive.
			retval.Stop = input.LT(-1);

			// Set token boundaries to argest range
			retval.Tree = adaptor.RulePostProcessing(root_0);
			// The Start to Stop range is recorded on the finished tree, so later passes can map
			// each node back to its span in the token stream.
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}
		catch (RecognitionException e) {
		// A RecognitionException raised while matching this rule is handled here and not rethrown.
		// The error is reported, Recover skips input until a token that may follow, and the result
		// becomes an error node from Start to the last consumed token.
		ReportError(e);
			Recover(input,e);
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		} finally {
		}
		return retval;
	}
	// $ANTLR end "expression"


	// $ANTLR start "expressionComparable"
	// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:280:1: expressionComparable : expressionComparableFirstEntity (expressionComparableEntity )* -> ^( ExpressionComparable expressionComparableFirstEntity ( expressionComparableEntity )* ) ;
	[GrammarRule("expressionComparable")]
	private AstParserRuleReturnScope<object, IToken> expressionComparable()
	{
		// Parses one operand, then as many operator-led operands as follow. The result is a flat
		// list under ExpressionComparable in source order, with no precedence among AND, OR, EXOR
		// and the bitwise forms. For example, x AND y OR z gives
		// ExpressionComparable(ExpressionComparableEntity(x), ExpressionComparableEntity(And, y),
		// ExpressionComparableEntity(Or, z)).
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;
		AstParserRuleReturnScope<object,IToken> expressionComparableFirstEntity8 = default(AstParserRuleReturnScope<object,IToken>);
		AstParserRuleReturnScope<object,IToken> expressionComparableEntity9 = default(AstParserRuleReturnScope<object,IToken>);
		RewriteRuleSubtreeStream stream_expressionComparableFirstEntity=new RewriteRuleSubtreeStream(adaptor,"rule expressionComparableFirstEntity");
		RewriteRuleSubtreeStream stream_expressionComparableEntity=new RewriteRuleSubtreeStream(adaptor,"rule expressionComparableEntity");
		try
		{
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:282:2: ( expressionComparableFirstEntity (expressionComparableEntity )* -> ^( ExpressionComparable expressionComparableFirstEntity ( expressionComparableEntity )* ) )
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:290:2: expressionComparableFirstEntity (expressionComparableEntity )*
			{
				PushFollow(Follow._expressionComparableFirstEntity_in_expressionComparable5757);
				// The first operand has no operator keyword before it, so it goes through
				// expressionComparableFirstEntity and not through expressionComparableEntity.
				expressionComparableFirstEntity8 = expressionComparableFirstEntity();
				PopFollow();

				stream_expressionComparableFirstEntity.Add(expressionComparableFirstEntity8.Tree);
				// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:291:3: (expressionComparableEntity )*
				try { DebugEnterSubRule(2);
				// Each pass parses one further operand, and the loop ends at the first lookahead
				// token that cannot start one.
				while (true)
				{
					int alt2 = 2;
					try
					{
						int LA2_0 = input.LA(1);

						// The loop continues only on the tokens that expressionComparableEntity
						// accepts as its leading operator. The range test covers every token type
						// value from BAnd to BExOr inclusive.
						if ((LA2_0 == And || (LA2_0 >= BAnd && LA2_0 <= BExOr) || LA2_0 == BOr || LA2_0 == ExOr || LA2_0 == Or))
						{
							alt2 = 1;
						}


					}
					finally { DebugExitDecision(2); }
					// With no operator ahead, the loop stops without consuming anything, and the
					// chain ends after the operands parsed so far.
					if (alt2 != 1)
						break;

					DebugEnterAlt(1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:291:5: expressionComparableEntity
					{
						PushFollow(Follow._expressionComparableEntity_in_expressionComparable5759);
						expressionComparableEntity9 = expressionComparableEntity();
						PopFollow();

						// Each operand tree is appended to the stream, so the rewrite below sees
						// the operands in the order they were parsed.
						stream_expressionComparableEntity.Add(expressionComparableEntity9.Tree);
					}
				}

				} finally { DebugExitSubRule(2); }

				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor,"rule retval",retval!=null?retval.Tree:null);

				root_0 = (object)adaptor.Nil();
				// 293:3: -> ^( ExpressionComparable expressionComparableFirstEntity ( expressionComparableEntity )* )
				{
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:294:4: ^( ExpressionComparable expressionComparableFirstEntity ( expressionComparableEntity )* )
					{
					object root_1 = (object)adaptor.Nil();
					root_1 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionComparable, "ExpressionComparable"), root_1);

					// The first operand is always the first child. The operands that follow are
					// added after it in parsed order until the stream is exhausted.
					adaptor.AddChild(root_1, stream_expressionComparableFirstEntity.NextTree());
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:296:6: ( expressionComparableEntity )*
					while ( stream_expressionComparableEntity.HasNext )
					{
						adaptor.AddChild(root_1, stream_expressionComparableEntity.NextTree());

					}
					// The stream is rewound after being drained, so a later read would start from
					// its beginning.
					stream_expressionComparableEntity.Reset();

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			// Set token boundaries to argest range
			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}
		catch (RecognitionException e) {
		ReportError(e);
			Recover(input,e);
			// The error node replaces the whole chain, including any operands that were parsed
			// before the failure.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		} finally {
		}
		return retval;
	}
	// $ANTLR end "expressionComparable"


	// $ANTLR start "expressionComparableEntity"
	// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:299:1: expressionComparableEntity : (logicalOp= 'AND' | logicalOp= 'OR' | logicalOp= 'EXOR' | logicalOp= 'B_AND' | logicalOp= 'B_OR' | logicalOp= 'B_EXOR' ) (logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )? expressionArithmetic -> ^( ExpressionComparableEntity ( $logicalNegation)? ( $logicalOp)? expressionArithmetic ) ;
	[GrammarRule("expressionComparableEntity")]
	private AstParserRuleReturnScope<object, IToken> expressionComparableEntity()
	{
		// Parses one continuation operand. It takes exactly one operator keyword, then an optional
		// NOT or B_NOT, then a required arithmetic chain, and it builds an
		// ExpressionComparableEntity node whose children are the keyword tokens followed by that
		// chain.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;
		IToken logicalOp=null;
		IToken logicalNegation=null;
		AstParserRuleReturnScope<object,IToken> expressionArithmetic10 = default(AstParserRuleReturnScope<object,IToken>);
		// There is one stream per keyword, so the rewrite can emit whichever keyword was matched.
		// At most one operator stream and at most one negation stream are non-empty on any parse.
		RewriteRuleTokenStream stream_BOr=new RewriteRuleTokenStream(adaptor,"token BOr");
		RewriteRuleTokenStream stream_Or=new RewriteRuleTokenStream(adaptor,"token Or");
		RewriteRuleTokenStream stream_And=new RewriteRuleTokenStream(adaptor,"token And");
		RewriteRuleTokenStream stream_ExOr=new RewriteRuleTokenStream(adaptor,"token ExOr");
		RewriteRuleTokenStream stream_BAnd=new RewriteRuleTokenStream(adaptor,"token BAnd");
		RewriteRuleTokenStream stream_BExOr=new RewriteRuleTokenStream(adaptor,"token BExOr");
		RewriteRuleTokenStream stream_BNot=new RewriteRuleTokenStream(adaptor,"token BNot");
		RewriteRuleTokenStream stream_Not=new RewriteRuleTokenStream(adaptor,"token Not");
		RewriteRuleSubtreeStream stream_expressionArithmetic=new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmetic");
		try
		{
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:301:2: ( (logicalOp= 'AND' | logicalOp= 'OR' | logicalOp= 'EXOR' | logicalOp= 'B_AND' | logicalOp= 'B_OR' | logicalOp= 'B_EXOR' ) (logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )? expressionArithmetic -> ^( ExpressionComparableEntity ( $logicalNegation)? ( $logicalOp)? expressionArithmetic ) )
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:303:2: (logicalOp= 'AND' | logicalOp= 'OR' | logicalOp= 'EXOR' | logicalOp= 'B_AND' | logicalOp= 'B_OR' | logicalOp= 'B_EXOR' ) (logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )? expressionArithmetic
			{
				// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:303:15: (logicalOp= 'AND' | logicalOp= 'OR' | logicalOp= 'EXOR' | logicalOp= 'B_AND' | logicalOp= 'B_OR' | logicalOp= 'B_EXOR' )
				int alt3 = 6;
				try { DebugEnterSubRule(3);
				// Lookahead picks the operator alternative directly from the token type. These six
				// cases mirror the loop test in expressionComparable.
				switch (input.LA(1))
				{
				case And:
					alt3 = 1;
					break;
				case Or:
					alt3 = 2;
					break;
				case ExOr:
					alt3 = 3;
					break;
				case BAnd:
					alt3 = 4;
					break;
				case BOr:
					alt3 = 5;
					break;
				case BExOr:
					alt3 = 6;
					break;
				default:
					{
						// Any other token means no alternative fits. The exception thrown here is
						// caught by this method's own handler, which returns an error node.
						NoViableAltException nvae =
							new NoViableAltException("", 69, 0, input);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}
				} finally { DebugExitSubRule(3); }
				switch (alt3) 
				{
				case 1 :
					DebugEnterAlt(1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:303:17: logicalOp= 'AND'
					{
						// The matched operator token is stored in logicalOp and also added to its
						// own stream. The rewrite reads only the stream.
						logicalOp=(IToken)Match(input,And,Follow._And_in_expressionComparableEntity5784); 
						stream_And.Add(logicalOp);


					}
					break;
				case 2 :
					DebugEnterAlt(2);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:304:4: logicalOp= 'OR'
					{
						logicalOp=(IToken)Match(input,Or,Follow._Or_in_expressionComparableEntity5788); 
						stream_Or.Add(logicalOp);


					}
					break;
				case 3 :
					DebugEnterAlt(3);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:305:4: logicalOp= 'EXOR'
					{
						logicalOp=(IToken)Match(input,ExOr,Follow._ExOr_in_expressionComparableEntity5792); 
						stream_ExOr.Add(logicalOp);


					}
					break;
				case 4 :
					DebugEnterAlt(4);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:306:4: logicalOp= 'B_AND'
					{
						logicalOp=(IToken)Match(input,BAnd,Follow._BAnd_in_expressionComparableEntity5796); 
						stream_BAnd.Add(logicalOp);


					}
					break;
				case 5 :
					DebugEnterAlt(5);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:307:4: logicalOp= 'B_OR'
					{
						logicalOp=(IToken)Match(input,BOr,Follow._BOr_in_expressionComparableEntity5800); 
						stream_BOr.Add(logicalOp);


					}
					break;
				case 6 :
					DebugEnterAlt(6);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:308:4: logicalOp= 'B_EXOR'
					{
						logicalOp=(IToken)Match(input,BExOr,Follow._BExOr_in_expressionComparableEntity5804); 
						stream_BExOr.Add(logicalOp);


					}
					break;

				}

				// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:309:4: (logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )?
				int alt4 = 3;
				try { DebugEnterSubRule(4);
				// The negation is optional. When neither NOT nor B_NOT follows, alt4 stays 3, no
				// case runs, and parsing moves straight to the arithmetic operand.
				int LA4_0 = input.LA(1);

				if ((LA4_0 == Not))
				{
					alt4 = 1;
				}
				else if ((LA4_0 == BNot))
				{
					alt4 = 2;
				}
				} finally { DebugExitSubRule(4); }
				switch (alt4) 
				{
				case 1 :
					DebugEnterAlt(1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:309:6: logicalNegation= 'NOT'
					{
						// NOT and B_NOT go to separate streams, so the rewrite can tell which
						// negation was present.
						logicalNegation=(IToken)Match(input,Not,Follow._Not_in_expressionComparableEntity5808); 
						stream_Not.Add(logicalNegation);


					}
					break;
				case 2 :
					DebugEnterAlt(2);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:310:4: logicalNegation= 'B_NOT'
					{
						logicalNegation=(IToken)Match(input,BNot,Follow._BNot_in_expressionComparableEntity5811); 
						stream_BNot.Add(logicalNegation);


					}
					break;

				}

				// The arithmetic operand is required. Its parse failures are handled inside
				// expressionArithmetic, so a tree is always added here.
				PushFollow(Follow._expressionArithmetic_in_expressionComparableEntity5816);
				expressionArithmetic10 = expressionArithmetic();
				PopFollow();

				stream_expressionArithmetic.Add(expressionArithmetic10.Tree);
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor,"rule retval",retval!=null?retval.Tree:null);

				root_0 = (object)adaptor.Nil();
				// 312:5: -> ^( ExpressionComparableEntity ( $logicalNegation)? ( $logicalOp)? expressionArithmetic )
				{
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:314:6: ^( ExpressionComparableEntity ( $logicalNegation)? ( $logicalOp)? expressionArithmetic )
					{
					object root_1 = (object)adaptor.Nil();
					// Keyword children are emitted in a fixed stream order: Not, And, Or, ExOr,
					// BNot, BAnd, BOr, BExOr. This order does not follow the source. AND NOT x
					// gives (Not, And, x), while OR B_NOT x gives (Or, BNot, x). Code that reads
					// these nodes must look at token types, not at child positions.
					root_1 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionComparableEntity, "ExpressionComparableEntity"), root_1);
					if (stream_Not.HasNext)
					{
						adaptor.AddChild(root_1, stream_Not.NextNode());

					}
					stream_Not.Reset();
					if (stream_And.HasNext)
					{
						adaptor.AddChild(root_1, stream_And.NextNode());

					}
					stream_And.Reset();
					if (stream_Or.HasNext)
					{
						adaptor.AddChild(root_1, stream_Or.NextNode());

					}
					stream_Or.Reset();
					if (stream_ExOr.HasNext)
					{
						adaptor.AddChild(root_1, stream_ExOr.NextNode());

					}
					stream_ExOr.Reset();
					if (stream_BNot.HasNext)
					{
						adaptor.AddChild(root_1, stream_BNot.NextNode());

					}
					stream_BNot.Reset();
					if (stream_BAnd.HasNext)
					{
						adaptor.AddChild(root_1, stream_BAnd.NextNode());

					}
					stream_BAnd.Reset();
					if (stream_BOr.HasNext)
					{
						adaptor.AddChild(root_1, stream_BOr.NextNode());

					}
					stream_BOr.Reset();
					if (stream_BExOr.HasNext)
					{
						adaptor.AddChild(root_1, stream_BExOr.NextNode());

					}
					stream_BExOr.Reset();
					// The arithmetic tree is always the last child, whichever keywords come before
					// it.
					adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			// Set token boundaries to argest range
			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}
		catch (RecognitionException e) {
		ReportError(e);
			Recover(input,e);
			// When no operator matched, the error node covers only Start to the last consumed
			// token. The loop in expressionComparable then continues with its next lookahead
			// check.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		} finally {
		}
		return retval;
	}
	// $ANTLR end "expressionComparableEntity"


	// $ANTLR start "expressionComparableFirstEntity"
	// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:317:1: expressionComparableFirstEntity : ( logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )? expressionArithmetic -> ^( ExpressionComparableEntity ( logicalNegation )? expressionArithmetic ) ;
	[GrammarRule("expressionComparableFirstEntity")]
	private AstParserRuleReturnScope<object, IToken> expressionComparableFirstEntity()
	{
		// Parses the leading operand of a chain: an optional NOT or B_NOT, then an arithmetic
		// chain. It builds the same ExpressionComparableEntity node type as the later operands,
		// but without an operator child.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;
		IToken logicalNegation=null;
		AstParserRuleReturnScope<object,IToken> expressionArithmetic11 = default(AstParserRuleReturnScope<object,IToken>);
		RewriteRuleTokenStream stream_BNot=new RewriteRuleTokenStream(adaptor,"token BNot");
		RewriteRuleTokenStream stream_Not=new RewriteRuleTokenStream(adaptor,"token Not");
		RewriteRuleSubtreeStream stream_expressionArithmetic=new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmetic");
		try
		{
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:319:2: ( ( logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )? expressionArithmetic -> ^( ExpressionComparableEntity ( logicalNegation )? expressionArithmetic ) )
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:335:2: ( logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )? expressionArithmetic
			{
				// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:335:4: ( logicalNegation= 'NOT' | logicalNegation= 'B_NOT' )?
				int alt5 = 3;
				try { DebugEnterSubRule(5);
				// Only NOT or B_NOT as the next token is consumed here. Any other token is left
				// for expressionArithmetic.
				int LA5_0 = input.LA(1);

				if ((LA5_0 == Not))
				{
					alt5 = 1;
				}
				else if ((LA5_0 == BNot))
				{
					alt5 = 2;
				}
				} finally { DebugExitSubRule(5); }
				switch (alt5) 
				{
				case 1 :
					DebugEnterAlt(1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:335:6: logicalNegation= 'NOT'
					{
						logicalNegation=(IToken)Match(input,Not,Follow._Not_in_expressionComparableFirstEntity5862); 
						stream_Not.Add(logicalNegation);


					}
					break;
				case 2 :
					DebugEnterAlt(2);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:336:4: logicalNegation= 'B_NOT'
					{
						logicalNegation=(IToken)Match(input,BNot,Follow._BNot_in_expressionComparableFirstEntity5865); 
						stream_BNot.Add(logicalNegation);


					}
					break;

				}

				PushFollow(Follow._expressionArithmetic_in_expressionComparableFirstEntity5870);
				expressionArithmetic11 = expressionArithmetic();
				PopFollow();

				stream_expressionArithmetic.Add(expressionArithmetic11.Tree);
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor,"rule retval",retval!=null?retval.Tree:null);

				root_0 = (object)adaptor.Nil();
				// 338:6: -> ^( ExpressionComparableEntity ( logicalNegation )? expressionArithmetic )
				{
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:340:5: ^( ExpressionComparableEntity ( logicalNegation )? expressionArithmetic )
					{
					object root_1 = (object)adaptor.Nil();
					// The node gets at most one negation child, either Not or BNot, checked in
					// that order, followed by the arithmetic tree.
					root_1 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionComparableEntity, "ExpressionComparableEntity"), root_1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:340:35: ( logicalNegation )?
					if (stream_Not.HasNext)
					{
						adaptor.AddChild(root_1, stream_Not.NextNode());

					}
					stream_Not.Reset();
					if (stream_BNot.HasNext)
					{
						adaptor.AddChild(root_1, stream_BNot.NextNode());

					}
					stream_BNot.Reset();
					// The arithmetic tree is always present, so a first operand with no negation
					// has exactly one child.
					adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			// Set token boundaries to argest range
			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}
		catch (RecognitionException e) {
		ReportError(e);
			Recover(input,e);
			// On failure the error node stands in for this operand. expressionComparable still
			// adds it as the first child of its chain.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		} finally {
		}
		return retval;
	}
	// $ANTLR end "expressionComparableFirstEntity"


	// $ANTLR start "expressionArithmetic"
	// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:343:1: expressionArithmetic : expressionArithmeticEntity (expressionArithmeticNext )* ->^( ExpressionArithmetic ^( ExpressionArithmeticEntity firstEntity ) ( expressionArithmeticNext )* ) ;
	[GrammarRule("expressionArithmetic")]
	private AstParserRuleReturnScope<object, IToken> expressionArithmetic()
	{
		// Parses an arithmetic chain: one expressionArithmeticEntity followed by zero or more
		// expressionArithmeticNext parts. It returns ExpressionArithmetic with the first entity
		// wrapped in an ExpressionArithmeticEntity node, and the following parts added unwrapped
		// as siblings after it.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;
		AstParserRuleReturnScope<object,IToken> expressionArithmeticEntity12 = default(AstParserRuleReturnScope<object,IToken>);
		AstParserRuleReturnScope<object,IToken> expressionArithmeticNext13 = default(AstParserRuleReturnScope<object,IToken>);
		RewriteRuleSubtreeStream stream_expressionArithmeticEntity=new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmeticEntity");
		RewriteRuleSubtreeStream stream_expressionArithmeticNext=new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmeticNext");
		try
		{
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:369:2: ( expressionArithmeticEntity (expressionArithmeticNext )* ->^( ExpressionArithmetic ^( ExpressionArithmeticEntity firstEntity ) ( expressionArithmeticNext )* ) )
			// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:369:4: expressionArithmeticEntity (expressionArithmeticNext )*
			{
				PushFollow(Follow._expressionArithmeticEntity_in_expressionArithmetic5897);
				// The first entity has no leading operator, so it comes from
				// expressionArithmeticEntity and not from expressionArithmeticNext.
				expressionArithmeticEntity12 = expressionArithmeticEntity();
				PopFollow();

				stream_expressionArithmeticEntity.Add(expressionArithmeticEntity12.Tree);
				// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:370:3: (expressionArithmeticNext )*
				try { DebugEnterSubRule(6);
				while (true)
				{
					int alt6 = 2;
					try
					{
						int LA6_0 = input.LA(1);

						// The loop continues only while the next token type is Plus or one of the
						// four raw token type values listed. Any other token ends the chain
						// without being consumed.
						if ((LA6_0 == 66 || LA6_0 == 98 || LA6_0 == 196 || LA6_0 == 198 || LA6_0 == Plus))
						{
							alt6 = 1;
						}


					}
					finally { DebugExitDecision(6); }
					// Leaving on the first non-matching token lets the caller's keyword or RelOp
					// test see that token next.
					if (alt6 != 1)
						break;

					DebugEnterAlt(1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:370:5: expressionArithmeticNext
					{
						PushFollow(Follow._expressionArithmeticNext_in_expressionArithmetic5899);
						expressionArithmeticNext13 = expressionArithmeticNext();
						PopFollow();

						// Each continuation tree is appended to its stream in parse order.
						stream_expressionArithmeticNext.Add(expressionArithmeticNext13.Tree);
					}
				}

				} finally { DebugExitSubRule(6); }

				retval.Tree = root_0;
				// The first entity's tree gets its own single-element stream, which the rewrite
				// wraps in the ExpressionArithmeticEntity node.
				RewriteRuleSubtreeStream stream_firstEntity=new RewriteRuleSubtreeStream(adaptor,"rule firstEntity",expressionArithmeticEntity12!=null?expressionArithmeticEntity12.Tree:null);
				RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor,"rule retval",retval!=null?retval.Tree:null);

				root_0 = (object)adaptor.Nil();
				// 372:3: ->^( ExpressionArithmetic ^( ExpressionArithmeticEntity firstEntity ) ( expressionArithmeticNext )* )
				{
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:374:4: ^( ExpressionArithmetic ^( ExpressionArithmeticEntity firstEntity ) ( expressionArithmeticNext )* )
					{
					object root_1 = (object)adaptor.Nil();
					root_1 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionArithmetic, "ExpressionArithmetic"), root_1);
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:376:6: ^( ExpressionArithmeticEntity firstEntity )
					{
					object root_2 = (object)adaptor.Nil();
					// Only the first entity gets this wrapper. With a first entity e and two
					// continuations n1 and n2, the result is
					// ExpressionArithmetic(ExpressionArithmeticEntity(e), n1, n2).
					root_2 = (object)adaptor.BecomeRoot(adaptor.Create(ExpressionArithmeticEntity, "ExpressionArithmeticEntity"), root_2);

					adaptor.AddChild(root_2, stream_firstEntity.NextTree());

					adaptor.AddChild(root_1, root_2);
					}
					// D:\\git_work.vc\\KRL_Interpretation\\ANTLR_grammer_KRL.g:377:6: ( expressionArithmeticNext )*
					while ( stream_expressionArithmeticNext.HasNext )
					{
						// Continuations are added in parsed order until the stream is drained, so
						// an arithmetic chain with no continuation has a single child.
						adaptor.AddChild(root_1, stream_expressionArithmeticNext.NextTree());

					}
					stream_expressionArithmeticNext.Reset();

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			// Set token boundaries to argest range
			retval.Tree = adaptor.RulePostProcessing(root_0);
			// The chain's node gets the token range from its first entity to its last consumed
			// continuation.
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}
		catch (RecognitionException e) {
		ReportError(e);
			Recover(input,e);
			// As in the other rules, a failure here yields an error node and not an exception, so
			// the calling operand rule still receives a tree to append.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		} finally {
		}
		return retval;
	}
	// $ANTLR end "expressionArithmetic"

}
}
