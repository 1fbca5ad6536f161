/*
 * Recognizes an If-expression-Then line, a run of statements, an optional Else line with its own
 * statements, and a closing EndIf line, then rebuilds what it matched into one IfStatement tree.
 * Matching and rewriting are separate phases. While matching, each token and sub-rule result is
 * put into a rewrite stream or collected into list_thenstmts or list_elseStmts, and afterwards the
 * rewrite pulls them out again in a fixed shape. A RecognitionException from any step is reported,
 * recovered from, and turned into an error node that covers the tokens consumed so far.
 */
namespace  BelneVel.Krl2.SyntaxTree 
{
 using System; using System.Collections.Generic; using Antlr.Runtime; using Antlr.Runtime.Tree; using IList 		= System.Collections.IList;

public partial class KrlTreeParser : Parser {

    	[GrammarRule("ifStatement")]
    	public AstParserRuleReturnScope<object, IToken> ifStatement()
   	    {
   	        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
   		    // Start is the first token of the rule; together with Stop it later gives the token
   		    // span of the result tree or the error node.
   		    retval.Start = input.LT(1);
    		object root_0 = null;

    		IToken If1 = null;
    		IToken Then2 = null;
    		IToken Else3 = null;
    		IToken EndIf4 = null;
    		List<Object> list_thenstmts = null;
    		List<Object> list_elseStmts = null;
        AstParserRuleReturnScope<object, IToken> expression1 =default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> firstNewline5 =default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> programStmt6 =default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> secondNewline7 =default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> programStmt8 =default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> lastNewline9 =default(AstParserRuleReturnScope<object, IToken>);
     // These streams keep matched tokens and sub-rule trees in match order, so the rewrite below
     // can take them back one by one with NextNode or NextTree.
     RewriteRuleTokenStream stream_EndIf=new RewriteRuleTokenStream(adaptor,"token EndIf");
     RewriteRuleTokenStream stream_Else=new RewriteRuleTokenStream(adaptor,"token Else");
     RewriteRuleTokenStream stream_Then=new RewriteRuleTokenStream(adaptor,"token Then");
     RewriteRuleTokenStream stream_If=new RewriteRuleTokenStream(adaptor,"token If");
     RewriteRuleSubtreeStream stream_newline=new RewriteRuleSubtreeStream(adaptor,"rule newline");
     RewriteRuleSubtreeStream stream_expression=new RewriteRuleSubtreeStream(adaptor,"rule expression");
     RewriteRuleSubtreeStream stream_programStmt=new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
    try 
    	{
    		{
    		// When Match cannot recover in place it throws a RecognitionException, which the catch
    		// block at the end handles.
    		If1=(IToken)Match(input,If,Follow._If_in_ifStatement8101); 
    		stream_If.Add(If1);

    		// Each sub-rule call is wrapped in PushFollow and PopFollow so error recovery inside
    		// it knows which tokens may follow; the two calls must stay paired.
    		PushFollow(Follow._expression_in_ifStatement8103);
    		expression1 = expression();
    		PopFollow();

    		stream_expression.Add(expression1.Tree);
    		Then2=(IToken)Match(input,Then,Follow._Then_in_ifStatement8105); 
    		stream_Then.Add(Then2);

    		PushFollow(Follow._newline_in_ifStatement8110);
    		firstNewline5 = newline();
    		PopFollow();

    		stream_newline.Add(firstNewline5.Tree);
    		do 
    		{
    			// alt61 starts at 2, meaning "leave the loop", and becomes 1 only when the next
    			// token is one the code accepts as the start of a statement, judged from a single
    			// token of lookahead.
    			int alt61 = 2;
    			try
    			{
    				int LA61_0 = input.LA(1);
    				if ( ((LA61_0 >= 8 && LA61_0 <= 9) || (LA61_0 >= AsyCancel && LA61_0 <= AsyStop) || LA61_0 == Bool || (LA61_0 >= Brake && LA61_0 <= BrakeF) || (LA61_0 >= Cast_From && LA61_0 <= Channel) || (LA61_0 >= Char && LA61_0 <= Circ) || LA61_0 == 73 || LA61_0 == 76 || (LA61_0 >= Confirm && LA61_0 <= ConstVelStart) || LA61_0 == 83 || LA61_0 == 85 || (LA61_0 >= Cread && LA61_0 <= Cwrite) || LA61_0 == 92 || LA61_0 == 102 || LA61_0 == 122 || LA61_0 == 130 || (LA61_0 >= Ext && LA61_0 <= ExtP) || (LA61_0 >= Extfct && LA61_0 <= ExtfctP) || LA61_0 == For || (LA61_0 >= Global && LA61_0 <= Goto) || LA61_0 == 165 || LA61_0 == 169 || LA61_0 == If || LA61_0 == 175 || (LA61_0 >= Int && LA61_0 <= Interrupt) || (LA61_0 >= Lin && LA61_0 <= LinRel) || LA61_0 == 197 || LA61_0 == 202 || LA61_0 == 209 || LA61_0 == 216 || (LA61_0 >= Ptp && LA61_0 <= Ptp_Spline) || LA61_0 == Pulse || (LA61_0 >= Real && LA61_0 <= Repeat) || (LA61_0 >= Resume && LA61_0 <= Return) || (LA61_0 >= SCirc && LA61_0 <= SPtpRel) || LA61_0 == 256 || LA61_0 == 261 || LA61_0 == 265 || LA61_0 == Stop || LA61_0 == 270 || (LA61_0 >= Switch && LA61_0 <= Swrite) || (LA61_0 >= TimeBlockEnd && LA61_0 <= TimeBlockStart) || LA61_0 == 284 || LA61_0 == 297 || LA61_0 == While) )
    				{
    					alt61 = 1;
    				}


    			}
    			finally
    			{
    			}
    			// Any token outside the set ends the loop. If that happens on the first pass,
    			// list_thenstmts stays null and the Then branch later gets an empty Statements
    			// node.
    			if ( alt61 != 1 )
    			{
    			    break;
    			}
    			PushFollow(Follow._programStmt_in_ifStatement8114);
    			programStmt6 = programStmt();
    			PopFollow();

    			stream_programStmt.Add(programStmt6.Tree);
    			// The list is created on the first statement only, so a null list stands for zero
    			// statements.
    			if ( list_thenstmts == null ) list_thenstmts = new List<object>();
    			list_thenstmts.Add(programStmt6.Tree);
    		} while (true);

    		// Whether an Else part follows is decided by the single next token: Else selects case
    		// 1, anything else skips straight to EndIf.
    		int alt63 = 2;
    		try
    		{
    		    int LA63_0 = input.LA(1);

    		    if ( (LA63_0 == Else) )
    		    {
    		        alt63 = 1;
    		    }
    		}
    		finally
    		{
    		}
    		switch (alt63) 
    		{
    		    case 1 :
    		        {
    		        Else3=(IToken)Match(input,Else,Follow._Else_in_ifStatement8118); 
    		        stream_Else.Add(Else3);

    		        PushFollow(Follow._newline_in_ifStatement8122);
    		        secondNewline7 = newline();
    		        PopFollow();

    		        stream_newline.Add(secondNewline7.Tree);
    		        do 
    		        {
    		        	// Same lookahead test as the Then loop, here filling list_elseStmts.
    		        	int alt62 = 2;
    		        	try
    		        	{
    		        		int LA62_0 = input.LA(1);
    		        		if ( ((LA62_0 >= 8 && LA62_0 <= 9) || (LA62_0 >= AsyCancel && LA62_0 <= AsyStop) || LA62_0 == Bool || (LA62_0 >= Brake && LA62_0 <= BrakeF) || (LA62_0 >= Cast_From && LA62_0 <= Channel) || (LA62_0 >= Char && LA62_0 <= Circ) || LA62_0 == 73 || LA62_0 == 76 || (LA62_0 >= Confirm && LA62_0 <= ConstVelStart) || LA62_0 == 83 || LA62_0 == 85 || (LA62_0 >= Cread && LA62_0 <= Cwrite) || LA62_0 == 92 || LA62_0 == 102 || LA62_0 == 122 || LA62_0 == 130 || (LA62_0 >= Ext && LA62_0 <= ExtP) || (LA62_0 >= Extfct && LA62_0 <= ExtfctP) || LA62_0 == For || (LA62_0 >= Global && LA62_0 <= Goto) || LA62_0 == 165 || LA62_0 == 169 || LA62_0 == If || LA62_0 == 175 || (LA62_0 >= Int && LA62_0 <= Interrupt) || (LA62_0 >= Lin && LA62_0 <= LinRel) || LA62_0 == 197 || LA62_0 == 202 || LA62_0 == 209 || LA62_0 == 216 || (LA62_0 >= Ptp && LA62_0 <= Ptp_Spline) || LA62_0 == Pulse || (LA62_0 >= Real && LA62_0 <= Repeat) || (LA62_0 >= Resume && LA62_0 <= Return) || (LA62_0 >= SCirc && LA62_0 <= SPtpRel) || LA62_0 == 256 || LA62_0 == 261 || LA62_0 == 265 || LA62_0 == Stop || LA62_0 == 270 || (LA62_0 >= Switch && LA62_0 <= Swrite) || (LA62_0 >= TimeBlockEnd && LA62_0 <= TimeBlockStart) || LA62_0 == 284 || LA62_0 == 297 || LA62_0 == While) )
    		        		{
    		        			alt62 = 1;
    		        		}


    		        	}
    		        	finally
    		        	{
    		        	}
    		        	if ( alt62 != 1 )
    		        	{
    		        	    break;
    		        	}
    		        	PushFollow(Follow._programStmt_in_ifStatement8126);
    		        	programStmt8 = programStmt();
    		        	PopFollow();

    		        	stream_programStmt.Add(programStmt8.Tree);
    		        	if ( list_elseStmts == null ) list_elseStmts = new List<object>();
    		        	list_elseStmts.Add(programStmt8.Tree);
    		        } while (true);


    		        }
    		        break;

    		}

    		// EndIf is required whether or not an Else part was matched.
    		EndIf4=(IToken)Match(input,EndIf,Follow._EndIf_in_ifStatement8131); 
    		stream_EndIf.Add(EndIf4);

    		PushFollow(Follow._newline_in_ifStatement8135);
    		lastNewline9 = newline();
    		PopFollow();

    		stream_newline.Add(lastNewline9.Tree);


    		// AST REWRITE
    		retval.Tree = root_0;
    		// Each labeled result gets its own stream so the rewrite can place it by name. When no
    		// Else was matched, secondNewline7 is null and this stream starts empty.
    		RewriteRuleSubtreeStream stream_secondNewline=new RewriteRuleSubtreeStream(adaptor, "rule secondNewline", secondNewline7!=null ? secondNewline7.Tree : null);
    		RewriteRuleSubtreeStream stream_firstNewline=new RewriteRuleSubtreeStream(adaptor, "rule firstNewline", firstNewline5!=null ? firstNewline5.Tree : null);
    		RewriteRuleSubtreeStream stream_lastNewline=new RewriteRuleSubtreeStream(adaptor, "rule lastNewline", lastNewline9!=null ? lastNewline9.Tree : null);
    		RewriteRuleSubtreeStream stream_retval=new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    		// A null list gives a stream with no elements, which the loops and the test at the
    		// Else block below rely on.
    		RewriteRuleSubtreeStream stream_elseStmts=new RewriteRuleSubtreeStream(adaptor, "token elseStmts",list_elseStmts);
    		RewriteRuleSubtreeStream stream_thenstmts=new RewriteRuleSubtreeStream(adaptor, "token thenstmts",list_thenstmts);
    		root_0 = (object)adaptor.Nil();
    		{
    			{
    			object root_1 = (object)adaptor.Nil();
    			// An imaginary IfStatement node, made from the token type alone, becomes the root
    			// of the whole result.
    			root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(IfStatement, "IfStatement"), root_1);
    			{
    			object root_2 = (object)adaptor.Nil();
    			// The If token becomes the root of the first child, with the condition, Then, the
    			// first newline and a Statements node as its children in that order.
    			root_2 = (object)adaptor.BecomeRoot(stream_If.NextNode(), root_2);
    			adaptor.AddChild(root_2, stream_expression.NextTree());
    			adaptor.AddChild(root_2, stream_Then.NextNode());
    			adaptor.AddChild(root_2, stream_firstNewline.NextTree());
    			{
    			object root_3 = (object)adaptor.Nil();
    			// The Statements node is created even when there are no statements, so the Then
    			// branch always has the same number of children.
    			root_3 = (object)adaptor.BecomeRoot((object)adaptor.Create(Statements, "Statements"), root_3);
    			while ( stream_thenstmts.HasNext )
    			{
    				adaptor.AddChild(root_3, stream_thenstmts.NextTree());

    			}
    			// Reset sets the stream's read position back to its start after the loop has
    			// drained it.
    			stream_thenstmts.Reset();

    			adaptor.AddChild(root_2, root_3);
    			}

    			adaptor.AddChild(root_1, root_2);
    			}
    			// The Else subtree is built only if one of its streams has an element. For "IF x
    			// THEN ... ENDIF" with no Else, the Else stream, secondNewline and elseStmts are
    			// all empty, so the IfStatement root gets just two children: the If subtree and
    			// the EndIf subtree.
    			if ( stream_secondNewline.HasNext || stream_elseStmts.HasNext || stream_Else.HasNext )
    			{
    				{
    				object root_2 = (object)adaptor.Nil();
    				// The Else token becomes the root, followed by its newline and a Statements
    				// node holding the Else-branch trees.
    				root_2 = (object)adaptor.BecomeRoot(stream_Else.NextNode(), root_2);
    				adaptor.AddChild(root_2, stream_secondNewline.NextTree());
    				{
    				object root_3 = (object)adaptor.Nil();
    				root_3 = (object)adaptor.BecomeRoot((object)adaptor.Create(Statements, "Statements"), root_3);
    				while ( stream_elseStmts.HasNext )
    				{
    					adaptor.AddChild(root_3, stream_elseStmts.NextTree());

    				}
    				stream_elseStmts.Reset();

    				adaptor.AddChild(root_2, root_3);
    				}

    				adaptor.AddChild(root_1, root_2);
    				}

    			}
    			stream_secondNewline.Reset();
    			stream_elseStmts.Reset();
    			stream_Else.Reset();
    			{
    			object root_2 = (object)adaptor.Nil();
    			// The closing subtree has the EndIf token as its root and the trailing newline as
    			// its only child.
    			root_2 = (object)adaptor.BecomeRoot(stream_EndIf.NextNode(), root_2);
    			adaptor.AddChild(root_2, stream_lastNewline.NextTree());

    			adaptor.AddChild(root_1, root_2);
    			}

    			// root_0 is a nil node whose single child is the IfStatement tree.
    			adaptor.AddChild(root_0, root_1);
    			}

    		}

    		retval.Tree = root_0;

    		}

    		// LT(-1) is the last token consumed, which ends the trailing newline, so the rule's
    		// span runs from If to that point.
    		retval.Stop = input.LT(-1);

    		// With the standard tree adaptor, post-processing unwraps a nil root that holds one
    		// child, so the returned tree is the IfStatement node itself.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

    	}
    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    		// After Recover has skipped tokens, the error node covers everything from Start to the
    		// last consumed token, and the caller gets it in place of a tree.
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

    	}
    	finally 
    	{
        }
        return retval;
    }
}
} // namespace  BelneVel.Krl2.SyntaxTree 
