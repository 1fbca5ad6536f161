/*
 * Parser rules for a counted FOR loop, a GOTO jump, a goto label and an endless LOOP block. Each
 * rule reads tokens from the shared input stream and rebuilds them into an AST through the shared
 * adaptor. Every rule follows the same path: record the start token, match tokens and call
 * sub-rules while collecting them into rewrite streams, then assemble a tree rooted at a keyword
 * token or an imaginary node and stamp it with its start and stop tokens. forStatement and
 * loopStmt call programStmt repeatedly for their bodies, so loops nest by recursion. On a
 * RecognitionException each rule reports it, resynchronizes the input and returns an error node
 * instead of rethrowing.
 */
namespace BelneVel.Krl2.SyntaxTree
{

using System;
using Antlr.Runtime;


using Antlr.Runtime.Tree;

    public partial class KrlTreeParser : Parser
    {
    	/// <summary>
    	/// Matches For, a start assignment, To, an end expression, an optional step clause (Id, an
    	/// optional Plus or Minus, then LiteralNumber), a newline, zero or more body statements,
    	/// EndFor and a closing newline. The resulting tree is a For root whose children are
    	/// ForFrom(assignment), To, the end expression, the optional Id subtree, the first newline,
    	/// each body statement in order, EndFor and the closing newline.
    	/// </summary>
    	[GrammarRule("forStatement")]
    	public AstParserRuleReturnScope<object, IToken> forStatement()
    	{
    		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    		// LT(1) is the first token this rule will consume. Together with Stop it gives the
    		// token range stamped on the result tree, and it also marks where an error node
    		// begins.
    		retval.Start = input.LT(1);

    		object root_0 = null;

    		IToken For156 = null;
    		IToken To158 = null;
    		IToken Id159 = null;
    		IToken Plus160 = null;
    		IToken Minus161 = null;
    		IToken LiteralNumber162 = null;
    		IToken EndFor165 = null;
    		AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment157 = null;
    		AstParserRuleReturnScope<object, IToken> newline163 = null;
    		AstParserRuleReturnScope<object, IToken> programStmt164 = null;
    		AstParserRuleReturnScope<object, IToken> newline166 = null;
    		AstParserRuleReturnScope<object, IToken> addition166 = null;

    		// Each matched token or sub-rule tree is added to its stream, so the rewrite below can
    		// pull the elements back out in a new order and shape.
    		RewriteRuleTokenStream stream_For = new RewriteRuleTokenStream(adaptor, "token For");
    		RewriteRuleTokenStream stream_EndFor = new RewriteRuleTokenStream(adaptor, "token EndFor");
    		RewriteRuleTokenStream stream_To = new RewriteRuleTokenStream(adaptor, "token To");
    		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
    		RewriteRuleTokenStream stream_Plus = new RewriteRuleTokenStream(adaptor, "token Plus");
    		RewriteRuleTokenStream stream_Minus = new RewriteRuleTokenStream(adaptor, "token Minus");
    		RewriteRuleTokenStream stream_LiteralNumber = new RewriteRuleTokenStream(adaptor, "token LiteralNumber");
    		RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
    		RewriteRuleSubtreeStream stream_assignStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor, "rule assignStmtWithoutComment");
    		RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
    		RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
    		try 
    		{
    			{
    			For156=(IToken)Match(input,For,Follow._For_in_forStatement8221); 
    			stream_For.Add(For156);

    			PushFollow(Follow._assignStmtWithoutComment_in_forStatement8225);
    			assignStmtWithoutComment157 = assignStmtWithoutComment();
    			PopFollow();

    			stream_assignStmtWithoutComment.Add(assignStmtWithoutComment157.Tree);
    			To158=(IToken)Match(input,To,Follow._To_in_forStatement8227); 
    			stream_To.Add(To158);

    			PushFollow(Follow._addition_in_forStatement8229);
    			addition166 = addition();
    			PopFollow();

    			stream_addition.Add(addition166.Tree);
    			// One token of lookahead decides the optional step clause. Only an Id right after
    			// the end expression enters it; any other token skips it and leaves the Id, sign
    			// and number streams empty.
    			int alt42 = 2;
    			int LA42_0 = input.LA(1);
    			if ( (LA42_0 == Id) )
    			{
    				alt42 = 1;
    			}
    			switch (alt42) 
    			{
    			    case 1 :
    			        {
    			        	Id159=(IToken)Match(input,Id,Follow._Id_in_forStatement8232); 
    			        	stream_Id.Add(Id159);


    			        	// alt41 stays 3 when neither Plus nor Minus follows the Id. In that
    			        	// case no sign is matched and LiteralNumber must come straight after
    			        	// the Id.
    			        	int alt41 = 3;
    			        	int LA41_0 = input.LA(1);
    			        	if ( (LA41_0 == Plus) )
    			        	{
    			        		alt41 = 1;
    			        	}
    			        	else if ( (LA41_0 == Minus) )
    			        	{
    			        		alt41 = 2;
    			        	}
    			        	switch (alt41) 
    			        	{
    			        	    case 1 :
    			        	        {
    			        	        	// Plus is collected, but the rewrite never reads
    			        	        	// stream_Plus. So a step written with Plus and one written
    			        	        	// without a sign produce the same subtree.
    			        	        	Plus160=(IToken)Match(input,Plus,Follow._Plus_in_forStatement8235); 
    			        	        	stream_Plus.Add(Plus160);


    			        	        }
    			        	        break;
    			        	    case 2 :
    			        	        {
    			        	        	Minus161=(IToken)Match(input,Minus,Follow._Minus_in_forStatement8237); 
    			        	        	stream_Minus.Add(Minus161);


    			        	        }
    			        	        break;

    			        	}


    			        	LiteralNumber162=(IToken)Match(input,LiteralNumber,Follow._LiteralNumber_in_forStatement8241); 
    			        	stream_LiteralNumber.Add(LiteralNumber162);


    			        }
    			        break;

    			}

    			PushFollow(Follow._newline_in_forStatement8247);
    			newline163 = newline();
    			PopFollow();

    			stream_newline.Add(newline163.Tree);
    			// Keeps calling programStmt while the next token is in the set of types that can
    			// begin a statement; some of those types appear only as numbers. Any other token,
    			// such as EndFor, stops the loop, so an empty body is accepted.
    			do 
    			{
    			    int alt43 = 2;
    			    int LA43_0 = input.LA(1);
    			    if ( ((LA43_0 >= 8 && LA43_0 <= 9) || (LA43_0 >= AsyCancel && LA43_0 <= AsyStop) || LA43_0 == Bool || (LA43_0 >= Brake && LA43_0 <= BrakeF) || (LA43_0 >= Cast_From && LA43_0 <= Channel) || (LA43_0 >= Char && LA43_0 <= Circ) || LA43_0 == 73 || LA43_0 == 76 || (LA43_0 >= Confirm && LA43_0 <= ConstVelStart) || LA43_0 == 83 || LA43_0 == 85 || (LA43_0 >= Cread && LA43_0 <= Cwrite) || LA43_0 == 92 || LA43_0 == 102 || LA43_0 == 122 || LA43_0 == 130 || (LA43_0 >= Ext && LA43_0 <= ExtP) || (LA43_0 >= Extfct && LA43_0 <= ExtfctP) || LA43_0 == For || (LA43_0 >= Global && LA43_0 <= Goto) || LA43_0 == 165 || LA43_0 == Id || LA43_0 == 173 || LA43_0 == 175 || (LA43_0 >= Int && LA43_0 <= Interrupt) || (LA43_0 >= Lin && LA43_0 <= LinRel) || LA43_0 == Loop || LA43_0 == 202 || LA43_0 == 209 || LA43_0 == 216 || (LA43_0 >= Ptp && LA43_0 <= Ptp_Spline) || LA43_0 == Pulse || (LA43_0 >= Real && LA43_0 <= Repeat) || (LA43_0 >= Resume && LA43_0 <= Return) || (LA43_0 >= SCirc && LA43_0 <= SPtpRel) || LA43_0 == 256 || LA43_0 == 261 || LA43_0 == 265 || LA43_0 == Stop || LA43_0 == 270 || (LA43_0 >= Switch && LA43_0 <= Swrite) || (LA43_0 >= TimeBlockEnd && LA43_0 <= TimeBlockStart) || LA43_0 == 284 || LA43_0 == 297 || LA43_0 == While) )
    			    {
    			        alt43 = 1;
    			    }


    			    if (alt43 != 1)
    			    {
    			        break;
    			    }

    			    PushFollow(Follow._programStmt_in_forStatement8249);
    			    programStmt164 = programStmt();
    			    PopFollow();

    			    stream_programStmt.Add(programStmt164.Tree);
    			} while (true);

    			// EndFor must come next; by this point the body loop has consumed every statement
    			// before it.
    			EndFor165=(IToken)Match(input,EndFor,Follow._EndFor_in_forStatement8252); 
    			stream_EndFor.Add(EndFor165);

    			PushFollow(Follow._newline_in_forStatement8256);
    			newline166 = newline();
    			PopFollow();

    			stream_newline.Add(newline166.Tree);


    			// AST REWRITE
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    			// Each newline result gets its own named stream, so the first newline is placed
    			// after the loop header and the second after EndFor.
    			RewriteRuleSubtreeStream stream_endforNewline = new RewriteRuleSubtreeStream(adaptor, "rule endforNewline", newline166!=null ? newline166.Tree : null);
    			RewriteRuleSubtreeStream stream_forFrom = new RewriteRuleSubtreeStream(adaptor, "rule forFrom", assignStmtWithoutComment157!=null ? assignStmtWithoutComment157.Tree : null);
    			RewriteRuleSubtreeStream stream_forNewline = new RewriteRuleSubtreeStream(adaptor, "rule forNewline", newline163!=null ? newline163.Tree : null);

    			// root_0 starts as a nil list node. The For subtree is added to it, and
    			// RulePostProcessing later reduces that list to its single child.
    			root_0 = adaptor.Nil();
    			{
    				{
    				object root_1 = (object)adaptor.Nil();
    				// The matched For token itself becomes the root node of the subtree.
    				root_1 = (object)adaptor.BecomeRoot(stream_For.NextNode(), root_1);

    				{
    				object root_2 = (object)adaptor.Nil();
    				// ForFrom is an imaginary node created here rather than read from input. It
    				// wraps the start assignment as For's first child.
    				root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(ForFrom, "ForFrom"), root_2);

    				adaptor.AddChild(root_2, stream_forFrom.NextTree());

    				adaptor.AddChild(root_1, root_2);
    				}

    				adaptor.AddChild(root_1, stream_To.NextNode());
    				adaptor.AddChild(root_1, stream_addition.NextTree());
    				// This is true only when the step clause was matched, because the clause
    				// always contains an Id. For example, a step of Id, Minus and 2 gives
    				// Id(Minus, 2), while Id followed by 2 gives Id(2).
    				if ( stream_LiteralNumber.HasNext || stream_Id.HasNext || stream_Minus.HasNext )
    				{
    					{
    					object root_2 = (object)adaptor.Nil();
    					root_2 = (object)adaptor.BecomeRoot(stream_Id.NextNode(), root_2);

    					if ( stream_Minus.HasNext )
    					{
    						adaptor.AddChild(root_2, stream_Minus.NextNode());

    					}
    					stream_Minus.Reset();
    					adaptor.AddChild(root_2, stream_LiteralNumber.NextNode());

    					adaptor.AddChild(root_1, root_2);
    					}

    				}
    				// The resets rewind the cursors of the optional streams once that optional
    				// part has been emitted, as the rewrite does after each optional or repeated
    				// element.
    				stream_LiteralNumber.Reset();
    				stream_Id.Reset();
    				stream_Minus.Reset();
    				adaptor.AddChild(root_1, stream_forNewline.NextTree());
    				// Body statements are appended in source order. With an empty body, the first
    				// newline is followed directly by EndFor.
    				while ( stream_programStmt.HasNext )
    				{
    					adaptor.AddChild(root_1, stream_programStmt.NextTree());

    				}
    				stream_programStmt.Reset();
    				adaptor.AddChild(root_1, stream_EndFor.NextNode());
    				adaptor.AddChild(root_1, stream_endforNewline.NextTree());

    				adaptor.AddChild(root_0, root_1);
    				}

    			}

    			// LT(-1) is the last token consumed, which closes the rule's token range.
    			retval.Tree = root_0;retval.Stop = input.LT(-1);

    			// RulePostProcessing reduces the nil root holding one child to that child, so the
    			// returned tree is the For node itself. SetTokenBoundaries then records the start
    			// and stop tokens on it.
    			retval.Tree = adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    			}

    		}

    			catch (RecognitionException re) 
    		{
    			// On the error path the rule reports the error, skips input to a resynchronization
    			// point, and returns an error node covering Start through the last consumed token.
    			// The caller therefore still receives a tree, though Stop is left unset.
    			ReportError(re);
    			Recover(input,re);
    			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

    		}
    		finally 
    		{
            }
            return retval;
        }
    	// $ANTLR end "forStatement"



    	[GrammarRule("gotoStatement")]
    	public AstParserRuleReturnScope<object, IToken> gotoStatement()
    	{
    		// Matches Goto, an Id and a newline. It rebuilds them as the Goto token with the Id
    		// and the newline tree as its two children, in that order.
    		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    		retval.Start = input.LT(1);

    		object root_0 = null;

    		IToken Goto168 = null;
    		IToken Id169 = null;
    		AstParserRuleReturnScope<object, IToken> newline170 = null;

    		RewriteRuleTokenStream stream_Goto = new RewriteRuleTokenStream(adaptor, "token Goto");
    		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
    		RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
    		try 
    		{
    			{
    			// Goto is matched first with no lookahead decision inside this rule, and it
    			// becomes the root in the rewrite.
    			Goto168=(IToken)Match(input,Goto,Follow._Goto_in_gotoStatement8323); 
    			stream_Goto.Add(Goto168);

    			Id169=(IToken)Match(input,Id,Follow._Id_in_gotoStatement8325); 
    			stream_Id.Add(Id169);

    			PushFollow(Follow._newline_in_gotoStatement8327);
    			newline170 = newline();
    			PopFollow();

    			stream_newline.Add(newline170.Tree);


    			// AST REWRITE
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			root_0 = adaptor.Nil();
    			{
    				{
    				object root_1 = (object)adaptor.Nil();
    				// The Id is the first child of Goto, so the jump target can always be read at
    				// child index 0.
    				root_1 = (object)adaptor.BecomeRoot(stream_Goto.NextNode(), root_1);

    				adaptor.AddChild(root_1, stream_Id.NextNode());
    				adaptor.AddChild(root_1, stream_newline.NextTree());

    				adaptor.AddChild(root_0, root_1);
    				}

    			}

    			// Stop is the last token consumed, the newline's final token; the pair gives the
    			// tree its source span.
    			retval.Tree = root_0;retval.Stop = input.LT(-1);

    			retval.Tree = adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    			}

    		}

    			catch (RecognitionException re) 
    		{
    			// Same error path as the FOR rule: report, resynchronize, and return an error node
    			// from Start to the last consumed token.
    			ReportError(re);
    			Recover(input,re);
    			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

    		}
    		finally 
    		{
            }
            return retval;
        }
    	// $ANTLR end "gotoStatement"



    	[GrammarRule("gotoLabel")]
    	private AstParserRuleReturnScope<object, IToken> gotoLabel()
    	{
    		// Private rule that matches an Id, then Colon, then a newline. The rewrite roots them
    		// under an imaginary GotoLabel node with the Id and newline tree as children, and the
    		// Colon is left out of the tree.
    		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    		retval.Start = input.LT(1);

    		object root_0 = null;

    		IToken Id172 = null;
    		IToken Colon173 = null;
    		AstParserRuleReturnScope<object, IToken> newline174 = null;

    		RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
    		RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
    		RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
    		try 
    		{
    			{
    			Id172=(IToken)Match(input,Id,Follow._Id_in_gotoLabel8365); 
    			stream_Id.Add(Id172);

    			// Colon is required after the Id, yet nothing emits stream_Colon. A label X
    			// therefore yields GotoLabel(X, newline).
    			Colon173=(IToken)Match(input,Colon,Follow._Colon_in_gotoLabel8367); 
    			stream_Colon.Add(Colon173);

    			PushFollow(Follow._newline_in_gotoLabel8369);
    			newline174 = newline();
    			PopFollow();

    			stream_newline.Add(newline174.Tree);


    			// AST REWRITE
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			root_0 = adaptor.Nil();
    			{
    				{
    				object root_1 = (object)adaptor.Nil();
    				// GotoLabel is created from a token type rather than from input, so the
    				// subtree is marked as a label even though its Id carries the name.
    				root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(GotoLabel, "GotoLabel"), root_1);

    				adaptor.AddChild(root_1, stream_Id.NextNode());
    				adaptor.AddChild(root_1, stream_newline.NextTree());

    				adaptor.AddChild(root_0, root_1);
    				}

    			}

    			// The range runs from the label's Id to the end of its newline.
    			retval.Tree = root_0;retval.Stop = input.LT(-1);

    			retval.Tree = adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    			}

    		}

    			catch (RecognitionException re) 
    		{
    			// A failed label match returns an error node spanning the tokens consumed so far
    			// instead of throwing.
    			ReportError(re);
    			Recover(input,re);
    			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

    		}
    		finally 
    		{
            }
            return retval;
        }
    	// $ANTLR end "gotoLabel"



    	[GrammarRule("loopStmt")]
    	public AstParserRuleReturnScope<object, IToken> loopStmt()
    	{
    		// Matches Loop, a newline, zero or more body statements, EndLoop and a newline. The
    		// tree is the Loop token with each body statement and then EndLoop as children. Unlike
    		// forStatement, both newline trees are matched and collected but left out of the
    		// result.
    		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    		retval.Start = input.LT(1);

    		object root_0 = null;

    		IToken Loop175 = null;
    		IToken EndLoop177 = null;
    		AstParserRuleReturnScope<object, IToken> newline176 = null;
    		AstParserRuleReturnScope<object, IToken> programStmt178 = null;
    		AstParserRuleReturnScope<object, IToken> newline179 = null;

    		RewriteRuleTokenStream stream_Loop = new RewriteRuleTokenStream(adaptor, "token Loop");
    		RewriteRuleTokenStream stream_EndLoop = new RewriteRuleTokenStream(adaptor, "token EndLoop");
    		RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
    		RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
    		try 
    		{
    			{
    			Loop175=(IToken)Match(input,Loop,Follow._Loop_in_loopStmt8412); 
    			stream_Loop.Add(Loop175);

    			PushFollow(Follow._newline_in_loopStmt8414);
    			newline176 = newline();
    			PopFollow();

    			stream_newline.Add(newline176.Tree);
    			// Uses the same statement-start test as the FOR body; a token outside the set ends
    			// the body. An input of Loop, newline, EndLoop, newline gives Loop(EndLoop).
    			do 
    			{
    			    int alt44 = 2;
    			    int LA44_0 = input.LA(1);
    			    if ( ((LA44_0 >= 8 && LA44_0 <= 9) || (LA44_0 >= AsyCancel && LA44_0 <= AsyStop) || LA44_0 == Bool || (LA44_0 >= Brake && LA44_0 <= BrakeF) || (LA44_0 >= Cast_From && LA44_0 <= Channel) || (LA44_0 >= Char && LA44_0 <= Circ) || LA44_0 == 73 || LA44_0 == 76 || (LA44_0 >= Confirm && LA44_0 <= ConstVelStart) || LA44_0 == 83 || LA44_0 == 85 || (LA44_0 >= Cread && LA44_0 <= Cwrite) || LA44_0 == 92 || LA44_0 == 102 || LA44_0 == 122 || LA44_0 == 130 || (LA44_0 >= Ext && LA44_0 <= ExtP) || (LA44_0 >= Extfct && LA44_0 <= ExtfctP) || LA44_0 == For || (LA44_0 >= Global && LA44_0 <= Goto) || LA44_0 == 165 || LA44_0 == Id || LA44_0 == 173 || LA44_0 == 175 || (LA44_0 >= Int && LA44_0 <= Interrupt) || (LA44_0 >= Lin && LA44_0 <= LinRel) || LA44_0 == Loop || LA44_0 == 202 || LA44_0 == 209 || LA44_0 == 216 || (LA44_0 >= Ptp && LA44_0 <= Ptp_Spline) || LA44_0 == Pulse || (LA44_0 >= Real && LA44_0 <= Repeat) || (LA44_0 >= Resume && LA44_0 <= Return) || (LA44_0 >= SCirc && LA44_0 <= SPtpRel) || LA44_0 == 256 || LA44_0 == 261 || LA44_0 == 265 || LA44_0 == Stop || LA44_0 == 270 || (LA44_0 >= Switch && LA44_0 <= Swrite) || (LA44_0 >= TimeBlockEnd && LA44_0 <= TimeBlockStart) || LA44_0 == 284 || LA44_0 == 297 || LA44_0 == While) )
    			    {
    			        alt44 = 1;
    			    }


    			    if (alt44 != 1)
    			    {
    			        break;
    			    }

    			    PushFollow(Follow._programStmt_in_loopStmt8416);
    			    programStmt178 = programStmt();
    			    PopFollow();

    			    stream_programStmt.Add(programStmt178.Tree);
    			} while (true);

    			// After the body loop stops, the next token must be EndLoop; a label, a For or a
    			// Goto would already have been taken as a statement.
    			EndLoop177=(IToken)Match(input,EndLoop,Follow._EndLoop_in_loopStmt8419); 
    			stream_EndLoop.Add(EndLoop177);

    			PushFollow(Follow._newline_in_loopStmt8421);
    			newline179 = newline();
    			PopFollow();

    			stream_newline.Add(newline179.Tree);


    			// AST REWRITE
    			retval.Tree = root_0;
    			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    			root_0 = adaptor.Nil();
    			{
    				{
    				object root_1 = (object)adaptor.Nil();
    				// The Loop token becomes the root, with no wrapper node, since the loop has no
    				// header expression.
    				root_1 = (object)adaptor.BecomeRoot(stream_Loop.NextNode(), root_1);

    				// Body statements are appended in source order, one child each.
    				while ( stream_programStmt.HasNext )
    				{
    					adaptor.AddChild(root_1, stream_programStmt.NextTree());

    				}
    				stream_programStmt.Reset();
    				// EndLoop is always added last, so even an empty loop has exactly one child.
    				adaptor.AddChild(root_1, stream_EndLoop.NextNode());

    				adaptor.AddChild(root_0, root_1);
    				}

    			}

    			retval.Tree = root_0;retval.Stop = input.LT(-1);

    			// Reduces the nil root to the Loop node and stamps it with the Start and Stop
    			// tokens.
    			retval.Tree = adaptor.RulePostProcessing(root_0);
    			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    			}

    		}

    			catch (RecognitionException re) 
    		{
    			// Same error path as the other rules here: report, resynchronize, and return an
    			// error node so the caller still gets a result.
    			ReportError(re);
    			Recover(input,re);
    			retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

    		}
    		finally 
    		{
            }
            return retval;
        }
    	// $ANTLR end "loopStmt"

    }
}
