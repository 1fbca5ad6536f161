/*
 * Parses a call statement of the form name(...) into a CallStmt tree whose children are the name
 * token, the opening bracket, one CallParameter node per argument slot and the closing bracket.
 * callStmtWithoutComment looks ahead up to three tokens to pick one of three forms: an empty
 * argument list, a list that begins with an expression, or a list that begins with a comma. It
 * then matches the tokens and collects tokens and subtrees into rewrite streams, which its rewrite
 * block drains to build the result. Each comma-led argument is handled by callParameter, which
 * returns its own CallParameter subtree, and the caller appends these in source order. Both
 * methods read the shared input token stream and build nodes through the shared adaptor; on a
 * recognition error they report it, resynchronize and return an error node instead of throwing.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Parsing {
    using System;
    using System.Collections.Generic;
    using Antlr.Runtime;
    using Antlr.Runtime.Tree;
    
    /// <remarks>
    /// <para>The file "KrlParser.cs" is generated</para>
    /// <para>ANTLR Parser Generator  Version 3.4</para>
    /// </remarks>
	public partial  class KrlParser : Parser 
	{
		#region Private methods

		/// <summary>
		/// Matches one comma followed by an optional expression and returns ^(CallParameter
		/// expression? comma). The comma kept as the last child is the one before the argument. For
		/// the text ", b" the result is ^(CallParameter b ,). For ", ," only the first comma is
		/// consumed and the result is ^(CallParameter ,).
		/// </summary>
		[GrammarRule("callParameter")]
				Antlr.Runtime.AstParserRuleReturnScope<object, IToken> callParameter()
		{
			Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
			// The start token is recorded before anything is consumed, so the token boundaries and
			// any error node span the whole rule.
			retval.Start = input.LT(1);
			object root_0 = null;

			IToken  c = null;
			AstParserRuleReturnScope<object, IToken> expression93 = default(AstParserRuleReturnScope<object, IToken>);

			RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
			RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
			try 
			{
				// Tokens\TokenRefExpression
				c=(IToken)Match(input,Comma,Follow._Comma_in_callParameter10867); 
				// The comma is held in a rewrite stream so the rewrite can place it after the
				// expression rather than before it.
				stream_Comma.Add(c);

				// alt75 stays 2, which skips the expression, unless the next token can begin an
				// expression. Any other token, such as another Comma or BracketRight, leaves this
				// argument slot without an expression.
				int alt75 = 2;
				try 
				{
				    int LA75_0 = input.LA(1);

				    // The token types and ranges are tested as they stand; the test only peeks
				    // with LA(1) and consumes nothing.
				    if ( (LA75_0 == 31 || LA75_0 == 34 || LA75_0 == BracketLeft || LA75_0 == Id || (LA75_0 >= LiteralBin && LA75_0 <= LiteralString) || LA75_0 == Minus || (LA75_0 >= Not && LA75_0 <= NrSign) || LA75_0 == Plus) )
				    {
				        alt75 = 1;
				    }
				}
				finally { /* Do nothing basically */ }
				switch (alt75) 
				{
				    case 1:
				        {
				        // 309:29: expression
				        PushFollow(Follow._expression_in_callParameter10869);
				        expression93 = expression();
				        PopFollow();

				        // Only the tree is queued, and the rewrite reads at most this one entry.
				        stream_expression.Add(expression93.Tree);
				        }
				        break;

				}


				// AST REWRITE
				// elements:          expression, c
				// token labels:      
				// rule labels:       retval
				// token list labels: 
				// rule list labels:  
				// wildcard labels: 

				#region Rewrite
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

				// A nil root collects the rewritten tree. BecomeRoot below makes the new
				// CallParameter node the parent of everything added to root_1.
				root_0 = (object)adaptor.Nil();
				// 309:41: -> ^( CallParameter ( expression )? $c )
				{
				    object root_1 = (object)adaptor.Nil();
				    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_1);

				    // HasNext is false when the expression branch was skipped, so the node then
				    // gets the comma as its only child.
				    if ( stream_expression.HasNext )
				    {
				        adaptor.AddChild(root_1, stream_expression.NextTree());
				    }
				    // Reset rewinds the stream cursor after it has been read.
				    stream_expression.Reset();

				    adaptor.AddChild(root_1, stream_Comma.NextNode());

				    adaptor.AddChild(root_0, root_1);
				}
				retval.Tree = root_0;
				#endregion

				retval.Stop = input.LT(-1);
		        // RulePostProcessing unwraps the nil root, so the caller receives the
		        // CallParameter node itself.
		        retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				// Stores the start and stop token indexes on the tree, using the last consumed
				// token (LT(-1)) as the stop.
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		    }

			catch (RecognitionException re)
			{
			    // The error is reported rather than rethrown. Recover then skips tokens to
			    // resynchronize, and the returned tree is an error node spanning from the start
			    // token to the last consumed one.
			    ReportError(re);
			    Recover(input, re);
			    retval.Tree =(object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

		
			}
			finally 
			{
			}
			// Callers add retval.Tree to their own streams without checking for errors, so an
			// error node becomes an ordinary argument in the caller's tree.
			return retval;
		}

		// $ANTLR end "callParameter"

		// $ANTLR start "callStmtWithoutComment"
		// grammar.g:312:1: callStmtWithoutComment : (c= Id '(' ')' -> ^( CallStmt $c '(' ')' ) | c= Id '(' expression ( callParameter )* ')' -> ^( CallStmt $c '(' ^( CallParameter expression ) ( callParameter )* ')' ) | c= Id '(' ( callParameter )+ ')' -> ^( CallStmt $c '(' ^( CallParameter ) ( callParameter )+ ')' ) );
		[GrammarRule("callStmtWithoutComment")]
		private
		Antlr.Runtime.AstParserRuleReturnScope<object, IToken> callStmtWithoutComment()
		{
			// Builds ^(CallStmt name '(' CallParameter... ')') using the lookahead and rewrite
			// pattern that callParameter uses.
			Antlr.Runtime.AstParserRuleReturnScope<object, IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, IToken>();
			retval.Start = input.LT(1);
			object root_0 = null;

			IToken c = null;
			IToken char_literal96 = null;
			IToken char_literal97 = null;
			IToken char_literal99 = null;
			IToken char_literal100 = null;
			IToken char_literal102 = null;
			IToken char_literal103 = null;
			// Created lazily and filled with the callParameter subtrees in source order. It stays
			// null when no comma-led argument was parsed.
			List<object> list_parameters = null;
			AstParserRuleReturnScope<object, IToken> expression98 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> callParameter101 = default(AstParserRuleReturnScope<object, IToken>);
			AstParserRuleReturnScope<object, IToken> callParameter104 = default(AstParserRuleReturnScope<object, IToken>);
			RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
			RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
			RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
			RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
			RewriteRuleSubtreeStream stream_callParameter = new RewriteRuleSubtreeStream(adaptor,"rule callParameter");
			try 
			{
				// grammar.g:313:3: (c= Id '(' ')' -> ^( CallStmt $c '(' ')' ) | c= Id '(' expression ( callParameter )* ')' -> ^( CallStmt $c '(' ^( CallParameter expression ) ( callParameter )* ')' ) | c= Id '(' ( callParameter )+ ')' -> ^( CallStmt $c '(' ^( CallParameter ) ( callParameter )+ ')' ) )
				int alt78 = 3;
				try 
				{
				    // The decision needs three tokens: an Id, then BracketLeft, then the token
				    // that chooses the form. "f()" has BracketRight third and gives alt 1,
				    // "f(a,b)" has Id third and gives alt 2, and "f(,x)" has Comma third and gives
				    // alt 3.
				    int LA78_0 = input.LA(1);

				    if ( (LA78_0 == Id) )
				    {
				        int LA78_1 = input.LA(2);

				        if ( (LA78_1 == BracketLeft) )
				        {
				            switch (input.LA(3)) 
				            {
				            case BracketRight:
				            	{
				                alt78 = 1;
				                }
				                break;
				            // These token types, taken as they stand, are the ones accepted as the
				            // start of a first-argument expression.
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
				                alt78 = 2;
				                }
				                break;
				            case Comma:
				            	{
				                alt78 = 3;
				                }
				                break;
				            	default:
				            	    {
				            	        // A third token that fits none of the forms raises
				            	        // NoViableAltException. The catch block below handles it
				            	        // as a RecognitionException.
				            	        NoViableAltException nvae = new NoViableAltException("", 212, 2, input);

				            	        throw nvae;
				            	    }
				            }

				        }
				        else 
				        {
				            // The same failure path is taken when the name is not followed by
				            // BracketLeft.
				            NoViableAltException nvae = new NoViableAltException("", 212, 1, input);

				            throw nvae;
				        }
				    }
				    else 
				    {
				        // The same failure path is taken when the first token is not an Id.
				        NoViableAltException nvae = new NoViableAltException("", 212, 0, input);

				        throw nvae;
				    }
				}
				finally { /* Do nothing basically */ }
				switch (alt78) 
				{
				    // Empty argument list: the result is ^(CallStmt f ( )), with no CallParameter
				    // child.
				    case 1:
				        {
				        // grammar.g:314:5: c= Id '(' ')'
				        // Tokens\TokenRefExpression
				        c=(IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment10901); 
				        stream_Id.Add(c);

				        // Tokens\TokenRefExpression
				        char_literal96=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment10903); 
				        stream_BracketLeft.Add(char_literal96);

				        // Tokens\TokenRefExpression
				        char_literal97=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment10905); 
				        stream_BracketRight.Add(char_literal97);



				        // AST REWRITE
				        // elements:          c, Id, BracketLeft, BracketRight
				        // token labels:      
				        // rule labels:       retval
				        // token list labels: 
				        // rule list labels:  
				        // wildcard labels: 

				        #region Rewrite
						retval.Tree = root_0;
						RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
						
						root_0 = (object)adaptor.Nil();
						// 314:19: -> ^( CallStmt $c '(' ')' )
						{
						    // grammar.g:314:23: ^( CallStmt $c '(' ')' )
						    {
						    object root_1 = (object)adaptor.Nil();
						    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

						    // NextNode creates a fresh tree node from each stored token in the
						    // order the tokens were added.
						    adaptor.AddChild(root_1, stream_Id.NextNode());
						    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
						    adaptor.AddChild(root_1, stream_BracketRight.NextNode());

						    adaptor.AddChild(root_0, root_1);
						    }
						}
						retval.Tree = root_0;
						#endregion

				        }
				        break;
				    // The first argument has no comma before it, so it is parsed directly as an
				    // expression and wrapped in CallParameter by the rewrite. Every later argument
				    // comes from callParameter.
				    case 2:
				        {
				        // grammar.g:315:5: c= Id '(' expression ( callParameter )* ')'
				        // Tokens\TokenRefExpression
				        c=(IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment10924); 
				        stream_Id.Add(c);

				        // Tokens\TokenRefExpression
				        char_literal99=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment10926); 
				        stream_BracketLeft.Add(char_literal99);

				        // 315:21: expression
				        PushFollow(Follow._expression_in_callStmtWithoutComment10930);
				        expression98 = expression();
				        PopFollow();

				        stream_expression.Add(expression98.Tree);

				        // grammar.g:315:32: ( callParameter )*
				        while (true) 
				        {
				            int alt76 = 2;
				            try 
				            {
				                int LA76_0 = input.LA(1);

				                if ( (LA76_0 == Comma) )
				                {
				                    alt76 = 1;
				                }


				            }
				            finally { /* Do nothing basically */ }
				            // The loop runs while the next token is a Comma. Any other token ends
				            // it, and the Match below then fails unless that token is
				            // BracketRight.
				            if (alt76 != 1)
				                break;

				            // 315:32: callParameter
				            PushFollow(Follow._callParameter_in_callStmtWithoutComment10934);
				            callParameter101 = callParameter();
				            PopFollow();

				            stream_callParameter.Add(callParameter101.Tree);

				            if (list_parameters == null) list_parameters = new List<object>();
				            // Trees go into list_parameters, and the rewrite reads them through
				            // stream_parameters.
				            list_parameters.Add(callParameter101.Tree);
				        }

				        // Tokens\TokenRefExpression
				        char_literal100=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment10937); 
				        stream_BracketRight.Add(char_literal100);



				        // AST REWRITE
				        // elements:          callParameter, c, BracketLeft, expression, Id, BracketRight
				        // token labels:      
				        // rule labels:       retval
				        // token list labels: 
				        // rule list labels:  
				        // wildcard labels: 

				        #region Rewrite
						retval.Tree = root_0;
						// stream_first is built straight from the first expression's tree so the
						// rewrite can wrap it in its own CallParameter node.
						RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", expression98!=null ? expression98.Tree : null);
						RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
						RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters", list_parameters);
						
						root_0 = (object)adaptor.Nil();
						// 315:52: -> ^( CallStmt $c '(' ^( CallParameter expression ) ( callParameter )* ')' )
						{
						    // grammar.g:315:55: ^( CallStmt $c '(' ^( CallParameter expression ) ( callParameter )* ')' )
						    {
						    object root_1 = (object)adaptor.Nil();
						    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

						    adaptor.AddChild(root_1, stream_Id.NextNode());
						    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
						    // grammar.g:315:78: ^( CallParameter expression )
						    {
						    object root_2 = (object)adaptor.Nil();
						    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);

						    adaptor.AddChild(root_2, stream_first.NextTree());

						    adaptor.AddChild(root_1, root_2);
						    }
						    // grammar.g:315:104: ( callParameter )*
						    while ( stream_parameters.HasNext )
						    {
						        adaptor.AddChild(root_1, stream_parameters.NextTree());

						    }
						    stream_parameters.Reset();
						    adaptor.AddChild(root_1, stream_BracketRight.NextNode());

						    adaptor.AddChild(root_0, root_1);
						    }
						}
						retval.Tree = root_0;

						#endregion

				        }
				        break;
				    // The list starts with a comma, so the first argument slot is empty.
				    case 3:
				        {
				        // grammar.g:316:7: c= Id '(' ( callParameter )+ ')'
				        // Tokens\TokenRefExpression
				        c=(IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment10968); 
				        stream_Id.Add(c);

				        // Tokens\TokenRefExpression
				        char_literal102=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment10970); 
				        stream_BracketLeft.Add(char_literal102);

				        // grammar.g:316:37: ( callParameter )+
				        int cnt77 = 0;
				        while (true) 
				        {
				            int alt77 = 2;
				            try 
				            {
				                int LA77_0 = input.LA(1);

				                if ( (LA77_0 == Comma) )
				                {
				                    alt77 = 1;
				                }


				            }
				            finally { /* Do nothing basically */ }
				            if (alt77 == 1)
				            {
				                // 316:37: callParameter
				                PushFollow(Follow._callParameter_in_callStmtWithoutComment10974);
				                callParameter104 = callParameter();
				                PopFollow();

				                stream_callParameter.Add(callParameter104.Tree);

				                if (list_parameters == null) list_parameters = new List<object>();
				                list_parameters.Add(callParameter104.Tree);
				            }
				            else
				            {
				                // The loop may stop only after at least one parameter has been
				                // parsed.
				                if (cnt77 >= 1)
				                    break;

				                EarlyExitException eee = new EarlyExitException(211, input);
				                throw eee;
				            }
				            cnt77++;
				        }

				        // Tokens\TokenRefExpression
				        char_literal103=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment10977); 
				        stream_BracketRight.Add(char_literal103);



				        // AST REWRITE
				        // elements:          BracketLeft, c, Id, callParameter, BracketRight
				        // token labels:      
				        // rule labels:       retval
				        // token list labels: 
				        // rule list labels:  
				        // wildcard labels: 

				        #region Rewrite
						retval.Tree = root_0;
						RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
						RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream(adaptor, "token parameters", list_parameters);
						
						root_0 = (object)adaptor.Nil();
						// 316:53: -> ^( CallStmt $c '(' ^( CallParameter ) ( callParameter )+ ')' )
						{
						    // grammar.g:316:56: ^( CallStmt $c '(' ^( CallParameter ) ( callParameter )+ ')' )
						    {
						    object root_1 = (object)adaptor.Nil();
						    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

						    adaptor.AddChild(root_1, stream_Id.NextNode());
						    adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
						    // grammar.g:316:79: ^( CallParameter )
						    {
						    object root_2 = (object)adaptor.Nil();
						    // An empty CallParameter node stands for the empty first slot, keeping
						    // one CallParameter per argument position. For f(,x) the result is
						    // ^(CallStmt f ( ^(CallParameter) ^(CallParameter x ,) )).
						    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);

						    adaptor.AddChild(root_1, root_2);
						    }
						    // grammar.g:316:111: ( callParameter )+
						    if ( !(stream_parameters.HasNext) ) {
						        throw new RewriteEarlyExitException();
						    }
						    while ( stream_parameters.HasNext )
						    {
						        adaptor.AddChild(root_1, stream_parameters.NextTree());

						    }
						    stream_parameters.Reset();
						    adaptor.AddChild(root_1, stream_BracketRight.NextNode());

						    adaptor.AddChild(root_0, root_1);
						    }
						}
						retval.Tree = root_0;

						#endregion

				        }
				        break;

				}
				// The stop token is read after the closing bracket has been matched, so the
				// boundaries include it.
				retval.Stop = input.LT(-1);

				// RulePostProcessing unwraps the nil root, so the caller receives the CallStmt
				// node itself.
				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		    }

			catch (RecognitionException re)
			{
			    // Any RecognitionException from the lookahead, a Match or a nested rule ends up
			    // here. The rule then returns an error node instead of a CallStmt.
			    ReportError(re);
			    Recover(input, re);
			    retval.Tree =(object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

		
			}
			finally 
			{
			}
			return retval;
		}

		// $ANTLR end "callStmtWithoutComment"

		#endregion Private methods
	}
}
