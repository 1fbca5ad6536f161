/*
 * Parses a call statement (a name, an opening bracket, an optional comma-separated argument list
 * and a closing bracket) into a tree rooted at an imaginary CallStmt node. callStmtWithoutComment
 * accepts a plain Id as the callee, while callStmtTrigger accepts one of a fixed set of keyword
 * tokens, matched by callIdTrigger. Each rule looks ahead up to three tokens to pick one of three
 * alternatives: empty brackets, a leading expression argument, or a leading comma. The matched
 * tokens and subtrees are buffered in rewrite streams and then assembled into the output tree.
 * Parse errors are caught inside each rule, reported, recovered from, and replaced by an error
 * node, so callers always receive a return scope.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;

using Antlr.Runtime.Tree;
using ANTLR = Antlr.Runtime;
using ITree     = Antlr.Runtime.Tree.ITree;


namespace  BelneVel.Krl2.SyntaxTree 
{
public partial class KrlTreeParser : Parser
{
	/// <summary>
	/// Builds CallStmt(Id, BracketLeft, [CallParameter, parameters...], BracketRight) for a call
	/// whose callee is a plain identifier. Unlike callStmtTrigger, this rule keeps the bracket
	/// tokens as children of the tree.
	/// </summary>
	[GrammarRule( "callStmtWithoutComment" )]
	private AstParserRuleReturnScope<object, IToken> callStmtWithoutComment()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		// Starts as null and is replaced in each alternative by a nil list root that holds the
		// finished CallStmt subtree.
		object root_0 = null;


		IToken Id1 = null;
		IToken BracketLeft2 = null;
		IToken BracketRight3 = null;
		IToken Id4 = null;
		IToken BracketLeft5 = null;
		IToken BracketRight9 = null;
		IToken Id10 = null;
		IToken BracketLeft11 = null;
		IToken BracketRight15 = null;
		// Stays null until the first trailing parameter is parsed. A parameters stream built from
		// null has no elements, so the rewrite loops add nothing for a call with only one
		// argument.
		List<object> list_parameters = null;
		AstParserRuleReturnScope<object, IToken> first_1 = null;
		AstParserRuleReturnScope<object, IToken> callParameter6 = null;
		AstParserRuleReturnScope<object, IToken> callParameter12 = null;

		// These streams buffer what the alternative matched, so the rewrite step can take the
		// nodes back out in a different order and shape.
		RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream( adaptor, "token BracketLeft" );
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream( adaptor, "token Id" );
		RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream( adaptor, "token BracketRight" );
		RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream( adaptor, "rule expression" );
		RewriteRuleSubtreeStream stream_callParameter = new RewriteRuleSubtreeStream( adaptor, "rule callParameter" );
		try 
		{
		// Prediction needs three tokens: LA(1) must be Id and LA(2) must be BracketLeft; LA(3)
		// then chooses the alternative. Any other first or second token raises
		// NoViableAltException before anything is consumed.
		int alt16 = 3;
		int LA16_0 = input.LA(1);

		if ( (LA16_0 == Id) )
		{
			int LA16_1 = input.LA(2);

			if ( (LA16_1 == BracketLeft) )
			{
				// Worked cases: "f()" gives Id, BracketLeft, BracketRight, which selects
				// alternative 1. "f(x,y)" has Id as its third token, which selects alternative 2.
				// "f(,y)" has Comma as its third token, which selects alternative 3. The numeric
				// cases are further token types that select the expression branch along with
				// BracketLeft and Id.
				switch ( input.LA(3) )
				{
				case BracketRight:
					alt16 = 1;
					break;
				case 35:
				case 47:
				case BracketLeft:
				case Id:
				case 189:
				case 190:
				case 191:
				case 192:
				case 193:
				case 194:
				case 201:
				case 211:
				case 212:
				case 225:
					alt16 = 2;
					break;
				case Comma:
					alt16 = 3;
					break;
				default:
					throw new NoViableAltException("", 200, 2, input);
				}
			}
			else
			{
				throw new NoViableAltException("", 200, 1, input);
			}
		}
		else
		{
			throw new NoViableAltException("", 200, 0, input);
		}

		switch ( alt16 ) 
		{
		case 1 :
			{
			// Alternative 1, an empty argument list: it matches exactly Id, BracketLeft and
			// BracketRight, in that order.
			Id1=(IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment11165); 
			stream_Id.Add(Id1);

			BracketLeft2=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment11167); 
			stream_BracketLeft.Add(BracketLeft2);

			BracketRight3=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment11169); 
			stream_BracketRight.Add(BracketRight3);

			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", retval!=null ? retval.Tree : null );

			// The output is CallStmt with three token children (Id, BracketLeft, BracketRight) and
			// no CallParameter node.
			root_0 = (object)adaptor.Nil();
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

				adaptor.AddChild(root_1, stream_Id.NextNode());
				adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
				adaptor.AddChild(root_1, stream_BracketRight.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;

			}
			break;
		case 2 :
			{
			// Alternative 2: the first argument is parsed with expression(), and every later
			// argument is parsed with callParameter().
			Id4=(IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment11188); 
			stream_Id.Add(Id4);

			BracketLeft5=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment11190); 
			stream_BracketLeft.Add(BracketLeft5);

			PushFollow(Follow._expression_in_callStmtWithoutComment11194);
			first_1 = expression();
			PopFollow();

			stream_expression.Add(first_1.Tree);
			// Zero or more repetitions: the loop keeps calling callParameter while the next token
			// is Comma, and stops at the first other token. That token must then be BracketRight.
			while (true)
			{
				int alt7 = 2;
				int LA7_0 = input.LA(1);

				if ( (LA7_0 == Comma) )
				{
					alt7 = 1;
				}

				if ( alt7 != 1 )
					break;

				PushFollow(Follow._callParameter_in_callStmtWithoutComment11198);
				callParameter6 = callParameter();
				PopFollow();

				stream_callParameter.Add(callParameter6.Tree);
				if (list_parameters == null) list_parameters = new List<object>();
				list_parameters.Add(callParameter6.Tree);
			}

			BracketRight9=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment11201); 
			stream_BracketRight.Add(BracketRight9);

			retval.Tree = root_0;
			// Wraps the first expression's tree so that the rewrite can place it under its own
			// CallParameter node.
			RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream( adaptor, "rule first", first_1!=null ? first_1.Tree : null );
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", retval!=null ? retval.Tree : null );
			RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream( adaptor, "token parameters", list_parameters );

			root_0 = (object)adaptor.Nil();
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

				adaptor.AddChild(root_1, stream_Id.NextNode());
				adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
				{
				// Only the first argument is wrapped here in a new CallParameter node. The trees
				// from callParameter are added directly to CallStmt, in their source order.
				object root_2 = (object)adaptor.Nil();
				root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);

				adaptor.AddChild(root_2, stream_first.NextTree());

				adaptor.AddChild(root_1, root_2);
				}
				while ( stream_parameters.HasNext )
				{
					adaptor.AddChild(root_1, stream_parameters.NextTree());

				}
				// Rewinds the stream after it has been drained, so that the buffered trees could
				// be read again.
				stream_parameters.Reset();
				adaptor.AddChild(root_1, stream_BracketRight.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;

			}
			break;
		case 3 :
			{
			// Alternative 3: the argument list starts with a comma, so no leading expression is
			// parsed and only callParameter repetitions follow.
			Id10=(IToken)Match(input,Id,Follow._Id_in_callStmtWithoutComment11232); 
			stream_Id.Add(Id10);

			BracketLeft11=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtWithoutComment11234); 
			stream_BracketLeft.Add(BracketLeft11);

			// One or more repetitions: cnt8 counts the parameters parsed so far. Leaving the loop
			// is allowed only after at least one parameter.
			int cnt8 = 0;
			while (true)
			{
				int alt8 = 2;
				int LA8_0 = input.LA(1);

				if ( (LA8_0 == Comma) )
				{
					alt8 = 1;
				}

				if ( alt8 == 1 )
				{
					PushFollow(Follow._callParameter_in_callStmtWithoutComment11238);
					callParameter12 = callParameter();
					PopFollow();

					stream_callParameter.Add(callParameter12.Tree);
					if (list_parameters == null) list_parameters = new List<object>();
					list_parameters.Add(callParameter12.Tree);
				}
				else
				{
					// If the first lookahead is not Comma, the rule throws EarlyExitException,
					// which the catch block below turns into an error node.
					if ( cnt8 >= 1 )
						break;

					EarlyExitException eee = new EarlyExitException( 199, input );
					throw eee;
				}
				cnt8++;
			}

			BracketRight15=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtWithoutComment11241); 
			stream_BracketRight.Add(BracketRight15);

			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", retval!=null ? retval.Tree : null );
			RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream( adaptor, "token parameters", list_parameters );

			root_0 = (object)adaptor.Nil();
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

				adaptor.AddChild(root_1, stream_Id.NextNode());
				adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
				{
				// This CallParameter node gets no child, unlike in alternative 2. It is added as
				// an empty node ahead of the trailing parameters.
				object root_2 = (object)adaptor.Nil();
				root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);

				adaptor.AddChild(root_1, root_2);
				}
				// The rewrite requires at least one buffered parameter. An empty stream at this
				// point throws RewriteEarlyExitException instead of building a CallStmt without
				// trailing arguments.
				if ( !(stream_parameters.HasNext) )
				{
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

			}
			break;

		}
		// LT(-1) is the last token consumed, so the span Start..Stop covers the whole call
		// including the closing bracket.
		retval.Stop = input.LT(-1);

		// root_0 is a nil list root with a single CallStmt child, and RulePostProcessing unwraps
		// it so that CallStmt becomes the returned tree.
		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) {
			// Errors do not propagate: the error is reported, tokens are skipped by Recover, and
			// an error node covering Start up to the last consumed token becomes the rule's
			// result.
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		 
		return retval;
	}

	/// <summary>
	/// Same three-way structure as callStmtWithoutComment, but the callee is a trigger keyword
	/// parsed by callIdTrigger. The resulting CallStmt contains no bracket tokens: empty calls
	/// produce CallStmt(keyword), and calls with arguments produce CallStmt(keyword, CallParameter,
	/// parameters...).
	/// </summary>
	[GrammarRule( "callStmtTrigger" )]
	private AstParserRuleReturnScope<object, IToken> callStmtTrigger()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;


		IToken BracketLeft17 = null;
		IToken BracketRight18 = null;
		IToken BracketLeft19 = null;
		IToken BracketRight23 = null;
		IToken BracketLeft24 = null;
		IToken BracketRight26 = null;
		List<object> list_parameters = null;
		AstParserRuleReturnScope<object, IToken> first_1 = null;
		AstParserRuleReturnScope<object, IToken> callIdTrigger16 = null;
		AstParserRuleReturnScope<object, IToken> callIdTrigger20 = null;
		AstParserRuleReturnScope<object, IToken> callParameter22 = null;
		AstParserRuleReturnScope<object, IToken> callIdTrigger25 = null;
		AstParserRuleReturnScope<object, IToken> callParameter27 = null;

		RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream( adaptor, "token BracketLeft" );
		RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream( adaptor, "token BracketRight" );
		RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream( adaptor, "rule expression" );
		RewriteRuleSubtreeStream stream_callIdTrigger = new RewriteRuleSubtreeStream( adaptor, "rule callIdTrigger" );
		RewriteRuleSubtreeStream stream_callParameter = new RewriteRuleSubtreeStream( adaptor, "rule callParameter" );
		try 
		{
		int alt17 = 3;
		int LA17_0 = input.LA(1);

		// This token set must match the set accepted in callIdTrigger. The ranges include every
		// token type whose numeric value lies between Cast_From and Cclose and between Cread and
		// Cwrite, so reordering token types changes which keywords qualify.
		if ( (LA17_0 >= Cast_From && LA17_0 <= Cclose) || LA17_0 == Copen || (LA17_0 >= Cread && LA17_0 <= Cwrite) || LA17_0 == Pulse || LA17_0 == Sread || LA17_0 == Swrite )
		{
			int LA17_1 = input.LA(2);

			if ( (LA17_1 == BracketLeft) )
			{
				switch ( input.LA(3) )
				{
				case BracketRight:
					alt17 = 1;
					break;
				case 35:
				case 47:
				case BracketLeft:
				case Id:
				case 189:
				case 190:
				case 191:
				case 192:
				case 193:
				case 194:
				case 201:
				case 211:
				case 212:
				case 225:
					alt17 = 2;
					break;
				case Comma:
					alt17 = 3;
					break;
				default:
					throw new NoViableAltException("", 203, 2, input);
				}
			}
			else
			{
				throw new NoViableAltException("", 203, 1, input);
			}
		}
		else
		{
			throw new NoViableAltException("", 203, 0, input);
		}

		switch ( alt17 ) 
		{
		case 1 :
			{
			// Alternative 1, "kw()": both brackets are matched, but only the callIdTrigger subtree
			// is placed under CallStmt.
			PushFollow(Follow._callIdTrigger_in_callStmtTrigger11282);
			callIdTrigger16 = callIdTrigger();
			PopFollow();

			stream_callIdTrigger.Add(callIdTrigger16.Tree);
			BracketLeft17=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger11284); 
			stream_BracketLeft.Add(BracketLeft17);

			BracketRight18=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger11286); 
			stream_BracketRight.Add(BracketRight18);

			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", retval!=null ? retval.Tree : null );

			root_0 = (object)adaptor.Nil();
			{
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
			{
			// Alternative 2: the keyword is followed by a first expression argument and then zero
			// or more comma-introduced callParameter repetitions.
			PushFollow(Follow._callIdTrigger_in_callStmtTrigger11301);
			callIdTrigger20 = callIdTrigger();
			PopFollow();

			stream_callIdTrigger.Add(callIdTrigger20.Tree);
			BracketLeft19=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger11303); 
			stream_BracketLeft.Add(BracketLeft19);

			PushFollow(Follow._expression_in_callStmtTrigger11307);
			first_1 = expression();
			PopFollow();

			stream_expression.Add(first_1.Tree);
			while (true)
			{
				int alt9 = 2;
				int LA9_0 = input.LA(1);

				if ( (LA9_0 == Comma) )
				{
					alt9 = 1;
				}

				if ( alt9 != 1 )
					break;

				PushFollow(Follow._callParameter_in_callStmtTrigger11311);
				callParameter22 = callParameter();
				PopFollow();

				stream_callParameter.Add(callParameter22.Tree);
				if (list_parameters == null) list_parameters = new List<object>();
				list_parameters.Add(callParameter22.Tree);
			}

			BracketRight23=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger11314); 
			stream_BracketRight.Add(BracketRight23);

			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream( adaptor, "rule first", first_1!=null ? first_1.Tree : null );
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", retval!=null ? retval.Tree : null );
			RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream( adaptor, "token parameters", list_parameters );

			root_0 = (object)adaptor.Nil();
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

				// The callee subtree comes first, then the CallParameter wrapper holding the first
				// expression, then each trailing parameter tree in order.
				adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());
				{
				object root_2 = (object)adaptor.Nil();
				root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);

				adaptor.AddChild(root_2, stream_first.NextTree());

				adaptor.AddChild(root_1, root_2);
				}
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
		case 3 :
			{
			// Alternative 3: the keyword is followed by a leading comma, and at least one
			// callParameter is required; EarlyExitException 202 is raised otherwise.
			PushFollow(Follow._callIdTrigger_in_callStmtTrigger11340);
			callIdTrigger25 = callIdTrigger();
			PopFollow();

			stream_callIdTrigger.Add(callIdTrigger25.Tree);
			BracketLeft24=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_callStmtTrigger11342); 
			stream_BracketLeft.Add(BracketLeft24);

			int cnt10 = 0;
			while (true)
			{
				int alt10 = 2;
				int LA10_0 = input.LA(1);

				if ( (LA10_0 == Comma) )
				{
					alt10 = 1;
				}

				if ( alt10 == 1 )
				{
					PushFollow(Follow._callParameter_in_callStmtTrigger11346);
					callParameter27 = callParameter();
					PopFollow();

					stream_callParameter.Add(callParameter27.Tree);
					if (list_parameters == null) list_parameters = new List<object>();
					list_parameters.Add(callParameter27.Tree);
				}
				else
				{
					if ( cnt10 >= 1 )
						break;

					EarlyExitException eee = new EarlyExitException( 202, input );
					throw eee;
				}
				cnt10++;
			}

			BracketRight26=(IToken)Match(input,BracketRight,Follow._BracketRight_in_callStmtTrigger11349); 
			stream_BracketRight.Add(BracketRight26);

			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream( adaptor, "rule retval", retval!=null ? retval.Tree : null );
			RewriteRuleSubtreeStream stream_parameters = new RewriteRuleSubtreeStream( adaptor, "token parameters", list_parameters );

			root_0 = (object)adaptor.Nil();
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallStmt, "CallStmt"), root_1);

				adaptor.AddChild(root_1, stream_callIdTrigger.NextTree());
				{
				object root_2 = (object)adaptor.Nil();
				root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CallParameter, "CallParameter"), root_2);

				// The empty CallParameter node is attached before the trailing parameters, in the
				// same way as in callStmtWithoutComment's third alternative.
				adaptor.AddChild(root_1, root_2);
				}
				// The rewrite again demands at least one buffered parameter, and
				// RewriteEarlyExitException aborts the tree if there is none.
				if ( !(stream_parameters.HasNext) )
				{
					throw new RewriteEarlyExitException();
				}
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

		}
		retval.Stop = input.LT(-1);

		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) {
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		 
		return retval;
	}

	/// <summary>
	/// Matches exactly one token from the trigger-keyword set and returns it as a single-node tree.
	/// It is called by each alternative of callStmtTrigger.
	/// </summary>
	[GrammarRule( "callIdTrigger" )]
	private AstParserRuleReturnScope<object, IToken> callIdTrigger()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;


		IToken set28 = null;

		try 
		{
			root_0 = (object)adaptor.Nil();

			set28 = (IToken)input.LT(1);
			// This is the same membership test as the LA(1) check in callStmtTrigger. Any other
			// token type leads to MismatchedSetException.
			if ( (input.LA(1) >= Cast_From && input.LA(1) <= Cclose) || input.LA(1) == Copen || (input.LA(1) >= Cread && input.LA(1) <= Cwrite) || input.LA(1) == Pulse || input.LA(1) == Sread || input.LA(1) == Swrite ) 
			{
				input.Consume();
				adaptor.AddChild(root_0, (object)adaptor.Create(set28));
				// Clears recovery mode after a successful match, so errors that follow are
				// reported again instead of being suppressed.
				state.errorRecovery = false;
			}
			else 
			{
				// The exception is caught just below, so a mismatch yields an error node covering
				// the current token position rather than a thrown exception.
				MismatchedSetException mse = new MismatchedSetException(null,input);
				throw mse;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) {
			ReportError(e);
			Recover(input,e);
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		 
		return retval;
	}
} // class KrlTreeParser
} // namespace BelneVel.Krl2.SyntaxTree
#pragma warning restore 162
#pragma warning restore 168, 219
