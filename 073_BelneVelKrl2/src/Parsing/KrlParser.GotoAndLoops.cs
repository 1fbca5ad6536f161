/*
 * Recognises four statement forms from the token stream and builds an AST subtree for each: a jump
 * (Goto, name, newline), a label (name, colon, newline), an endless block (Loop … EndLoop) and a
 * post-tested block (Repeat … Until condition). Each rule method records its first token, then
 * matches tokens in order and calls nested rules (programStmt, expression) for the parts that are
 * not single tokens. It pushes the matched pieces into rewrite streams, and a rewrite step then
 * assembles them into the tree shape that is returned. The methods share the parser's input
 * stream, tree adaptor and follow-set stack, which nested calls push and pop around each sub-rule.
 * On a RecognitionException a rule reports it, resynchronises and returns an error node spanning
 * the tokens it consumed, so callers always get a result object rather than an exception.
 */
using System;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


	using Antlr.Runtime.Tree;

using TimeSpan = System.TimeSpan;

	using System.IO;
using System.Collections.Generic;


namespace BelneVel.Krl2.Parsing {


public partial class KrlParser : Parser
{

    [GrammarRule("gotoStatement")]
    public AstParserRuleReturnScope<object, IToken> gotoStatement()
    {
        // Start is the first token before anything is consumed; it later bounds both the finished
        // tree and any error node.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Goto1 = null;
        IToken Id2 = null;
        IToken Newline3 = null;

        // Matched tokens are held in these streams so the rewrite step can take them out again in
        // a different arrangement from the input order.
        RewriteRuleTokenStream stream_Goto = new RewriteRuleTokenStream(adaptor, "token Goto");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");

        try 
    	{
            {
            	// Match consumes the next token only if its type is Goto; otherwise it throws, and
            	// control jumps to the catch block below without running the rewrite.
            	Goto1=(IToken)Match(input,Goto,Follow._Goto_in_gotoStatement7494);  
            	stream_Goto.Add(Goto1);

            	Id2=(IToken)Match(input,Id,Follow._Id_in_gotoStatement7496);  
            	stream_Id.Add(Id2);

            	Newline3=(IToken)Match(input,Newline,Follow._Newline_in_gotoStatement7498);  
            	stream_Newline.Add(Newline3);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval =
            	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// Nil makes an empty list node, and BecomeRoot lifts the Goto token above it,
            	// giving a tree shaped like (Goto label Newline).
            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot(stream_Goto.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}


            	retval.Tree = root_0;

            }

            // LT(-1) is the last consumed token, here the trailing Newline, so the subtree's token
            // range covers the whole statement.
            retval.Stop = input.LT(-1);

            // RulePostProcessing collapses the nil wrapper when it holds a single child, so
            // callers receive the Goto-rooted node itself rather than a list.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	
        }

        catch (RecognitionException re) 
    	{
            // Recover skips input toward a token that can follow this rule, and the error node
            // spans from Start to whatever was last consumed, which may be Start itself.
            ReportError(re);
            Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "gotoStatement"


    [GrammarRule("gotoLabel")]
    public AstParserRuleReturnScope<object, IToken> gotoLabel()
    {
        // Parses a label line of the form name, colon, newline. The colon must be present but is
        // left out of the tree, and the root is a new imaginary GotoLabel node, so "m1:" followed
        // by a newline becomes (GotoLabel m1 Newline).
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Id5 = null;
        IToken Colon6 = null;
        IToken Newline7 = null;

        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Colon = new RewriteRuleTokenStream(adaptor, "token Colon");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");

        try 
    	{
            {
            	Id5=(IToken)Match(input,Id,Follow._Id_in_gotoLabel7537);  
            	stream_Id.Add(Id5);

            	Colon6=(IToken)Match(input,Colon,Follow._Colon_in_gotoLabel7539);  
            	stream_Colon.Add(Colon6);

            	Newline7=(IToken)Match(input,Newline,Follow._Newline_in_gotoLabel7541);  
            	stream_Newline.Add(Newline7);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval =
            	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // The GotoLabel node is created from a token type and text rather than from an
            	    // input token; SetTokenBoundaries later attaches the source range from Start
            	    // to Stop.
            	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(GotoLabel, "GotoLabel"), root_1);

            	    adaptor.AddChild(root_1, stream_Id.NextNode());
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}


            	retval.Tree = root_0;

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
    public AstParserRuleReturnScope<object, IToken> loopStmt()
    {
        // Parses Loop, newline, zero or more statements, EndLoop, newline. The result nests the
        // closing part as its own subtree: (Loop Newline stmt… (EndLoop Newline)).
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Loop8 = null;
        IToken Newline9 = null;
        IToken EndLoop11 = null;
        IToken Newline12 = null;
        // Only the most recent statement result is kept in this variable; every statement tree is
        // also appended to stream_programStmt, which is what the rewrite uses.
        AstParserRuleReturnScope<object, IToken> programStmt10 = null;

        RewriteRuleTokenStream stream_Loop = new RewriteRuleTokenStream(adaptor, "token Loop");
        RewriteRuleTokenStream stream_EndLoop = new RewriteRuleTokenStream(adaptor, "token EndLoop");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        try 
    	{
            {
            	Loop8=(IToken)Match(input,Loop,Follow._Loop_in_loopStmt7584);  
            	stream_Loop.Add(Loop8);

            	Newline9=(IToken)Match(input,Newline,Follow._Newline_in_loopStmt7588);  
            	stream_Newline.Add(Newline9);

            	// One token of lookahead decides whether another statement follows. Any token
            	// outside the set below, such as EndLoop, ends the loop, and the Match after it
            	// must then find EndLoop.
            	do 
            	{
            	    int alt83 = 2;
            	    try 
            	    {
            	        int LA83_0 = input.LA(1);
            	        // The set lists the token types that may begin a programStmt. Newline is
            	        // included, so a bare newline inside the block is handed to programStmt
            	        // instead of ending the loop.
            	        if ( ((LA83_0 >= 8 && LA83_0 <= 9) || (LA83_0 >= AsyCancel && LA83_0 <= AsyStop) || LA83_0 == 33 || LA83_0 == 40 || (LA83_0 >= Cast_From && LA83_0 <= Channel) || (LA83_0 >= Char && LA83_0 <= Circ) || LA83_0 == CircRel || (LA83_0 >= Confirm && LA83_0 <= Continue) || (LA83_0 >= Copen && LA83_0 <= Cwrite) || LA83_0 == 79 || LA83_0 == 87 || LA83_0 == 106 || LA83_0 == 114 || (LA83_0 >= Ext && LA83_0 <= ExtP) || (LA83_0 >= Extfct && LA83_0 <= ExtfctP) || LA83_0 == For || (LA83_0 >= Global && LA83_0 <= Goto) || LA83_0 == 147 || LA83_0 == Id || (LA83_0 >= If && LA83_0 <= Interrupt) || (LA83_0 >= Lin && LA83_0 <= LinRel) || LA83_0 == Loop || LA83_0 == 183 || LA83_0 == Newline || LA83_0 == 197 || LA83_0 == 210 || (LA83_0 >= PtpRel && LA83_0 <= Ptp_Spline) || LA83_0 == Pulse || (LA83_0 >= Real && LA83_0 <= Return) || (LA83_0 >= SCirc && LA83_0 <= SPtpRel) || LA83_0 == 234 || LA83_0 == 238 || LA83_0 == 242 || (LA83_0 >= Stop && LA83_0 <= Struc) || (LA83_0 >= Switch && LA83_0 <= Swrite) || (LA83_0 >= TimeBlockEnd && LA83_0 <= TimeBlockStart) || LA83_0 == 255 || LA83_0 == 268 || LA83_0 == While) )
            	        {
            	            alt83 = 1;
            	        }


            	    }
            	    finally 
            		{
            	    }

            	    if (alt83 != 1)
            	        break;

            	    // Pushing the follow set before the nested call lets error recovery inside
            	    // programStmt know which tokens may come after it; PopFollow restores the
            	    // stack afterwards.
            	    PushFollow(Follow._programStmt_in_loopStmt7590);
            	    programStmt10 = programStmt();
            	    PopFollow();

            	    // programStmt catches its own recognition errors, so an error node can arrive
            	    // here and is added like any other statement tree.
            	    stream_programStmt.Add(programStmt10.Tree);
            	} while (true);

            	EndLoop11=(IToken)Match(input,EndLoop,Follow._EndLoop_in_loopStmt7593);  
            	stream_EndLoop.Add(EndLoop11);

            	Newline12=(IToken)Match(input,Newline,Follow._Newline_in_loopStmt7597);  
            	stream_Newline.Add(Newline12);



            	// AST REWRITE
            	retval.Tree = root_0;
            	// The two newlines are read from separate single-token streams so each one lands
            	// in its own place: the one after Loop goes under Loop, and the one after EndLoop
            	// goes under EndLoop.
            	RewriteRuleTokenStream stream_loopNewline = new RewriteRuleTokenStream(adaptor, "token loopNewline", Newline9);
            	RewriteRuleTokenStream stream_lastNewline = new RewriteRuleTokenStream(adaptor, "token lastNewline", Newline12);
            	RewriteRuleSubtreeStream stream_retval =
            	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot(stream_Loop.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_loopNewline.NextNode());
            	    // Statements are appended in source order; if the block is empty this adds
            	    // nothing and Loop has only its newline and EndLoop children.
            	    while ( stream_programStmt.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_programStmt.NextTree());
            	    }
            	    // Reset rewinds the stream's read position so that it could be read again.
            	    stream_programStmt.Reset();

            	    {
            	    object root_2 = (object)adaptor.Nil();
            	    // EndLoop becomes a nested subtree root holding its own newline, not a sibling
            	    // of the statements.
            	    root_2 = (object)adaptor.BecomeRoot(stream_EndLoop.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_lastNewline.NextNode());

            	    adaptor.AddChild(root_1, root_2);
            	    }

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}


            	retval.Tree = root_0;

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


    [GrammarRule("repeatStatement")]
    public AstParserRuleReturnScope<object, IToken> repeatStatement()
    {
        // Parses Repeat, newline, zero or more statements, Until, a condition expression and a
        // newline. For example, REPEAT, one assignment, then UNTIL a>3 becomes (Repeat Newline
        // stmt (Until expr Newline)).
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Repeat13 = null;
        IToken Newline14 = null;
        IToken Until17 = null;
        IToken Newline18 = null;
        AstParserRuleReturnScope<object, IToken> programStmt15 = null;
        AstParserRuleReturnScope<object, IToken> expression16 = null;

        RewriteRuleTokenStream stream_Repeat = new RewriteRuleTokenStream(adaptor, "token Repeat");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_Until = new RewriteRuleTokenStream(adaptor, "token Until");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        try 
    	{
            {
            	Repeat13=(IToken)Match(input,Repeat,Follow._Repeat_in_repeatStatement7652);  
            	stream_Repeat.Add(Repeat13);

            	Newline14=(IToken)Match(input,Newline,Follow._Newline_in_repeatStatement7656);  
            	stream_Newline.Add(Newline14);

            	do 
            	{
            	    // The statement loop uses the same start-token test as loopStmt; the first
            	    // token not in the set, normally Until, stops it.
            	    int alt84 = 2;
            	    try 
            	    {
            	        int LA84_0 = input.LA(1);
            	        if ( ((LA84_0 >= 8 && LA84_0 <= 9) || (LA84_0 >= AsyCancel && LA84_0 <= AsyStop) || LA84_0 == 33 || LA84_0 == 40 || (LA84_0 >= Cast_From && LA84_0 <= Channel) || (LA84_0 >= Char && LA84_0 <= Circ) || LA84_0 == CircRel || (LA84_0 >= Confirm && LA84_0 <= Continue) || (LA84_0 >= Copen && LA84_0 <= Cwrite) || LA84_0 == 79 || LA84_0 == 87 || LA84_0 == 106 || LA84_0 == 114 || (LA84_0 >= Ext && LA84_0 <= ExtP) || (LA84_0 >= Extfct && LA84_0 <= ExtfctP) || LA84_0 == For || (LA84_0 >= Global && LA84_0 <= Goto) || LA84_0 == 147 || LA84_0 == Id || (LA84_0 >= If && LA84_0 <= Interrupt) || (LA84_0 >= Lin && LA84_0 <= LinRel) || LA84_0 == Loop || LA84_0 == 183 || LA84_0 == Newline || LA84_0 == 197 || LA84_0 == 210 || (LA84_0 >= PtpRel && LA84_0 <= Ptp_Spline) || LA84_0 == Pulse || (LA84_0 >= Real && LA84_0 <= Return) || (LA84_0 >= SCirc && LA84_0 <= SPtpRel) || LA84_0 == 234 || LA84_0 == 238 || LA84_0 == 242 || (LA84_0 >= Stop && LA84_0 <= Struc) || (LA84_0 >= Switch && LA84_0 <= Swrite) || (LA84_0 >= TimeBlockEnd && LA84_0 <= TimeBlockStart) || LA84_0 == 255 || LA84_0 == 268 || LA84_0 == While) )
            	        {
            	            alt84 = 1;
            	        }


            	    }
            	    finally 
            		{
            	    }

            	    if (alt84 != 1)
            	        break;

            	    PushFollow(Follow._programStmt_in_repeatStatement7658);
            	    programStmt15 = programStmt();
            	    PopFollow();

            	    stream_programStmt.Add(programStmt15.Tree);
            	} while (true);

            	// Until is only checked after the loop exits, so a missing Until raises a
            	// RecognitionException here.
            	Until17=(IToken)Match(input,Until,Follow._Until_in_repeatStatement7661);  
            	stream_Until.Add(Until17);

            	// The condition is parsed by the expression rule under its own follow set; its
            	// tree goes into stream_expression for the rewrite.
            	PushFollow(Follow._expression_in_repeatStatement7663);
            	expression16 = expression();
            	PopFollow();

            	stream_expression.Add(expression16.Tree);
            	Newline18=(IToken)Match(input,Newline,Follow._Newline_in_repeatStatement7668);  
            	stream_Newline.Add(Newline18);



            	// AST REWRITE
            	retval.Tree = root_0;
            	// As in loopStmt, the newline after Repeat and the one after the condition come
            	// from separate streams so each goes to its own parent.
            	RewriteRuleTokenStream stream_repeatNewline = new RewriteRuleTokenStream(adaptor, "token repeatNewline", Newline14);
            	RewriteRuleTokenStream stream_untilNewline = new RewriteRuleTokenStream(adaptor, "token untilNewline", Newline18);
            	RewriteRuleSubtreeStream stream_retval =
            	    new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    root_1 = (object)adaptor.BecomeRoot(stream_Repeat.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_repeatNewline.NextNode());
            	    // Every collected statement tree is added under Repeat in order; an empty body
            	    // leaves only the newline and the Until subtree.
            	    while ( stream_programStmt.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_programStmt.NextTree());
            	    }
            	    stream_programStmt.Reset();

            	    {
            	    object root_2 = (object)adaptor.Nil();
            	    // Until becomes the root of the closing subtree, with the condition as its
            	    // first child and its newline second.
            	    root_2 = (object)adaptor.BecomeRoot(stream_Until.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_expression.NextTree());
            	    adaptor.AddChild(root_2, stream_untilNewline.NextNode());

            	    adaptor.AddChild(root_1, root_2);
            	    }

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}


            	retval.Tree = root_0;

            }

            // Stop is the newline after the condition, so the tree's token range runs from Repeat
            // to the end of the Until line.
            retval.Stop = input.LT(-1);

            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	
        }

        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    		// On failure the error node replaces the whole statement, and any partly built
    		// statement trees are dropped.
    		retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        // The returned scope always carries Start and a Tree; Stop is set only on the successful
        // path.
        return retval;
    }
    // $ANTLR end "repeatStatement"

}

}
