/*
 * Turns KRL jump and loop syntax into AST subtrees: GOTO statements, label lines, LOOP…ENDLOOP
 * blocks and REPEAT…UNTIL blocks. Each rule records its first token and matches its tokens in
 * order against the shared input stream. It then collects them in rewrite streams, assembles a
 * subtree through the shared adaptor and stamps the subtree with its token range. The two block
 * rules call programStmt repeatedly for their bodies, choosing by one token of lookahead, so
 * nested blocks recurse back into these rules. On a RecognitionException a rule reports it,
 * resynchronises the input and returns an error node instead of throwing.
 */
#pragma warning disable 168, 219
#pragma warning disable 162
using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Hashtable = System.Collections.Hashtable;
using DictionaryEntry = System.Collections.DictionaryEntry;

namespace BelneVel.Krl.Parsing 
{
#pragma warning disable 3021
public partial class KrlParser : Parser 
{
	[GrammarRule("gotoStmt")]
	private AstParserRuleReturnScope<object, IToken> gotoStmt()
	{
		// Parses Goto Id Newline and returns a subtree rooted at the Goto token with the Id and
		// the Newline as its two children, so GOTO M1 at the end of a line becomes Goto(M1,
		// Newline).
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// Taken before anything is consumed, so both the token range and an error node start at
		// the Goto token.
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken _Goto75=null;
		IToken _Id76=null;
		IToken Newline_78=null;

		// Each matched token is added to its stream so the rewrite can turn it into a tree node. A
		// failed Match throws before the rewrite runs, so the rewrite only reads streams that were
		// filled.
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Goto = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Goto");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Id");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Newline");

		try 
		{
			// KLI/KLI.g:356:5: ( Goto Id Newline -> ^( Goto Id Newline ) )
			// KLI/KLI.g:356:7: Goto Id Newline
			{
			// Match returns and consumes the current token when it has the expected type;
			// otherwise the runtime tries single-token recovery with the given follow set and
			// throws a RecognitionException if that fails.
			_Goto75=(IToken)Match(input,Goto,Follow._Goto_in_gotoStmt6436); 
			stream_Goto.Add(_Goto75);

			_Id76=(IToken)Match(input,Id,Follow._Id_in_gotoStmt6438); 
			stream_Id.Add(_Id76);

			Newline_78=(IToken)Match(input,Newline,Follow._Newline_in_gotoStmt6440); 
			stream_Newline.Add(Newline_78);


			{
			// AST REWRITE
			// elements:          Id, Goto, Newline
			// rule labels:       retval
			retval.Tree = root_0;

			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			// Nil makes an empty list node; BecomeRoot then makes the Goto node the real root of
			// the new subtree.
			root_0 = (object)adaptor.Nil();
			// 356:23: -> ^( Goto Id Newline )
			{
				// KLI/KLI.g:357:2: ^( Goto Id Newline )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_Goto.NextNode(), root_1);

				adaptor.AddChild(root_1, stream_Id.NextNode());
				adaptor.AddChild(root_1, stream_Newline.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;retval.Tree = root_0;
			}
			}

			// LT(-1) is the last consumed token, here the closing Newline, which ends the rule's
			// token range.
			retval.Stop = input.LT(-1);

			// RulePostProcessing unwraps the nil list holding a single subtree, so the caller
			// receives the Goto node itself.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

		catch (RecognitionException re) 
		{
			// Recover skips input until a token the caller can continue from, and the error node
			// covering the start token through the last consumed token stands in for the tree.
			ReportError(re);
			Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
		finally 
		{
		}
		return retval;
	}
	// $ANTLR end "gotoStmt"


	[GrammarRule("gotoLabel")]
	private AstParserRuleReturnScope<object, IToken> gotoLabel()
	{
		// Parses a label line Id Colon Newline; the colon is matched but left out of the tree,
		// which is rooted at a new GotoLabel node with the Id and Newline as children, so M1:
		// becomes GotoLabel(M1, Newline).
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken _Id79=null;
		IToken _Colon80=null;
		IToken Newline_81=null;

		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Id");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Colon = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Colon");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Newline");

		try 
		{
			// KLI/KLI.g:360:5: ( Id Colon Newline -> ^( GotoLabel[\"GotoLabel\"] Id Newline ) )
			// KLI/KLI.g:360:7: Id Colon Newline
			{
			_Id79=(IToken)Match(input,Id,Follow._Id_in_gotoLabel6461); 
			stream_Id.Add(_Id79);

			_Colon80=(IToken)Match(input,Colon,Follow._Colon_in_gotoLabel6463); 
			stream_Colon.Add(_Colon80);

			Newline_81=(IToken)Match(input,Newline,Follow._Newline_in_gotoLabel6465); 
			stream_Newline.Add(Newline_81);


			{
			// AST REWRITE
			// elements:          Newline, Id
			// rule labels:       retval
			retval.Tree = root_0;

			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 360:24: -> ^( GotoLabel[\"GotoLabel\"] Id Newline )
			{
				// KLI/KLI.g:361:2: ^( GotoLabel[\"GotoLabel\"] Id Newline )
				{
				object root_1 = (object)adaptor.Nil();
				// Create builds a node of token type GotoLabel with the text GotoLabel that is not
				// taken from the input; SetTokenBoundaries below gives the subtree the range of
				// the matched tokens.
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(GotoLabel, "GotoLabel"), root_1);

				adaptor.AddChild(root_1, stream_Id.NextNode());
				adaptor.AddChild(root_1, stream_Newline.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;retval.Tree = root_0;
			}
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
		finally 
		{
		}
		return retval;
	}
	// $ANTLR end "gotoLabel"


	[GrammarRule("loopStmt")]
	private AstParserRuleReturnScope<object, IToken> loopStmt()
	{
		// Parses Loop Newline, any number of body statements, then EndLoop Newline. Both Newlines
		// are matched but not placed in the tree.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Loop82=null;
		IToken Newline83=null;
		IToken EndLoop85=null;
		IToken Newline86=null;
		AstParserRuleReturnScope<object, IToken> programStmt84 = default(AstParserRuleReturnScope<object, IToken>);

		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Loop = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Loop");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_EndLoop = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token EndLoop");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Newline");
		// Holds the body statement subtrees in source order; it stays empty for a block with no
		// statements.
		RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
		try 
		{
			// KLI/KLI.g:364:5: ( Loop Newline ( programStmt )* EndLoop Newline -> ^( Loop ( programStmt )* EndLoop ) )
			// KLI/KLI.g:364:7: Loop Newline ( programStmt )* EndLoop Newline
			{
			Loop82=(IToken)Match(input,Loop,Follow._Loop_in_loopStmt6486); 
			stream_Loop.Add(Loop82);

			Newline83=(IToken)Match(input,Newline,Follow._Newline_in_loopStmt6488); 
			stream_Newline.Add(Newline83);

			// KLI/KLI.g:365:5: ( programStmt )*
			try 
			{
				// One iteration per body statement; a single lookahead token decides whether
				// another programStmt starts.
				while (true)
				{
					int alt28=2;
					try 
					{
						int LA28_0 = input.LA(1);

						// The accepted token types are those that can begin a statement. Newline
						// is among them, so blank lines become body statements, and Loop, Repeat,
						// While, For and If allow nested blocks. EndLoop is outside the set and
						// ends the loop; any other token outside it also ends the loop and makes
						// the EndLoop match fail.
						if (((LA28_0>=7 && LA28_0<=8)||LA28_0==20||LA28_0==37||LA28_0==44||(LA28_0>=Cast_From && LA28_0<=Channel)||(LA28_0>=Char && LA28_0<=Circ)||LA28_0==65||LA28_0==70||(LA28_0>=Const_Vel && LA28_0<=Continue)||(LA28_0>=Copen && LA28_0<=Cwrite)||LA28_0==83||LA28_0==96||LA28_0==116||LA28_0==122||(LA28_0>=Ext && LA28_0<=ExtP)||(LA28_0>=Extfct && LA28_0<=ExtfctP)||LA28_0==For||(LA28_0>=Global && LA28_0<=Goto)||LA28_0==161||LA28_0==Id||(LA28_0>=If && LA28_0<=Int)||(LA28_0>=InternalStrucs && LA28_0<=Interrupt)||(LA28_0>=Lin && LA28_0<=LinRel)||LA28_0==Loop||LA28_0==197||LA28_0==Newline||LA28_0==207||(LA28_0>=Ptp && LA28_0<=Ptp_Spline)||LA28_0==224||LA28_0==228||(LA28_0>=Repeat && LA28_0<=Return)||(LA28_0>=SCirc && LA28_0<=SPtpRel)||LA28_0==243||LA28_0==247||LA28_0==251||LA28_0==Stop||LA28_0==255||(LA28_0>=Switch && LA28_0<=Swrite)||LA28_0==262||LA28_0==277||LA28_0==While))
						{
							alt28=1;
						}


					}
					finally
					{
					}
					if (alt28 != 1)
						break;

					// KLI/KLI.g:0:0: programStmt
					PushFollow(Follow._programStmt_in_loopStmt6490);
					// PushFollow and PopFollow keep the follow set on a stack so error recovery
					// inside programStmt knows which tokens may come after it.
					programStmt84 = programStmt();
					PopFollow();

					// A statement that recovered from an error still yields a tree (its error
					// node), which is kept in the body like any other statement.
					stream_programStmt.Add(programStmt84.Tree);
				}

			}
			finally
			{
			}

			EndLoop85=(IToken)Match(input,EndLoop,Follow._EndLoop_in_loopStmt6493); 
			stream_EndLoop.Add(EndLoop85);

			Newline86=(IToken)Match(input,Newline,Follow._Newline_in_loopStmt6495); 
			stream_Newline.Add(Newline86);


			{
			// AST REWRITE
			// elements:          programStmt, EndLoop, Loop
			// rule labels:       retval
			retval.Tree = root_0;

			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 365:32: -> ^( Loop ( programStmt )* EndLoop )
			{
				// KLI/KLI.g:366:2: ^( Loop ( programStmt )* EndLoop )
				{
				object root_1 = (object)adaptor.Nil();
				// The result is Loop(s1, s2, …, EndLoop): statements in source order, then the
				// EndLoop node as the last child; with an empty body it is Loop(EndLoop).
				root_1 = (object)adaptor.BecomeRoot(stream_Loop.NextNode(), root_1);

				// KLI/KLI.g:366:27: ( programStmt )*
				while ( stream_programStmt.HasNext )
				{
					adaptor.AddChild(root_1, stream_programStmt.NextTree());

				}
				// Reset only rewinds the stream; the children already added are unaffected.
				stream_programStmt.Reset();

				adaptor.AddChild(root_1, stream_EndLoop.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;retval.Tree = root_0;
			}
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

		catch (RecognitionException re) 
		{
			ReportError(re);
			Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
		finally 
		{
		}
		return retval;
	}
	// $ANTLR end "loopStmt"


	[GrammarRule("repeatStmt")]
	private AstParserRuleReturnScope<object, IToken> repeatStmt()
	{
		// Parses Repeat Newline, a body, then Until, an expression and a Newline. Unlike loopStmt,
		// both Newlines are kept, and the Until part is placed before the body in the tree.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken Repeat87=null;
		IToken Newline88=null;
		IToken Until90=null;
		IToken Newline92=null;
		AstParserRuleReturnScope<object, IToken> programStmt89 = default(AstParserRuleReturnScope<object, IToken>);
		AstParserRuleReturnScope<object, IToken> expression91 = default(AstParserRuleReturnScope<object, IToken>);

		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Repeat = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Repeat");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Newline");
		Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Until = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor,"token Until");
		RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
		RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
		try 
		{
			// KLI/KLI.g:369:5: ( Repeat repeatNewline= Newline ( programStmt )* Until expression untilNewline= Newline -> ^( Repeat $repeatNewline ^( Until $untilNewline expression ) ( programStmt )* ) )
			// KLI/KLI.g:369:7: Repeat repeatNewline= Newline ( programStmt )* Until expression untilNewline= Newline
			{
			Repeat87=(IToken)Match(input,Repeat,Follow._Repeat_in_repeatStmt6520); 
			stream_Repeat.Add(Repeat87);

			// This Newline is later wrapped again on its own as repeatNewline, which lets the
			// rewrite tell it apart from the Newline after the condition even though both also go
			// into stream_Newline.
			Newline88=(IToken)Match(input,Newline,Follow._Newline_in_repeatStmt6524); 
			stream_Newline.Add(Newline88);

			// KLI/KLI.g:370:5: ( programStmt )*
			try 
			{
				while (true)
				{
					int alt29=2;
					try 
					{
						int LA29_0 = input.LA(1);

						if (((LA29_0>=7 && LA29_0<=8)||LA29_0==20||LA29_0==37||LA29_0==44||(LA29_0>=Cast_From && LA29_0<=Channel)||(LA29_0>=Char && LA29_0<=Circ)||LA29_0==65||LA29_0==70||(LA29_0>=Const_Vel && LA29_0<=Continue)||(LA29_0>=Copen && LA29_0<=Cwrite)||LA29_0==83||LA29_0==96||LA29_0==116||LA29_0==122||(LA29_0>=Ext && LA29_0<=ExtP)||(LA29_0>=Extfct && LA29_0<=ExtfctP)||LA29_0==For||(LA29_0>=Global && LA29_0<=Goto)||LA29_0==161||LA29_0==Id||(LA29_0>=If && LA29_0<=Int)||(LA29_0>=InternalStrucs && LA29_0<=Interrupt)||(LA29_0>=Lin && LA29_0<=LinRel)||LA29_0==Loop||LA29_0==197||LA29_0==Newline||LA29_0==207||(LA29_0>=Ptp && LA29_0<=Ptp_Spline)||LA29_0==224||LA29_0==228||(LA29_0>=Repeat && LA29_0<=Return)||(LA29_0>=SCirc && LA29_0<=SPtpRel)||LA29_0==243||LA29_0==247||LA29_0==251||LA29_0==Stop||LA29_0==255||(LA29_0>=Switch && LA29_0<=Swrite)||LA29_0==262||LA29_0==277||LA29_0==While))
						{
							alt29=1;
						}


					}
					finally
					{
					}
					if (alt29 != 1)
						break;

					// KLI/KLI.g:0:0: programStmt
					PushFollow(Follow._programStmt_in_repeatStmt6526);
					programStmt89 = programStmt();
					PopFollow();

					stream_programStmt.Add(programStmt89.Tree);
				}

			}
			finally
			{
			}

			Until90=(IToken)Match(input,Until,Follow._Until_in_repeatStmt6529); 
			stream_Until.Add(Until90);

			PushFollow(Follow._expression_in_repeatStmt6531);
			// The condition is parsed by expression with this rule's follow set pushed, and its
			// whole tree is stored as one subtree for the Until node.
			expression91 = expression();
			PopFollow();

			stream_expression.Add(expression91.Tree);
			Newline92=(IToken)Match(input,Newline,Follow._Newline_in_repeatStmt6536); 
			stream_Newline.Add(Newline92);


			{
			// AST REWRITE
			// elements:          Repeat, repeatNewline, Until, untilNewline, expression, programStmt
			// token labels:      repeatNewline, untilNewline
			// rule labels:       retval
			retval.Tree = root_0;

			// Single-token streams built from the two labelled Newlines; the rewrite takes each
			// Newline from its own stream, not from stream_Newline.
			RewriteRuleTokenStream stream_repeatNewline = new RewriteRuleTokenStream(adaptor, "token repeatNewline", Newline88);
			RewriteRuleTokenStream stream_untilNewline = new RewriteRuleTokenStream(adaptor, "token untilNewline", Newline92);
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 372:5: -> ^( Repeat $repeatNewline ^( Until $untilNewline expression ) ( programStmt )* )
			{
				// KLI/KLI.g:373:5: ^( Repeat $repeatNewline ^( Until $untilNewline expression ) ( programStmt )* )
				{
				// The shape built is Repeat(Newline, Until(Newline, expr), s1, s2, …). For a body
				// of two statements the Until subtree is the second child and the statements are
				// the third and fourth, not in source order.
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_Repeat.NextNode(), root_1);

				adaptor.AddChild(root_1, stream_repeatNewline.NextNode());
				// KLI/KLI.g:373:67: ^( Until $untilNewline expression )
				{
				object root_2 = (object)adaptor.Nil();
				root_2 = (object)adaptor.BecomeRoot(stream_Until.NextNode(), root_2);

				adaptor.AddChild(root_2, stream_untilNewline.NextNode());
				adaptor.AddChild(root_2, stream_expression.NextTree());

				adaptor.AddChild(root_1, root_2);
				}
				// KLI/KLI.g:373:125: ( programStmt )*
				while ( stream_programStmt.HasNext )
				{
					adaptor.AddChild(root_1, stream_programStmt.NextTree());

				}
				stream_programStmt.Reset();

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;retval.Tree = root_0;
			}
			}

			// The last consumed token is the Newline after the condition, which closes the range
			// of the whole REPEAT block.
			retval.Stop = input.LT(-1);

			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
		}

		catch (RecognitionException re) 
		{
			// As in the other rules, the error node covers the start token through the last
			// consumed token and replaces any partly built tree.
			ReportError(re);
			Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
		}
		finally 
		{
		}
		return retval;
	}
	// $ANTLR end "repeatStmt"
}
}
