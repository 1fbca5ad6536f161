/*
 * Parses a program header, a whole program, a single command and a function header from the token
 * stream, building an AST for each through the tree adaptor. Each rule method notes its first
 * token and then matches the expected tokens in order with Match. It calls sub-rules between
 * PushFollow and PopFollow and collects the matched tokens and subtrees in rewrite streams. It
 * then builds a new tree from those streams in the order the rewrite needs. program calls
 * programSignature once, then programStmt repeatedly until End. programSignature and
 * functionSignature both call parameter for their argument lists. On a RecognitionException each
 * method reports the error, resynchronizes and returns an error node instead of throwing, so a
 * caller keeps parsing after a failed sub-rule.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using IList = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;
using Antlr.Runtime.Tree;
namespace BelneVel.Krl2.Parsing {
public partial class KrlParser : Antlr.Runtime.Parser {

	// $ANTLR start "programSignature"
	// JalreRo\\Parsing\\Krl2\\KrlParser.g:153:1: programSignature : ( Global )? Def name= Id ( Public )? BracketLeft ( parameter )? ( Comma parameter )* BracketRight Newline -> ^( ProgramSignature ( Global )? Def Id BracketLeft ( parameter )* BracketRight Newline ) ;
	[GrammarRule("programSignature")]
	public AstParserRuleReturnScope<object, IToken> programSignature()
	{
		// retval carries Start, Stop and Tree. Start is the first lookahead token, used later both
		// for the token boundaries of the result and as the left edge of an error node.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		// root_0 stays null while tokens are matched; the rewrite step replaces it with a fresh
		// nil root.
		object root_0 = null;

		IToken name=null;
		IToken Global1=null;
		IToken Def2=null;
		IToken Public3=null;
		IToken BracketLeft4=null;
		IToken Comma6=null;
		IToken BracketRight8=null;
		IToken Newline9=null;
		AstParserRuleReturnScope<object, IToken> parameter5 =null;
		AstParserRuleReturnScope<object, IToken> parameter7 =null;

		// Each rewrite stream buffers the tokens or subtrees matched for one element, so the
		// rewrite step can emit them in its own order; the description string names the stream in
		// error messages if it is read when empty.
		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_Def = new RewriteRuleTokenStream(adaptor,"token Def");
		RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Public = new RewriteRuleTokenStream(adaptor,"token Public");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
		RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
		RewriteRuleSubtreeStream stream_parameter = new RewriteRuleSubtreeStream(adaptor,"rule parameter");
		try
		{
			// KrlParser.g:153:18: ( ( Global )? Def name= Id ( Public )? BracketLeft ( parameter )? ( Comma parameter )* BracketRight Newline -> ^( ProgramSignature ( Global )? Def Id BracketLeft ( parameter )* BracketRight Newline ) )
			// KrlParser.g:154:3: ( Global )? Def name= Id ( Public )? BracketLeft ( parameter )? ( Comma parameter )* BracketRight Newline
			{
			// KrlParser.g:154:3: ( Global )?
			int alt3=2;
				// One token of lookahead decides the optional Global: if the next token is Global
				// it is consumed, otherwise alt3 stays 2 and nothing is consumed.
				int LA3_0 = input.LA(1);

				if ((LA3_0==Global))
				{
					alt3=1;
				}
			switch (alt3)
			{
			case 1:
				// KrlParser.g:154:3: Global
				{
				Global1=(IToken)Match(input,Global,Follow._Global_in_programSignature4317); 
				stream_Global.Add(Global1);


				}
				break;

			}

			// Def and the name are mandatory; a mismatch goes to the base parser's mismatch
			// handling, which can end in the catch block at the bottom.
			Def2=(IToken)Match(input,Def,Follow._Def_in_programSignature4320); 
			stream_Def.Add(Def2);

			// The name token is labelled but also pushed into stream_Id, and the rewrite reads it
			// from stream_Id.
			name=(IToken)Match(input,Id,Follow._Id_in_programSignature4322); 
			stream_Id.Add(name);

			// KrlParser.g:154:26: ( Public )?
			int alt4=2;
				// Public is optional and decided the same way as Global, by whether the next token
				// has that type.
				int LA4_0 = input.LA(1);

				if ((LA4_0==Public))
				{
					alt4=1;
				}
			switch (alt4)
			{
			case 1:
				// KrlParser.g:154:26: Public
				{
				Public3=(IToken)Match(input,Public,Follow._Public_in_programSignature4325); 
				stream_Public.Add(Public3);


				}
				break;

			}

			// The opening bracket must follow the name, or the optional Public after it.
			BracketLeft4=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_programSignature4328); 
			stream_BracketLeft.Add(BracketLeft4);

			// KrlParser.g:154:40: ( parameter )?
			int alt6=2;
				int LA6_0 = input.LA(1);

				// A first parameter is attempted only when the next token is Id, so an empty list
				// such as ( ) skips it and the loop below sees BracketRight at once.
				if ((LA6_0==Id))
				{
					alt6=1;
				}
			switch (alt6)
			{
			case 1:
				// KrlParser.g:154:40: parameter
				{
				// PushFollow records what may follow parameter so that error recovery inside
				// parameter knows where to resynchronize; PopFollow removes the entry afterwards.
				PushFollow(Follow._parameter_in_programSignature4330);
				parameter5 = parameter();
				PopFollow();

				stream_parameter.Add(parameter5.Tree);

				}
				break;

			}

			// KrlParser.g:154:51: ( Comma parameter )*
			try
			{
				// Each pass consumes one Comma and one parameter; the first token that is not
				// Comma leaves through goto loop5. For ( a , b , c ) the optional branch above
				// parses a, this loop runs twice for b and c, and BracketRight then ends it.
				while (true)
				{
					int alt5=2;
					try
					{
						int LA5_0 = input.LA(1);

						if ((LA5_0==Comma))
						{
							alt5=1;
						}


					}
					finally
					{
					}
					switch (alt5)
					{
					case 1:
						// KrlParser.g:154:52: Comma parameter
						{
						Comma6=(IToken)Match(input,Comma,Follow._Comma_in_programSignature4334); 
						stream_Comma.Add(Comma6);

						PushFollow(Follow._parameter_in_programSignature4336);
						parameter7 = parameter();
						PopFollow();

						stream_parameter.Add(parameter7.Tree);

						}
						break;

					default:
						goto loop5;
					}
				}

				loop5:
					;

			}
			finally
			{
			}

			// The closing bracket and the Newline that ends the header line are both required
			// after the list.
			BracketRight8=(IToken)Match(input,BracketRight,Follow._BracketRight_in_programSignature4340); 
			stream_BracketRight.Add(BracketRight8);

			Newline9=(IToken)Match(input,Newline,Follow._Newline_in_programSignature4342); 
			stream_Newline.Add(Newline9);



			{
			// AST REWRITE
			// elements:          Def, BracketLeft, Global, parameter, BracketRight, Id, Newline
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			if (retval != null) retval.Tree = root_0; else retval.Tree = null;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			// Rewrite: the matched elements are rebuilt under a new ProgramSignature node, which
			// becomes the single child of the nil root_0.
			root_0 = (object)adaptor.Nil();
			// 156:3: -> ^( ProgramSignature ( Global )? Def Id BracketLeft ( parameter )* BracketRight Newline )
			{
				// KrlParser.g:156:6: ^( ProgramSignature ( Global )? Def Id BracketLeft ( parameter )* BracketRight Newline )
				{
				object root_1 = (object)adaptor.Nil();
				// BecomeRoot makes the new ProgramSignature node the parent of the empty root_1,
				// so every child added after this hangs under it.
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ProgramSignature, "ProgramSignature"), root_1);

				// KrlParser.g:156:26: ( Global )?
				if ( stream_Global.HasNext )
				{
					// Global is emitted only if it was matched. Public and Comma tokens are
					// matched above but never emitted, so the tree records neither the Public
					// modifier nor the separators.
					adaptor.AddChild(root_1, stream_Global.NextNode());

				}
				stream_Global.Reset();
				// Def, Id and BracketLeft are read once each; each stream holds exactly one token,
				// because its branch is not optional.
				adaptor.AddChild(root_1, stream_Def.NextNode());
				adaptor.AddChild(root_1, stream_Id.NextNode());
				adaptor.AddChild(root_1, stream_BracketLeft.NextNode());
				// KrlParser.g:156:51: ( parameter )*
				while ( stream_parameter.HasNext )
				{
					// Parameter subtrees are emitted in parse order, so ( a , b ) yields two
					// parameter children between BracketLeft and BracketRight.
					adaptor.AddChild(root_1, stream_parameter.NextTree());

				}
				stream_parameter.Reset();
				adaptor.AddChild(root_1, stream_BracketRight.NextNode());
				adaptor.AddChild(root_1, stream_Newline.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;
			}

			}

			// Stop is the last consumed token, LT(-1); it is set only on success, because the
			// catch block skips this step.
			retval.Stop = input.LT(-1);

			// RulePostProcessing turns a nil root with one child into that child, so the result
			// here is the ProgramSignature node itself.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			// The token boundaries let later stages map the tree back to the span of tokens from
			// Start to Stop.
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

			catch (RecognitionException re)
			{
				// Errors are reported and recovered locally: Recover skips tokens to
				// resynchronize, and the rule returns an error node covering the tokens from Start
				// to the last consumed one.
				ReportError(re);
				Recover(input,re);
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

			}
		finally
		{
		}
		return retval;
	}

	// $ANTLR start "program"
	// JalreRo\\Parsing\\Krl2\\KrlParser.g:160:1: program : programSignature ( programStmt )* End -> ^( Program programSignature ( programStmt )* ^( End ) ) ;
	[GrammarRule("program")]
	public AstParserRuleReturnScope<object, IToken> program()
	{
		// Same result scope as in programSignature; here the tree built is Program with the
		// signature, the statements and End as children.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken End11=null;
		AstParserRuleReturnScope<object, IToken> programSignature10 =null;
		AstParserRuleReturnScope<object, IToken> programStmt12 =null;

		RewriteRuleTokenStream stream_End = new RewriteRuleTokenStream(adaptor,"token End");
		RewriteRuleSubtreeStream stream_programSignature = new RewriteRuleSubtreeStream(adaptor,"rule programSignature");
		RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
		try
		{
			// KrlParser.g:160:9: ( programSignature ( programStmt )* End -> ^( Program programSignature ( programStmt )* ^( End ) ) )
			// KrlParser.g:160:17: programSignature ( programStmt )* End
			{
			// The header is parsed first. Because programSignature catches its own errors, a
			// faulty header still yields a subtree (an error node), and parsing of the body goes
			// on.
			PushFollow(Follow._programSignature_in_program4383);
			programSignature10 = programSignature();
			PopFollow();

			stream_programSignature.Add(programSignature10.Tree);
			// KrlParser.g:160:34: ( programStmt )*
			try
			{
				while (true)
				{
					int alt7=2;
					try
					{
						int LA7_0 = input.LA(1);

						// One-token decision: if the next token type is in this set, another
						// programStmt is parsed. Any other token ends the loop, and End is then
						// required.
						if (((LA7_0>=8 && LA7_0<=9)||(LA7_0>=AsyCancel && LA7_0<=AsyStop)||LA7_0==33||LA7_0==40||(LA7_0>=Cast_From && LA7_0<=Channel)||(LA7_0>=Char && LA7_0<=Circ)||LA7_0==CircRel||(LA7_0>=Confirm && LA7_0<=Continue)||(LA7_0>=Copen && LA7_0<=Cwrite)||LA7_0==79||LA7_0==87||LA7_0==106||LA7_0==114||(LA7_0>=Ext && LA7_0<=ExtP)||(LA7_0>=Extfct && LA7_0<=ExtfctP)||LA7_0==For||(LA7_0>=Global && LA7_0<=Goto)||LA7_0==147||LA7_0==Id||(LA7_0>=If && LA7_0<=Interrupt)||(LA7_0>=Lin && LA7_0<=LinRel)||LA7_0==177||LA7_0==183||LA7_0==Newline||LA7_0==197||LA7_0==210||(LA7_0>=PtpRel && LA7_0<=Ptp_Spline)||LA7_0==Pulse||(LA7_0>=Real && LA7_0<=Return)||(LA7_0>=SCirc && LA7_0<=SPtpRel)||LA7_0==234||LA7_0==238||LA7_0==242||(LA7_0>=Stop && LA7_0<=Struc)||(LA7_0>=Switch && LA7_0<=Swrite)||(LA7_0>=TimeBlockEnd && LA7_0<=TimeBlockStart)||LA7_0==255||LA7_0==Wait||LA7_0==While))
						{
							alt7=1;
						}


					}
					finally
					{
					}
					switch (alt7)
					{
					case 1:
						// KrlParser.g:160:34: programStmt
						{
						PushFollow(Follow._programStmt_in_program4385);
						// Each statement subtree is buffered in order; zero statements is allowed,
						// giving a Program with only the signature and End.
						programStmt12 = programStmt();
						PopFollow();

						stream_programStmt.Add(programStmt12.Tree);

						}
						break;

					default:
						goto loop7;
					}
				}

				loop7:
					;

			}
			finally
			{
			}

			// End is mandatory after the last statement; a missing End goes to the catch block and
			// the whole program becomes an error node.
			End11=(IToken)Match(input,End,Follow._End_in_program4388); 
			stream_End.Add(End11);



			{
			// AST REWRITE
			// elements:          programSignature, End, programStmt
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			if (retval != null) retval.Tree = root_0; else retval.Tree = null;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 161:3: -> ^( Program programSignature ( programStmt )* ^( End ) )
			{
				// KrlParser.g:161:6: ^( Program programSignature ( programStmt )* ^( End ) )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Program, "Program"), root_1);

				// The signature subtree is the first child, followed by every buffered statement
				// in source order.
				adaptor.AddChild(root_1, stream_programSignature.NextTree());
				// KrlParser.g:161:33: ( programStmt )*
				while ( stream_programStmt.HasNext )
				{
					adaptor.AddChild(root_1, stream_programStmt.NextTree());

				}
				stream_programStmt.Reset();
				// KrlParser.g:161:48: ^( End )
				{
				object root_2 = (object)adaptor.Nil();
				// ^( End ) makes the End token's own node the root of an otherwise empty subtree,
				// so it is added as a single leaf. For a header and two statements the result is
				// Program(ProgramSignature, stmt, stmt, End).
				root_2 = (object)adaptor.BecomeRoot(stream_End.NextNode(), root_2);

				adaptor.AddChild(root_1, root_2);
				}

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;
			}

			}

			// Stop, post-processing and boundaries follow the same pattern as in programSignature.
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

	// $ANTLR start "command"
	// JalreRo\\Parsing\\Krl2\\KrlParser.g:164:1: command : ( assignStmt -> ^( Command assignStmt ) | waitForStatement -> ^( Command waitForStatement ) );
	[GrammarRule("command")]
	public AstParserRuleReturnScope<object, IToken> command()
	{
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		AstParserRuleReturnScope<object, IToken> assignStmt13 =null;
		AstParserRuleReturnScope<object, IToken> waitForStatement14 =null;

		RewriteRuleSubtreeStream stream_assignStmt = new RewriteRuleSubtreeStream(adaptor,"rule assignStmt");
		RewriteRuleSubtreeStream stream_waitForStatement = new RewriteRuleSubtreeStream(adaptor,"rule waitForStatement");
		try
		{
			// KrlParser.g:164:9: ( assignStmt -> ^( Command assignStmt ) | waitForStatement -> ^( Command waitForStatement ) )
			int alt8=2;
			try
			{
				// One token picks the alternative: Id leads to assignStmt and Wait leads to
				// waitForStatement. Any other token throws NoViableAltException, which the catch
				// block below turns into an error node.
				int LA8_0 = input.LA(1);

				if ((LA8_0==Id))
				{
					alt8=1;
				}
				else if ((LA8_0==Wait))
				{
					alt8=2;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 12, 0, input);

					throw nvae;
				}
			}
			finally
			{
			}
			switch (alt8)
			{
			case 1:
				// KrlParser.g:164:17: assignStmt
				{
				PushFollow(Follow._assignStmt_in_command4427);
				// The assignment subtree is buffered so the rewrite can wrap it.
				assignStmt13 = assignStmt();
				PopFollow();

				stream_assignStmt.Add(assignStmt13.Tree);


				{
				// AST REWRITE
				// elements:          assignStmt
				// token labels:      
				// rule labels:       retval
				// token list labels: 
				// rule list labels:  
				// wildcard labels: 
				if (retval != null) retval.Tree = root_0; else retval.Tree = null;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (object)adaptor.Nil();
				// 165:3: -> ^( Command assignStmt )
				{
					// KrlParser.g:165:6: ^( Command assignStmt )
					{
					object root_1 = (object)adaptor.Nil();
					// Both alternatives wrap their single subtree in a Command node, so consumers
					// always see Command with exactly one child, whichever statement kind was
					// parsed.
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Command, "Command"), root_1);

					adaptor.AddChild(root_1, stream_assignStmt.NextTree());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}


				// Stop, post-processing and boundaries are set inside each branch rather than
				// after the switch; when the lookahead fails, none of them run and only the catch
				// block sets the tree.
				retval.Stop = input.LT(-1);

				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}
				break;
			case 2:
				// KrlParser.g:169:17: waitForStatement
				{
				PushFollow(Follow._waitForStatement_in_command4443);
				waitForStatement14 = waitForStatement();
				PopFollow();

				stream_waitForStatement.Add(waitForStatement14.Tree);


				{
				// AST REWRITE
				// elements:          waitForStatement
				// token labels:      
				// rule labels:       retval
				// token list labels: 
				// rule list labels:  
				// wildcard labels: 
				if (retval != null) retval.Tree = root_0; else retval.Tree = null;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (object)adaptor.Nil();
				// 170:3: -> ^( Command waitForStatement )
				{
					// KrlParser.g:170:6: ^( Command waitForStatement )
					{
					object root_1 = (object)adaptor.Nil();
					// Same wrapping as the first branch, with the wait statement as the only
					// child.
					root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Command, "Command"), root_1);

					adaptor.AddChild(root_1, stream_waitForStatement.NextTree());

					adaptor.AddChild(root_0, root_1);
					}

				}

				retval.Tree = root_0;
				}


				retval.Stop = input.LT(-1);

				retval.Tree = (object)adaptor.RulePostProcessing(root_0);
				adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				}
				break;

			}
		}

			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input,re);
			// The error node covers from the first token up to the last consumed one, which after
			// an immediate lookahead failure may be before Start.
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

			}
		finally
		{
		}
		return retval;
	}

	// $ANTLR start "functionSignature"
	// JalreRo\\Parsing\\Krl2\\KrlParser.g:176:1: functionSignature : ( Global )? DefFct dataType ( BracketSquareLeft LiteralNumber BracketSquareRight )? name= Id BracketLeft ( parameter )? ( Comma parameter )* BracketRight Newline -> ( Global )? DefFct dataType ( BracketSquareLeft )? ( LiteralNumber )? ( BracketSquareRight )? $name BracketLeft ( parameter )* BracketRight Newline ;
	[GrammarRule("functionSignature")]
	public AstParserRuleReturnScope<object, IToken> functionSignature()
	{
		// Unlike programSignature, this rule's rewrite adds no root node, so it returns the header
		// elements as a flat list.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken name=null;
		IToken Global15=null;
		IToken DefFct16=null;
		IToken BracketSquareLeft18=null;
		IToken LiteralNumber19=null;
		IToken BracketSquareRight20=null;
		IToken BracketLeft21=null;
		IToken Comma23=null;
		IToken BracketRight25=null;
		IToken Newline26=null;
		AstParserRuleReturnScope<object, IToken> dataType17 =null;
		AstParserRuleReturnScope<object, IToken> parameter22 =null;
		AstParserRuleReturnScope<object, IToken> parameter24 =null;

		RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
		RewriteRuleTokenStream stream_BracketSquareLeft = new RewriteRuleTokenStream(adaptor,"token BracketSquareLeft");
		RewriteRuleTokenStream stream_BracketSquareRight = new RewriteRuleTokenStream(adaptor,"token BracketSquareRight");
		RewriteRuleTokenStream stream_BracketLeft = new RewriteRuleTokenStream(adaptor,"token BracketLeft");
		RewriteRuleTokenStream stream_DefFct = new RewriteRuleTokenStream(adaptor,"token DefFct");
		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
		RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
		RewriteRuleTokenStream stream_BracketRight = new RewriteRuleTokenStream(adaptor,"token BracketRight");
		RewriteRuleTokenStream stream_Global = new RewriteRuleTokenStream(adaptor,"token Global");
		RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor,"token LiteralNumber");
		RewriteRuleSubtreeStream stream_dataType = new RewriteRuleSubtreeStream(adaptor,"rule dataType");
		RewriteRuleSubtreeStream stream_parameter = new RewriteRuleSubtreeStream(adaptor,"rule parameter");
		try
		{
			// KrlParser.g:176:18: ( ( Global )? DefFct dataType ( BracketSquareLeft LiteralNumber BracketSquareRight )? name= Id BracketLeft ( parameter )? ( Comma parameter )* BracketRight Newline -> ( Global )? DefFct dataType ( BracketSquareLeft )? ( LiteralNumber )? ( BracketSquareRight )? $name BracketLeft ( parameter )* BracketRight Newline )
			// KrlParser.g:177:3: ( Global )? DefFct dataType ( BracketSquareLeft LiteralNumber BracketSquareRight )? name= Id BracketLeft ( parameter )? ( Comma parameter )* BracketRight Newline
			{
			// KrlParser.g:177:3: ( Global )?
			int alt9=2;
				int LA9_0 = input.LA(1);

				if ((LA9_0==Global))
				{
					alt9=1;
				}
			switch (alt9)
			{
			case 1:
				// KrlParser.g:177:3: Global
				{
				// Global is optional and consumed only when it is the next token, as in
				// programSignature.
				Global15=(IToken)Match(input,Global,Follow._Global_in_functionSignature4469); 
				stream_Global.Add(Global15);


				}
				break;

			}

			DefFct16=(IToken)Match(input,DefFct,Follow._DefFct_in_functionSignature4472); 
			stream_DefFct.Add(DefFct16);

			PushFollow(Follow._dataType_in_functionSignature4474);
			// DefFct must be followed directly by a dataType subtree, the declared return type.
			dataType17 = dataType();
			PopFollow();

			stream_dataType.Add(dataType17.Tree);
			// KrlParser.g:177:28: ( BracketSquareLeft LiteralNumber BracketSquareRight )?
			int alt10=2;
				int LA10_0 = input.LA(1);

				// An array size is parsed only when the next token is BracketSquareLeft. After
				// that, LiteralNumber and BracketSquareRight must both follow, so the three are
				// matched together or not at all.
				if ((LA10_0==BracketSquareLeft))
				{
					alt10=1;
				}
			switch (alt10)
			{
			case 1:
				// KrlParser.g:177:29: BracketSquareLeft LiteralNumber BracketSquareRight
				{
				BracketSquareLeft18=(IToken)Match(input,BracketSquareLeft,Follow._BracketSquareLeft_in_functionSignature4477); 
				stream_BracketSquareLeft.Add(BracketSquareLeft18);

				LiteralNumber19=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_functionSignature4479); 
				stream_LiteralNumber.Add(LiteralNumber19);

				BracketSquareRight20=(IToken)Match(input,BracketSquareRight,Follow._BracketSquareRight_in_functionSignature4481); 
				stream_BracketSquareRight.Add(BracketSquareRight20);


				}
				break;

			}

			// The name is captured in the label name and in stream_Id, but the rewrite emits it
			// through stream_name, built from the label.
			name=(IToken)Match(input,Id,Follow._Id_in_functionSignature4487); 
			stream_Id.Add(name);

			BracketLeft21=(IToken)Match(input,BracketLeft,Follow._BracketLeft_in_functionSignature4489); 
			stream_BracketLeft.Add(BracketLeft21);

			// KrlParser.g:177:88: ( parameter )?
			int alt12=2;
				int LA12_0 = input.LA(1);

				// As in programSignature, a first parameter is tried only on Id, so an empty list
				// goes straight to the comma loop and then BracketRight.
				if ((LA12_0==Id))
				{
					alt12=1;
				}
			switch (alt12)
			{
			case 1:
				// KrlParser.g:177:88: parameter
				{
				PushFollow(Follow._parameter_in_functionSignature4491);
				parameter22 = parameter();
				PopFollow();

				stream_parameter.Add(parameter22.Tree);

				}
				break;

			}

			// KrlParser.g:177:99: ( Comma parameter )*
			try
			{
				// The loop consumes Comma parameter pairs until the next token is not Comma; for (
				// x , y ) it runs once, for y.
				while (true)
				{
					int alt11=2;
					try
					{
						int LA11_0 = input.LA(1);

						if ((LA11_0==Comma))
						{
							alt11=1;
						}


					}
					finally
					{
					}
					switch (alt11)
					{
					case 1:
						// KrlParser.g:177:100: Comma parameter
						{
						Comma23=(IToken)Match(input,Comma,Follow._Comma_in_functionSignature4495); 
						stream_Comma.Add(Comma23);

						PushFollow(Follow._parameter_in_functionSignature4497);
						parameter24 = parameter();
						PopFollow();

						stream_parameter.Add(parameter24.Tree);

						}
						break;

					default:
						goto loop11;
					}
				}

				loop11:
					;

			}
			finally
			{
			}

			// Closing bracket and Newline are required to end the header line.
			BracketRight25=(IToken)Match(input,BracketRight,Follow._BracketRight_in_functionSignature4501); 
			stream_BracketRight.Add(BracketRight25);

			Newline26=(IToken)Match(input,Newline,Follow._Newline_in_functionSignature4503); 
			stream_Newline.Add(Newline26);



			{
			// AST REWRITE
			// elements:          Global, DefFct, parameter, BracketSquareRight, LiteralNumber, dataType, BracketSquareLeft, BracketLeft, Newline, name, BracketRight
			// token labels:      name
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			if (retval != null) retval.Tree = root_0; else retval.Tree = null;
			// stream_name wraps the single name token so that the rewrite can emit it as $name.
			RewriteRuleTokenStream stream_name = new RewriteRuleTokenStream(adaptor, "token name",name);
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			// No BecomeRoot follows: every element is added directly to the nil root_0, so the
			// header stays a nil-rooted list with at least six children. When a caller adds it as
			// a child, its elements are spliced into the caller's node.
			root_0 = (object)adaptor.Nil();
			// 179:3: -> ( Global )? DefFct dataType ( BracketSquareLeft )? ( LiteralNumber )? ( BracketSquareRight )? $name BracketLeft ( parameter )* BracketRight Newline
			{
				// KrlParser.g:180:6: ( Global )?
				if ( stream_Global.HasNext )
				{
					// Emitted only if Global was matched; stream_DefFct and stream_dataType always
					// hold one item each.
					adaptor.AddChild(root_0, stream_Global.NextNode());

				}
				stream_Global.Reset();
				adaptor.AddChild(root_0, stream_DefFct.NextNode());
				adaptor.AddChild(root_0, stream_dataType.NextTree());
				// KrlParser.g:180:31: ( BracketSquareLeft )?
				if ( stream_BracketSquareLeft.HasNext )
				{
					// Each bracket and the number are emitted independently if present. Because
					// they are matched as a group, either all three appear or none. For an array
					// size the sequence is DefFct, dataType, BracketSquareLeft, LiteralNumber,
					// BracketSquareRight, then the name.
					adaptor.AddChild(root_0, stream_BracketSquareLeft.NextNode());

				}
				stream_BracketSquareLeft.Reset();
				// KrlParser.g:180:51: ( LiteralNumber )?
				if ( stream_LiteralNumber.HasNext )
				{
					adaptor.AddChild(root_0, stream_LiteralNumber.NextNode());

				}
				stream_LiteralNumber.Reset();
				// KrlParser.g:180:67: ( BracketSquareRight )?
				if ( stream_BracketSquareRight.HasNext )
				{
					adaptor.AddChild(root_0, stream_BracketSquareRight.NextNode());

				}
				stream_BracketSquareRight.Reset();
				// The name follows the optional size, then BracketLeft, every parameter subtree in
				// order, BracketRight and Newline; Comma tokens are dropped.
				adaptor.AddChild(root_0, stream_name.NextNode());
				adaptor.AddChild(root_0, stream_BracketLeft.NextNode());
				// KrlParser.g:180:93: ( parameter )*
				while ( stream_parameter.HasNext )
				{
					adaptor.AddChild(root_0, stream_parameter.NextTree());

				}
				stream_parameter.Reset();
				adaptor.AddChild(root_0, stream_BracketRight.NextNode());
				adaptor.AddChild(root_0, stream_Newline.NextNode());

			}

			retval.Tree = root_0;
			}

			}

			retval.Stop = input.LT(-1);

			// With several children, the nil root is kept as it is, so the returned tree is the
			// flat list rather than a single node.
			retval.Tree = (object)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input,re);
			// On failure the list is replaced by one error node spanning the tokens consumed so
			// far.
			retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

			}
		finally
		{
		}
		return retval;
	}



}

}
