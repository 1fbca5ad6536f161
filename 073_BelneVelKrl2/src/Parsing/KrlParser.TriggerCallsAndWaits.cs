/*
 * Parses trigger call statements and two wait statements into ANTLR trees. Each rule records its
 * start token, then matches tokens and sub-rules while buffering their trees in rewrite streams.
 * It then builds a new tree from those streams and stamps it with its start and stop tokens.
 * callStmtTrigger picks one of four call forms by looking up to three tokens ahead, and calls
 * callIdTrigger for the callee name. Both wait rules delegate their operand to an expression-level
 * sub-rule and keep the closing Newline in their tree. All four rules catch recognition errors
 * themselves, report and recover, and return an error node rather than throwing.
 */
namespace BelneVel.Krl2.Parsing
{
using System.Collections.Generic;
using Antlr.Runtime;
using System.IO;
                
using Antlr.Runtime.Tree;



public partial class KrlParser : Parser
{

	/// <summary>
	/// Recognizes a call whose callee is one of the callIdTrigger tokens, or a call opened by
	/// Copen, and returns its rewritten tree. There are four forms: callee with empty brackets;
	/// callee with a leading expression plus comma-led parameters; callee whose brackets open
	/// straight into comma-led parameters; and the Copen form. For example, the tokens callee,
	/// BracketLeft, Comma pick form 3, because the third token is Comma.
	/// </summary>
	[GrammarRule("callStmtTrigger")]
	private AstParserRuleReturnScope<object, IToken> callStmtTrigger()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// The first token is remembered so that both the final token boundaries and any error node
		// cover the whole rule.
		retval.Start = input.LT(1);

		// root_0 holds the tree under construction and stays null until one of the rewrites below
		// runs.
		object root_0 = null;

		IToken BracketLeft1=default(IToken);
		IToken BracketRight2=default(IToken);
		IToken BracketLeft3=default(IToken);
		IToken BracketRight5=default(IToken);
		IToken Copen6=default(IToken);
		IToken BracketLeft7=default(IToken);
		IToken Colon8=default(IToken);
		IToken BracketRight14=default(IToken);
		// Collects every callParameter tree in source order. It stays null when no parameter was
		// parsed, and the parameter rewrite stream then has no elements.
		List<object> list_parameters=null;
		AstParserRuleReturnScope<object, IToken> callIdTrigger4 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expression9 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> callParameter10 = default(AstParserRuleReturnScope<object, IToken>);

		AstParserRuleReturnScope<object, IToken> callParameter13 = default(AstParserRuleReturnScope<object, IToken>);

		AstParserRuleReturnScope<object, IToken> callParameter15 = default(AstParserRuleReturnScope<object, IToken>);

		// These streams buffer matched tokens and sub-rule trees so the rewrite can pull them out
		// in a new order. Tokens buffered but never read by a rewrite, such as the brackets in
		// forms 1 to 3 and the Colon, do not appear in the output tree.
		RewriteRuleTokenStream stream_BracketLeft=new RewriteRuleTokenStream(adaptor,"token BracketLeft");
		RewriteRuleTokenStream stream_Copen=new RewriteRuleTokenStream(adaptor,"token Copen");
		RewriteRuleTokenStream stream_Colon=new RewriteRuleTokenStream(adaptor,"token Colon");
		RewriteRuleTokenStream stream_BracketRight=new RewriteRuleTokenStream(adaptor,"token BracketRight");
		RewriteRuleSubtreeStream stream_expression=new RewriteRuleSubtreeStream(adaptor,"rule expression");
		RewriteRuleSubtreeStream stream_callIdTrigger=new RewriteRuleSubtreeStream(adaptor,"rule callIdTrigger");
		RewriteRuleSubtreeStream stream_callParameter=new RewriteRuleSubtreeStream(adaptor,"rule callParameter");
		try
		{
			// Every branch of the prediction below either assigns alt4 or throws, so the initial
			// value is never used to choose a form.
			int alt4=4;
			try
			{
				int LA4_0 = input.LA(1);
				// This is the same token set that callIdTrigger accepts. The two tests must stay
				// in step, or a form 1 to 3 prediction could be followed by callIdTrigger
				// rejecting the token.
				if ( ((LA4_0 >= Cast_From && LA4_0 <= Cclose) || (LA4_0 >= Cread && LA4_0 <= Cwrite) || LA4_0 == Pulse || LA4_0 == Sread || (LA4_0 >= Swrite && LA4_0 <= Swrite)) )
				{
					// A callee token must be followed by BracketLeft; any other second token fits
					// no form and raises NoViableAltException.
					if (input.LA(2) == BracketLeft)
					{
						// The third token decides the form. BracketRight means empty brackets
						// (form 1), a token listed as able to start an expression means form 2,
						// and Comma means the first argument is left out (form 3). Anything else
						// throws.
						switch ( input.LA(3) )
						{
						case BracketRight:
							{
							alt4 = 1;
							}
							break;
						case 31:
						case 34:
						case BracketLeft:
						case Id:
						case LiteralBin:
						case 170:
						case 171:
						case 172:
						case 173:
						case LiteralString:
						case Minus:
						case Not:
						case NrSign:
						case Plus:
							{
							alt4 = 2;
							}
							break;
						case Comma:
							{
							alt4 = 3;
							}
							break;
						default:
							NoViableAltException nvae = new NoViableAltException("", 218, 3, input);
							throw nvae;
						}
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 218, 1, input);
						throw nvae;
					}
				}
				else if ( (LA4_0 == Copen) )
				{
					alt4 = 4;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 218, 0, input);
					throw nvae;
				}
			}
			finally
			{
			}
			switch (alt4)
			{
				case 1 :
					// KrlParser.g:184:11: callIdTrigger BracketLeft BracketRight
					{
					// PushFollow and PopFollow bracket each sub-rule call so that error recovery
					// inside it knows which tokens may follow.
					PushFollow(Follow._callIdTrigger_in_callStmtTrigger11018);
					callIdTrigger4=callIdTrigger();
					PopFollow();


					stream_callIdTrigger.Add(callIdTrigger4.Tree);
					// Match consumes the token when it has the expected type; otherwise it raises
					// a recognition error that this rule's handler catches.
					BracketLeft1=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger11020); 
					stream_BracketLeft.Add(BracketLeft1);

					BracketRight2=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger11022); 
					stream_BracketRight.Add(BracketRight2);



					// AST REWRITE
					// elements:          callIdTrigger
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

					// Nil starts a flat list and BecomeRoot makes the synthesized CallStmt node
					// its parent. Form 1 therefore yields CallStmt with the callee as its only
					// child, and the brackets are dropped.
					root_0 = (object)adaptor.Nil();
					// 184:51: -> ^( CallStmt callIdTrigger )
					{
						// KrlParser.g:184:54: ^( CallStmt callIdTrigger )
						{
						object root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);
						adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());
						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;


					}
					break;
				case 2 :
					// KrlParser.g:185:11: callIdTrigger BracketLeft expression ( callParameter )* BracketRight
					{
					PushFollow(Follow._callIdTrigger_in_callStmtTrigger11037);
					callIdTrigger4=callIdTrigger();
					PopFollow();


					stream_callIdTrigger.Add(callIdTrigger4.Tree);
					BracketLeft3=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger11039); 
					stream_BracketLeft.Add(BracketLeft3);

					// The first argument is parsed as a full expression and kept apart from the
					// rest as $first.
					PushFollow(Follow._expression_in_callStmtTrigger11043);
					expression9=expression();
					PopFollow();


					stream_expression.Add(expression9.Tree);
					// KrlParser.g:185:48: ( callParameter )*
					while (true)
					{
						// The loop runs again only while the next token is Comma, so callParameter
						// is always entered at a comma. Any other token ends the list, and
						// BracketRight must then follow.
						int alt1=2;
						try
						{
							int LA1_0 = input.LA(1);
							if ( (LA1_0 == Comma) )
							{
								alt1 = 1;
							}

						}
						finally
						{
						}
						switch (alt1)
						{
						case 1 :
							// KrlParser.g:0:0: callParameter
							{
							PushFollow(Follow._callParameter_in_callStmtTrigger11047);
							callParameter10=callParameter();
							PopFollow();


							stream_callParameter.Add(callParameter10.Tree);
							// Each parameter tree is appended in order so that $parameters replays
							// them in source order in the rewrite.
							if (list_parameters == null) list_parameters = new List<object>();
							list_parameters.Add(callParameter10.Tree);


							}
							break;

						default:
							goto loop1;
						}
					}

					loop1:
						;


					BracketRight5=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger11050); 
					stream_BracketRight.Add(BracketRight5);



					// AST REWRITE
					// elements:          callIdTrigger, expression, callParameter
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					// stream_first wraps only the leading expression's tree, which the rewrite
					// places inside its own CallParameter node.
					RewriteRuleSubtreeStream stream_first=new RewriteRuleSubtreeStream(adaptor, "rule first", expression9!=null ? expression9.Tree : null);
					RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
					RewriteRuleSubtreeStream stream_parameters=new RewriteRuleSubtreeStream(adaptor, "token parameters", list_parameters);

					// Builds CallStmt(callee, CallParameter(first), p1, p2, ...). For a callee
					// with one expression and two comma-led parameters, the children are the
					// callee, CallParameter wrapping the expression, and then the two parameter
					// trees in order.
					root_0 = (object)adaptor.Nil();
					// 185:64: -> ^( CallStmt callIdTrigger ^( CallParameter $first) ( $parameters)* )
					{
						// KrlParser.g:185:67: ^( CallStmt callIdTrigger ^( CallParameter $first) ( $parameters)* )
						{
						object root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);
						adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());
						// KrlParser.g:185:92: ^( CallParameter $first)
						{
						object root_2 = (object)adaptor.Nil();
						root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);
						adaptor.AddChild(root_2, stream_first.NextTree());
						adaptor.AddChild(root_1, root_2);
						}

						// KrlParser.g:185:117: ( $parameters)*
						while (stream_parameters.HasNext)
						{
						adaptor.AddChild(root_1, stream_parameters.NextTree());

						}
						stream_parameters.Reset();

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;


					}
					break;
				case 3 :
					// KrlParser.g:186:11: callIdTrigger BracketLeft ( callParameter )+ BracketRight
					{
					PushFollow(Follow._callIdTrigger_in_callStmtTrigger11076);
					callIdTrigger4=callIdTrigger();
					PopFollow();


					stream_callIdTrigger.Add(callIdTrigger4.Tree);
					BracketLeft7=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger11078); 
					stream_BracketLeft.Add(BracketLeft7);

					// KrlParser.g:186:51: ( callParameter )+
					int cnt2=0;
					while (true)
					{
						int alt2=2;
						try
						{
							int LA2_0 = input.LA(1);
							if ( (LA2_0 == Comma) )
							{
								alt2 = 1;
							}

						}
						finally
						{
						}
						switch (alt2)
						{
						case 1 :
							// KrlParser.g:0:0: callParameter
							{
							PushFollow(Follow._callParameter_in_callStmtTrigger11082);
							callParameter13=callParameter();
							PopFollow();


							stream_callParameter.Add(callParameter13.Tree);
							if (list_parameters == null) list_parameters = new List<object>();
							list_parameters.Add(callParameter13.Tree);


							}
							break;

						default:
							if (cnt2 >= 1)
								goto loop2;

							EarlyExitException eee = new EarlyExitException(214, input);
							throw eee;
						}
						cnt2++;
					}
					loop2:
						;


					BracketRight14=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger11085); 
					stream_BracketRight.Add(BracketRight14);



					// AST REWRITE
					// elements:          callIdTrigger, callParameter
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
					RewriteRuleSubtreeStream stream_parameters=new RewriteRuleSubtreeStream(adaptor, "token parameters", list_parameters);

					root_0 = (object)adaptor.Nil();
					// 186:64: -> ^( CallStmt callIdTrigger CallParameter ( $parameters)+ )
					{
						// KrlParser.g:186:67: ^( CallStmt callIdTrigger CallParameter ( $parameters)+ )
						{
						object root_1 = (object)adaptor.Nil();
						root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);
						adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());
						// KrlParser.g:186:92: CallParameter
						{
						// An empty CallParameter node takes the slot that form 2 fills with
						// CallParameter(first). In both forms the callee is child 0, that node is
						// child 1, and the comma-led parameters start at child 2.
						object root_2 = (object)adaptor.Nil();
						root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);
						adaptor.AddChild(root_1, root_2);
						}

						// ( $parameters)+
						if ( !(stream_parameters.HasNext) )
							throw new RewriteEarlyExitException();
						while ( stream_parameters.HasNext )
						{
						adaptor.AddChild(root_1, stream_parameters.NextTree());

						}
						stream_parameters.Reset();

						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;


					}
					break;
				case 4 :
					// KrlParser.g:187:5: Copen BracketLeft ( Colon )? ( expression )? ( callParameter )* BracketRight
					{
					// Form 4 starts with Copen and BracketLeft, then an optional Colon, an
					// optional expression and any number of comma-led parameters.
					Copen6=(IToken)Match(input,Copen,Follow._Copen_in_callStmtTrigger11108); 
					stream_Copen.Add(Copen6);

					BracketLeft7=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger11110); 
					stream_BracketLeft.Add(BracketLeft7);

					// KrlParser.g:187:23: ( Colon )?
					int alt3=2;
					try
					{
						int LA3_0 = input.LA(1);
						if ( (LA3_0 == Colon) )
						{
							alt3 = 1;
						}
					}
					finally
					{
					}
					switch (alt3)
					{
						case 1 :
							// KrlParser.g:0:0: Colon
							{
							Colon8=(IToken)Match(input,Colon,Follow._Colon_in_callStmtTrigger11112); 
							stream_Colon.Add(Colon8);


							}
							break;

					}

					// KrlParser.g:187:30: ( expression )?
					int alt6=2;
					// An expression is parsed only when the next token can start one. Otherwise
					// expression9 stays null and no leading parameter is produced.
					try
					{
						int LA6_0 = input.LA(1);
						if ( (LA6_0 == 31 || LA6_0 == 34 || LA6_0 == BracketLeft || LA6_0 == Id || (LA6_0 >= LiteralBin && LA6_0 <= LiteralString) || LA6_0 == Minus || (LA6_0 >= Not && LA6_0 <= NrSign) || LA6_0 == Plus) )
						{
							alt6 = 1;
						}
					}
					finally
					{
					}
					switch (alt6)
					{
						case 1 :
							// KrlParser.g:0:0: expression
							{
							PushFollow(Follow._expression_in_callStmtTrigger11117);
							expression9=expression();
							PopFollow();


							stream_expression.Add(expression9.Tree);

							}
							break;

					}

					// KrlParser.g:187:42: ( callParameter )*
					while (true)
					{
						// As in form 2, each further parameter must begin at a Comma.
						int alt5=2;
						try
						{
							int LA5_0 = input.LA(1);
							if ( (LA5_0 == Comma) )
							{
								alt5 = 1;
							}

						}
						finally
						{
						}
						switch (alt5)
						{
						case 1 :
							// KrlParser.g:0:0: callParameter
							{
							PushFollow(Follow._callParameter_in_callStmtTrigger11122);
							callParameter15=callParameter();
							PopFollow();


							stream_callParameter.Add(callParameter15.Tree);
							if (list_parameters == null) list_parameters = new List<object>();
							list_parameters.Add(callParameter15.Tree);


							}
							break;

						default:
							goto loop5;
						}
					}

					loop5:
						;


					BracketRight14=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger11125); 
					stream_BracketRight.Add(BracketRight14);



					// AST REWRITE
					// elements:          Copen, expression, callParameter, BracketLeft, callParameter, BracketRight
					// token labels:      
					// rule labels:       retval
					// token list labels: 
					// rule list labels:  
					// wildcard labels: 
					retval.Tree = root_0;
					// When expression9 is null this stream has no element, so the optional
					// CallParameter below is skipped.
					RewriteRuleSubtreeStream stream_first=new RewriteRuleSubtreeStream(adaptor, "rule first", expression9!=null ? expression9.Tree : null);
					RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
					RewriteRuleSubtreeStream stream_parameters=new RewriteRuleSubtreeStream(adaptor, "token parameters", list_parameters);

					root_0 = (object)adaptor.Nil();
					// 188:9: -> ^( Copen BracketLeft ( ^( CallParameter $first) )? ( $parameters)* BracketRight )
					{
						// KrlParser.g:188:12: ^( Copen BracketLeft ( ^( CallParameter $first) )? ( $parameters)* BracketRight )
						{
						object root_1 = (object)adaptor.Nil();
						// Unlike forms 1 to 3, the root is the matched Copen token itself, and
						// BracketLeft and BracketRight stay as its first and last children. For
						// example, Copen, BracketLeft, x, BracketRight gives Copen(BracketLeft,
						// CallParameter(x), BracketRight), and empty brackets give
						// Copen(BracketLeft, BracketRight).
						root_1 = (object)adaptor.BecomeRoot(stream_Copen.NextNode(), root_1);
						adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
						// KrlParser.g:188:33: ( ^( CallParameter $first) )?
						if ( stream_first.HasNext )
						{
							// KrlParser.g:188:35: ^( CallParameter $first)
							{
							object root_2 = (object)adaptor.Nil();
							root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);
							adaptor.AddChild(root_2, stream_first.NextTree());
							adaptor.AddChild(root_1, root_2);
							}

						}
						stream_first.Reset();

						// KrlParser.g:188:60: ( $parameters)*
						while (stream_parameters.HasNext)
						{
						adaptor.AddChild(root_1, stream_parameters.NextTree());

						}
						stream_parameters.Reset();

						adaptor.AddChild(root_1, stream_BracketRight.NextNode());
						adaptor.AddChild(root_0, root_1);
						}

					}

					retval.Tree = root_0;


					}
					break;

			}
			// The last consumed token marks the end of the rule's span.
			retval.Stop = input.LT(-1);

			// RulePostProcessing unwraps the nil list root when it holds a single child, so the
			// caller receives the CallStmt or Copen node itself.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException re)
		{
			// On a recognition error the rule reports it, lets Recover skip tokens to
			// resynchronize, and returns an error node spanning the start token to the last
			// consumed token, so callers get a tree instead of an exception.
			ReportError(re);
			Recover(input,re);
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

		}
		finally
		{
		}
		return retval;
	}


	/// <summary>
	/// Accepts exactly one token from the callee set and returns it as a single node.
	/// callStmtTrigger relies on this set matching its own lookahead test.
	/// </summary>
	[GrammarRule("callIdTrigger")]
	private AstParserRuleReturnScope<object, IToken> callIdTrigger()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken _set112=default(IToken);

		object _set112_tree=default(object);

		try
		{
			// KrlParser.g:191:3: ( Cast_From | Cast_To | Cclose | Cread | Cwrite | Pulse | Sread | Swrite )
			// KrlParser.g:
			{
			root_0 = (object)adaptor.Nil();

			_set112 = (IToken)input.LT(1);
			if ( (input.LA(1) >= Cast_From && input.LA(1) <= Cclose) || (input.LA(1) >= Cread && input.LA(1) <= Cwrite) || input.LA(1) == Pulse || input.LA(1) == Sread || (input.LA(1) >= Swrite && input.LA(1) <= Swrite) ) 
			{
				// The token is consumed before its node is created, so on success the rule always
				// advances exactly one token.
				input.Consume();
				adaptor.AddChild(root_0, (object)adaptor.Create(_set112));
				// Clearing errorRecovery after a good match lets the next syntax error be reported
				// again, since reports are suppressed while the parser is in recovery mode.
				state.errorRecovery=false;
			}
			else
			{
				// Any other token raises MismatchedSetException without being consumed; the
				// handler below then reports it and recovers.
				MismatchedSetException mse = new MismatchedSetException(null,input);
				throw mse;
			}


			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input,re);
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

		}
		finally
		{
		}
		return retval;
	}


	// $ANTLR start "waitSecStatement"
	// KrlParser.g:226:1: waitSecStatement : Wait Id that= addition Newline -> ^( WaitSec $that Newline ) ;
	[GrammarRule("waitSecStatement")]
	public AstParserRuleReturnScope<object, IToken> waitSecStatement()
	{   
		// Wait and the Id are consumed but kept out of the tree, and the Id's text is not checked
		// here. The tree therefore holds only the operand and the line end.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Wait116=default(IToken);
		IToken Id117=default(IToken);
		IToken Newline118=default(IToken);
		AstParserRuleReturnScope<object, IToken> that = default(AstParserRuleReturnScope<object, IToken>);

		object Wait116_tree=default(object);
		object Id117_tree=default(object);
		object Newline118_tree=default(object);
		RewriteRuleTokenStream stream_Wait=new RewriteRuleTokenStream(adaptor,"token Wait");
		RewriteRuleTokenStream stream_Id=new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline=new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleSubtreeStream stream_addition=new RewriteRuleSubtreeStream(adaptor,"rule addition");
		try 
		{
			// KrlParser.g:227:3: ( Wait Id that= addition Newline -> ^( WaitSec $that Newline ) )
			// KrlParser.g:227:5: Wait Id that= addition Newline
			{
			Wait116=(IToken)Match(input,Wait,Follow._Wait_in_waitSecStatement11203); 
			stream_Wait.Add(Wait116);

			Id117=(IToken)Match(input,Id,Follow._Id_in_waitSecStatement11205); 
			stream_Id.Add(Id117);

			// Unlike waitForStatement, the operand is parsed by addition rather than expression.
			PushFollow(Follow._addition_in_waitSecStatement11207);
			that=addition();
			PopFollow();

			stream_addition.Add(that.Tree);
			Newline118=(IToken)Match(input,Newline,Follow._Newline_in_waitSecStatement11210); 
			stream_Newline.Add(Newline118);



			// AST REWRITE
			// elements:          Newline, that
			// token labels:      
			// rule labels:       retval, that
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
			// stream_that wraps the operand tree so the rewrite can place it under the new WaitSec
			// node.
			RewriteRuleSubtreeStream stream_that=new RewriteRuleSubtreeStream(adaptor, "rule that", that!=null ? that.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 228:5: -> ^( WaitSec $that Newline )
			{
				// KrlParser.g:228:8: ^( WaitSec $that Newline )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(WaitSec, "WaitSec"), root_1);
				// The operand comes first and the Newline token is kept as the last child. For
				// example, an operand x + 1 gives WaitSec(x + 1, Newline).
				adaptor.AddChild(root_1, stream_that.NextTree());
				adaptor.AddChild(root_1, stream_Newline.NextNode());
				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;

			retval.Stop = input.LT(-1);

			// Token boundaries are set on the unwrapped WaitSec node, so the span runs from Wait
			// to Newline even though Wait is not in the tree.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

			}

		}
		catch (RecognitionException re) 
		{
			// Errors are handled as in the other rules: report, resynchronize, and return an error
			// node in place of the WaitSec tree.
			ReportError(re);
			Recover(input,re);
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
		}
		finally 
		{
		}
		return retval;
	}
	// $ANTLR end "waitSecStatement"

	// $ANTLR start "waitForStatement"
	// KrlParser.g:235:1: waitForStatement : Wait For that= expression Newline -> ^( WaitFor $that Newline ) ;
	[GrammarRule("waitForStatement")]
	public AstParserRuleReturnScope<object, IToken> waitForStatement()
	{   
		// This rule differs from waitSecStatement in two ways: the second token must be For
		// instead of an Id, and the operand is a full expression. Wait and For are both left out
		// of the resulting tree.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Wait119=default(IToken);
		IToken For120=default(IToken);
		IToken Newline121=default(IToken);
		AstParserRuleReturnScope<object, IToken> that = default(AstParserRuleReturnScope<object, IToken>);

		object Wait119_tree=default(object);
		object For120_tree=default(object);
		object Newline121_tree=default(object);
		RewriteRuleTokenStream stream_Wait=new RewriteRuleTokenStream(adaptor,"token Wait");
		RewriteRuleTokenStream stream_For=new RewriteRuleTokenStream(adaptor,"token For");
		RewriteRuleTokenStream stream_Newline=new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleSubtreeStream stream_expression=new RewriteRuleSubtreeStream(adaptor,"rule expression");
		try 
		{
			// KrlParser.g:236:3: ( Wait For that= expression Newline -> ^( WaitFor $that Newline ) )
			// KrlParser.g:236:5: Wait For that= expression Newline
			{
			Wait119=(IToken)Match(input,Wait,Follow._Wait_in_waitForStatement11236); 
			stream_Wait.Add(Wait119);

			For120=(IToken)Match(input,For,Follow._For_in_waitForStatement11238); 
			stream_For.Add(For120);

			PushFollow(Follow._expression_in_waitForStatement11240);
			// The condition is parsed as a full expression, so any expression form that rule
			// allows is accepted before the Newline.
			that=expression();
			PopFollow();

			stream_expression.Add(that.Tree);
			Newline121=(IToken)Match(input,Newline,Follow._Newline_in_waitForStatement11242); 
			stream_Newline.Add(Newline121);



			// AST REWRITE
			// elements:          that, Newline
			// token labels:      
			// rule labels:       retval, that
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
			RewriteRuleSubtreeStream stream_that=new RewriteRuleSubtreeStream(adaptor, "rule that", that!=null ? that.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 237:5: -> ^( WaitFor $that Newline )
			{
				// KrlParser.g:237:8: ^( WaitFor $that Newline )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(WaitFor, "WaitFor"), root_1);
				// The resulting tree is WaitFor(condition, Newline), with the Newline kept as the
				// last child as in WaitSec.
				adaptor.AddChild(root_1, stream_that.NextTree());
				adaptor.AddChild(root_1, stream_Newline.NextNode());
				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

			}

		}
		catch (RecognitionException re) 
		{
			// As in the other rules, a recognition error yields an error node spanning the
			// consumed tokens rather than an exception.
			ReportError(re);
			Recover(input,re);
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
		}
		finally 
		{
		}
		return retval;
	}
	// $ANTLR end "waitForStatement"

}
} // namespace
