/*
 * Parses KRL IF/THEN/ELSE/ENDIF blocks and FOR/TO/ENDFOR loops in an ANTLR 3 recursive-descent
 * parser, turning each one into an AST subtree. Each rule matches its tokens and sub-rules in
 * order and collects them into rewrite streams. It then rebuilds them into the tree shape given in
 * the rule's rewrite comment. Both rules call the expression, expressionArithmetic,
 * assignStmtWithoutComment and programStmt rules of the same partial class, and share the parser's
 * input, adaptor and follow-set stack. On a RecognitionException a rule reports it, recovers and
 * returns an error node instead of throwing.
 */
#pragma warning disable 168, 219
#pragma warning disable 162



using System;
using System.Collections.Generic;




using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;
using RewriteRuleITokenStream = Antlr.Runtime.Tree.RewriteRuleTokenStream;

using System.Diagnostics;
using System.CodeDom.Compiler;


namespace BelneVel.Krl.Parsing
{
public partial class KrlParser : Parser
{
    // $ANTLR start "ifStmt"
	[GrammarRule("ifStmt")]
	private AstParserRuleReturnScope<object, IToken> ifStmt()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// The first lookahead token marks where the rule began. Both SetTokenBoundaries and
		// ErrorNode use it at the end.
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken If97 = null;
		IToken Then99 = null;
		IToken firstNewline101 = null;
		IToken Else106 = null;
		IToken secondNewline107 = null;
		IToken EndIf110 = null;
		IToken lastNewline111 = null;
		// These lists stay null when a branch has no statements. A subtree stream built from null
		// then has nothing to yield, so HasNext is false during the rewrite.
		List<object> list_thenstmts = null;
		List<object> list_elsestmts = null;
		AstParserRuleReturnScope<object, IToken> expression98 =null;
		AstParserRuleReturnScope<object, IToken> programStmt104 =null;
		AstParserRuleReturnScope<object, IToken> programStmt108 =null;

		RewriteRuleITokenStream stream_EndIf = new RewriteRuleITokenStream(adaptor,"token EndIf");
		RewriteRuleITokenStream stream_Else = new RewriteRuleITokenStream(adaptor,"token Else");
		RewriteRuleITokenStream stream_Then = new RewriteRuleITokenStream(adaptor,"token Then");
		RewriteRuleITokenStream stream_Newline = new RewriteRuleITokenStream(adaptor,"token Newline");
		RewriteRuleITokenStream stream_If = new RewriteRuleITokenStream(adaptor,"token If");
		RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
		RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");

		try
		{
			{
			// When the next token is not If and cannot be recovered from, Match raises a
			// RecognitionException, which the catch at the end handles.
			If97=(IToken)Match(input,If,Follow._If_in_ifStmt6270);
			stream_If.Add(If97);

			// The pushed follow set tells error recovery which tokens may come after the
			// expression. PopFollow must pair with it, or later recovery uses a stale set.
			PushFollow(Follow._expression_in_ifStmt6272);
			expression98 = expression();
			PopFollow();
			stream_expression.Add(expression98.Tree);
			Then99=(IToken)Match(input,Then,Follow._Then_in_ifStmt6274);
			stream_Then.Add(Then99);

			// The newline after THEN is matched here on its own, so it can be kept under the Then
			// node as $firstNewline and not mixed with the statements.
			firstNewline101=(IToken)Match(input,Newline,Follow._Newline_in_ifStmt6279);
			stream_Newline.Add(firstNewline101);

			// (programStmt )*
			while (true)
			{
				int alt20=2;
				int LA20_0 = input.LA(1);

				// One token of lookahead decides whether another programStmt starts. Newline is in
				// the set, so blank lines inside the block are parsed as statements. The loop ends
				// at the first token outside the set.
				if (((LA20_0>=7 && LA20_0<=8)||LA20_0==20||LA20_0==37||LA20_0==44||(LA20_0>=Cast_From && LA20_0<=Channel)||(LA20_0>=Char && LA20_0<=Circ)||LA20_0==65||LA20_0==70||(LA20_0>=Const_Vel && LA20_0<=Continue)||(LA20_0>=Copen && LA20_0<=Cwrite)||LA20_0==83||LA20_0==96||LA20_0==116||LA20_0==122||(LA20_0>=Ext && LA20_0<=ExtP)||(LA20_0>=Extfct && LA20_0<=ExtfctP)||LA20_0==For||(LA20_0>=Global && LA20_0<=Goto)||LA20_0==161||LA20_0==Id||(LA20_0>=If && LA20_0<=Int)||(LA20_0>=InternalStrucs && LA20_0<=Interrupt)||(LA20_0>=Lin && LA20_0<=LinRel)||LA20_0==191||LA20_0==197||LA20_0==Newline||LA20_0==207||(LA20_0>=Ptp && LA20_0<=Ptp_Spline)||LA20_0==224||LA20_0==228||(LA20_0>=Repeat && LA20_0<=Return)||(LA20_0>=SCirc && LA20_0<=SPtpRel)||LA20_0==243||LA20_0==247||LA20_0==251||LA20_0==Stop||LA20_0==255||(LA20_0>=Switch && LA20_0<=Swrite)||LA20_0==262||LA20_0==277||LA20_0==While))
				{
					alt20 = 1;
				}

				if (alt20 != 1)
					break;

				PushFollow(Follow._programStmt_in_ifStmt6283);
				programStmt104 = programStmt();
				PopFollow();
				stream_programStmt.Add(programStmt104.Tree);
				// The list is created lazily, on the first THEN statement only.
				if (list_thenstmts==null) list_thenstmts = new List<object>();
				list_thenstmts.Add(programStmt104.Tree);
			}

			// ( Else Newline (programStmt )* )?
			int alt22=2;
			int LA22_0 = input.LA(1);

			// Only the ELSE token selects the optional branch. Any other token leaves alt22 at 2,
			// so the switch does nothing and parsing goes straight to ENDIF.
			if ((LA22_0==Else))
			{
				alt22 = 1;
			}
			switch (alt22)
			{
			case 1:
				{
				Else106=(IToken)Match(input,Else,Follow._Else_in_ifStmt6287);
				stream_Else.Add(Else106);

				secondNewline107=(IToken)Match(input,Newline,Follow._Newline_in_ifStmt6291);
				stream_Newline.Add(secondNewline107);

				// (programStmt )*
				while (true)
				{
					int alt21=2;
					int LA21_0 = input.LA(1);

					if (((LA21_0>=7 && LA21_0<=8)||LA21_0==20||LA21_0==37||LA21_0==44||(LA21_0>=Cast_From && LA21_0<=Channel)||(LA21_0>=Char && LA21_0<=Circ)||LA21_0==65||LA21_0==70||(LA21_0>=Const_Vel && LA21_0<=Continue)||(LA21_0>=Copen && LA21_0<=Cwrite)||LA21_0==83||LA21_0==96||LA21_0==116||LA21_0==122||(LA21_0>=Ext && LA21_0<=ExtP)||(LA21_0>=Extfct && LA21_0<=ExtfctP)||LA21_0==For||(LA21_0>=Global && LA21_0<=Goto)||LA21_0==161||LA21_0==Id||(LA21_0>=If && LA21_0<=Int)||(LA21_0>=InternalStrucs && LA21_0<=Interrupt)||(LA21_0>=Lin && LA21_0<=LinRel)||LA21_0==191||LA21_0==197||LA21_0==Newline||LA21_0==207||(LA21_0>=Ptp && LA21_0<=Ptp_Spline)||LA21_0==224||LA21_0==228||(LA21_0>=Repeat && LA21_0<=Return)||(LA21_0>=SCirc && LA21_0<=SPtpRel)||LA21_0==243||LA21_0==247||LA21_0==251||LA21_0==Stop||LA21_0==255||(LA21_0>=Switch && LA21_0<=Swrite)||LA21_0==262||LA21_0==277||LA21_0==While))
					{
						alt21 = 1;
					}

					if (alt21 != 1)
						break;

					PushFollow(Follow._programStmt_in_ifStmt6298);
					programStmt108 = programStmt();
					PopFollow();
					stream_programStmt.Add(programStmt108.Tree);
					if (list_elsestmts==null) list_elsestmts = new List<object>();
					list_elsestmts.Add(programStmt108.Tree);
				}

				}
				break;

			}

			// ENDIF and its newline are required whether or not an ELSE branch was parsed.
			EndIf110=(IToken)Match(input,EndIf,Follow._EndIf_in_ifStmt6303);
			stream_EndIf.Add(EndIf110);

			lastNewline111=(IToken)Match(input,Newline,Follow._Newline_in_ifStmt6307);
			stream_Newline.Add(lastNewline111);


			}


			// AST REWRITE
			retval.Tree = root_0;
			// Each labeled stream wraps a single matched token. secondNewline107 is still null
			// here when no ELSE was seen.
			RewriteRuleITokenStream stream_secondNewline = new RewriteRuleITokenStream(adaptor, "token secondNewline", secondNewline107);
			RewriteRuleITokenStream stream_lastNewline = new RewriteRuleITokenStream(adaptor, "token lastNewline", lastNewline111);
			RewriteRuleITokenStream stream_firstNewline = new RewriteRuleITokenStream(adaptor, "token firstNewline", firstNewline101);
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
			RewriteRuleSubtreeStream stream_elseStmts = new RewriteRuleSubtreeStream(adaptor,"token elseStmts", list_elsestmts);
			RewriteRuleSubtreeStream stream_thenstmts = new RewriteRuleSubtreeStream(adaptor,"token thenstmts", list_thenstmts);
			// A nil root gathers the result; RulePostProcessing later collapses it to the single
			// If tree.
			root_0 = (object)adaptor.Nil();

			// -> ^( If expression ^( Then $firstNewline ( $thenstmts )* ) ( ^( Else $secondNewline ( $elseStmts )* ) )? ^( EndIf $lastNewline ) )
			{
				{
				object root_1 = (object)adaptor.Nil();
				// BecomeRoot makes the If token's node the parent of everything added to root_1.
				root_1 = (object)adaptor.BecomeRoot(stream_If.NextNode(), root_1);

				adaptor.AddChild(root_1, stream_expression.NextTree());
				// ^( Then $firstNewline ( $thenstmts )* )
				{
				object root_2 = (object)adaptor.Nil();
				root_2 = (object)adaptor.BecomeRoot(stream_Then.NextNode(), root_2);

				adaptor.AddChild(root_2, stream_firstNewline.NextNode());
				// THEN statements are added in source order. For example, "IF x THEN", "a", "b",
				// "ENDIF" yields ^(If x ^(Then NL a b) ^(EndIf NL)).
				while ( stream_thenstmts.HasNext )
				{
					adaptor.AddChild(root_2, stream_thenstmts.NextTree());

				}
				// Reset rewinds the stream's cursor so that the stream could be read again later
				// in the rewrite.
				stream_thenstmts.Reset();

				adaptor.AddChild(root_1, root_2);
				}

				// ( ^( Else $secondNewline ( $elseStmts )* ) )?
				if ( stream_elseStmts.HasNext || stream_Else.HasNext || stream_secondNewline.HasNext )
				{
					{
					object root_2 = (object)adaptor.Nil();
					root_2 = (object)adaptor.BecomeRoot(stream_Else.NextNode(), root_2);

					adaptor.AddChild(root_2, stream_secondNewline.NextNode());
					while ( stream_elseStmts.HasNext )
					{
						adaptor.AddChild(root_2, stream_elseStmts.NextTree());

					}
					stream_elseStmts.Reset();

					adaptor.AddChild(root_1, root_2);
					}

				}

				// These resets come after the optional block, so the streams are rewound whether
				// or not it ran.
				stream_elseStmts.Reset();
				stream_Else.Reset();
				stream_secondNewline.Reset();
				// ^( EndIf $lastNewline )
				{
				object root_2 = (object)adaptor.Nil();
				// The EndIf node keeps the closing newline as its only child.
				root_2 = (object)adaptor.BecomeRoot(stream_EndIf.NextNode(), root_2);

				adaptor.AddChild(root_2, stream_lastNewline.NextNode());

				adaptor.AddChild(root_1, root_2);
				}

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;

			// LT(-1) is the last consumed token, here the newline after ENDIF. With retval.Start
			// it bounds the token range recorded on the tree.
			retval.Stop = input.LT(-1);
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			// Recover consumes tokens until it reaches one in the current follow set. The error
			// node then spans from Start to the last token consumed.
			Recover(input,e);
			// Conversion of the second argument necessary, but harmless
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		}
		return retval;

	}
	// $ANTLR end "ifStmt"


    // $ANTLR start "forStmt"
	[GrammarRule("forStmt")]
	private AstParserRuleReturnScope<object, IToken> forStmt()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);
		object root_0 = null;

		IToken For225 = null;
		IToken To227 = null;
		IToken Id228 = null;
		IToken Plus229 = null;
		IToken Minus230 = null;
		IToken LiteralNumber231 = null;
		IToken forNewline232 = null;
		IToken EndFor234 = null;
		IToken newline235 = null;
		AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment226 =null;
		AstParserRuleReturnScope<object, IToken> expressionArithmetic230 =null;
		AstParserRuleReturnScope<object, IToken> programStmt233 =null;

		RewriteRuleITokenStream stream_EndFor = new RewriteRuleITokenStream(adaptor,"token EndFor");
		RewriteRuleITokenStream stream_For = new RewriteRuleITokenStream(adaptor,"token For");
		RewriteRuleITokenStream stream_To = new RewriteRuleITokenStream(adaptor,"token To");
		RewriteRuleITokenStream stream_Id = new RewriteRuleITokenStream(adaptor,"token Id");
		RewriteRuleITokenStream stream_Newline = new RewriteRuleITokenStream(adaptor,"token Newline");
		RewriteRuleITokenStream stream_Plus = new RewriteRuleITokenStream(adaptor,"token Plus");
		RewriteRuleITokenStream stream_Minus = new RewriteRuleITokenStream(adaptor,"token Minus");
		RewriteRuleITokenStream stream_LiteralNumber = new RewriteRuleITokenStream(adaptor,"token LiteralNumber");
		RewriteRuleSubtreeStream stream_assignStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule assignStmtWithoutComment");
		RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
		RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmetic");
		try
		{
			{
			// The rule reads FOR, an assignment as the start value, TO, an arithmetic bound, an
			// optional Id-led clause, a newline, a body, then ENDFOR and a newline.
			For225=(IToken)Match(input,For,Follow._For_in_forStmt6360);
			stream_For.Add(For225);

			PushFollow(Follow._assignStmtWithoutComment_in_forStmt6364);
			assignStmtWithoutComment226 = assignStmtWithoutComment();
			PopFollow();
			stream_assignStmtWithoutComment.Add(assignStmtWithoutComment226.Tree);
			To227=(IToken)Match(input,To,Follow._To_in_forStmt6366);
			stream_To.Add(To227);

			PushFollow(Follow._expressionArithmetic_in_forStmt6368);
			expressionArithmetic230 = expressionArithmetic();
			PopFollow();
			stream_expressionArithmetic.Add(expressionArithmetic230.Tree);
			// ( Id ( Plus | Minus )? LiteralNumber )?
			int alt24=2;
			int LA24_0 = input.LA(1);

			// An Id right after the bound starts the optional ( Id ( Plus | Minus )? LiteralNumber
			// ) clause. Any other token skips it.
			if ((LA24_0==Id))
			{
				alt24 = 1;
			}
			switch (alt24)
			{
			case 1:
				{
				Id228=(IToken)Match(input,Id,Follow._Id_in_forStmt6371);
				stream_Id.Add(Id228);

				// ( Plus | Minus )?
				int alt23=3;
				int LA23_0 = input.LA(1);

				if ((LA23_0==Plus))
				{
					alt23 = 1;
				}
				else if ((LA23_0==Minus))
				{
					alt23 = 2;
				}
				switch (alt23)
				{
				case 1:
					{
					Plus229=(IToken)Match(input,Plus,Follow._Plus_in_forStmt6374);
					stream_Plus.Add(Plus229);


					}
					break;
				case 2:
					{
					Minus230=(IToken)Match(input,Minus,Follow._Minus_in_forStmt6376);
					stream_Minus.Add(Minus230);


					}
					break;

				}

				// The number is required once the Id has been matched. Without it, Match raises an
				// error that the catch handles.
				LiteralNumber231=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_forStmt6380);
				stream_LiteralNumber.Add(LiteralNumber231);


				}
				break;

			}

			forNewline232=(IToken)Match(input,Newline,Follow._Newline_in_forStmt6386);
			stream_Newline.Add(forNewline232);

			// (programStmt )*
			while (true)
			{
				int alt25=2;
				int LA25_0 = input.LA(1);

				// This is the same statement-start set as in ifStmt, so blank lines are body
				// statements and the loop stops at the first token outside the set.
				if (((LA25_0>=7 && LA25_0<=8)||LA25_0==20||LA25_0==37||LA25_0==44||(LA25_0>=Cast_From && LA25_0<=Channel)||(LA25_0>=Char && LA25_0<=Circ)||LA25_0==65||LA25_0==70||(LA25_0>=Const_Vel && LA25_0<=Continue)||(LA25_0>=Copen && LA25_0<=Cwrite)||LA25_0==83||LA25_0==96||LA25_0==116||LA25_0==122||(LA25_0>=Ext && LA25_0<=ExtP)||(LA25_0>=Extfct && LA25_0<=ExtfctP)||LA25_0==For||(LA25_0>=Global && LA25_0<=Goto)||LA25_0==161||LA25_0==Id||(LA25_0>=If && LA25_0<=Int)||(LA25_0>=InternalStrucs && LA25_0<=Interrupt)||(LA25_0>=Lin && LA25_0<=LinRel)||LA25_0==191||LA25_0==197||LA25_0==Newline||LA25_0==207||(LA25_0>=Ptp && LA25_0<=Ptp_Spline)||LA25_0==224||LA25_0==228||(LA25_0>=Repeat && LA25_0<=Return)||(LA25_0>=SCirc && LA25_0<=SPtpRel)||LA25_0==243||LA25_0==247||LA25_0==251||LA25_0==Stop||LA25_0==255||(LA25_0>=Switch && LA25_0<=Swrite)||LA25_0==262||LA25_0==277||LA25_0==While))
				{
					alt25 = 1;
				}

				if (alt25 != 1)
					break;

				PushFollow(Follow._programStmt_in_forStmt6390);
				programStmt233 = programStmt();
				PopFollow();
				// Body trees go only into the rule stream. Unlike ifStmt, no separate list is
				// kept, since the rewrite reads programStmt directly.
				stream_programStmt.Add(programStmt233.Tree);
			}

			// ENDFOR and its newline are consumed but have no place in the rewrite. They still
			// count toward retval.Stop.
			EndFor234=(IToken)Match(input,EndFor,Follow._EndFor_in_forStmt6393);
			stream_EndFor.Add(EndFor234);

			newline235=(IToken)Match(input,Newline,Follow._Newline_in_forStmt6395);
			stream_Newline.Add(newline235);


			}


			// AST REWRITE
			retval.Tree = root_0;
			RewriteRuleITokenStream stream_forNewline = new RewriteRuleITokenStream(adaptor, "token forNewline", forNewline232);
			// The start assignment's tree becomes the $forFrom element, or null when it was not
			// parsed.
			RewriteRuleSubtreeStream stream_forFrom = new RewriteRuleSubtreeStream(adaptor, "rule forFrom", assignStmtWithoutComment226!=null ? assignStmtWithoutComment226.Tree : null);
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
			root_0 = (object)adaptor.Nil();

			// -> ^( For ^( ForFrom $forFrom ) expressionArithmetic ( ^( Id LiteralNumber ( Minus )? ) )? $forNewline ( programStmt )* )
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_For.NextNode(), root_1);

				// ^( ForFrom $forFrom )
				{
				object root_2 = (object)adaptor.Nil();
				// ForFrom has no source token, so the adaptor creates an imaginary node for it,
				// typed ForFrom, to wrap the start assignment.
				root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ForFrom, "ForFrom"), root_2);

				adaptor.AddChild(root_2, stream_forFrom.NextTree());

				adaptor.AddChild(root_1, root_2);
				}

				adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());
				// ( ^( Id LiteralNumber ( Minus )? ) )?
				if ( stream_Id.HasNext || stream_Minus.HasNext || stream_LiteralNumber.HasNext )
				{
					{
					object root_2 = (object)adaptor.Nil();
					root_2 = (object)adaptor.BecomeRoot(stream_Id.NextNode(), root_2);

					adaptor.AddChild(root_2, stream_LiteralNumber.NextNode());
					// ( Minus )?
					if ( stream_Minus.HasNext )
					{
						adaptor.AddChild(root_2, stream_Minus.NextNode());

					}
					// Rewinding Minus here, and all three clause streams below, leaves them in the
					// same state whether or not the optional clause ran.
					stream_Minus.Reset();

					adaptor.AddChild(root_1, root_2);
					}

				}
				stream_Id.Reset();
				stream_Minus.Reset();
				stream_LiteralNumber.Reset();

				// Unlike ifStmt, the header newline is a direct child of the For node, placed
				// before the body statements. Those follow in source order as further children.
				adaptor.AddChild(root_1, stream_forNewline.NextNode());
				while ( stream_programStmt.HasNext )
				{
					adaptor.AddChild(root_1, stream_programStmt.NextTree());

				}
				stream_programStmt.Reset();

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;

			// Stop is the newline after ENDFOR, so the recorded token range covers the whole loop
			// even though ENDFOR itself is not in the tree.
			retval.Stop = input.LT(-1);
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
		}
		catch (RecognitionException e)
		{
			ReportError(e);
			// As in ifStmt, recovery skips to a follow-set token, and the error node covers the
			// tokens consumed since FOR.
			Recover(input,e);
			// Conversion of the second argument necessary, but harmless
			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

		}
		return retval;

	}
	// $ANTLR end "forStmt"
}
}
