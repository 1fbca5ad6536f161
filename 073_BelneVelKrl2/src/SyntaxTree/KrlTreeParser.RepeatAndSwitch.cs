#pragma warning disable 168, 169, 219, 414
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.SyntaxTree {

public partial class KrlTreeParser : Parser {

    /// <summary>
    /// Matches Repeat, a newline, any number of statements, Until, a condition and a closing
    /// newline, and returns the tree RepeatStatement(Repeat(newline), Statements(stmt...),
    /// Until(condition, newline)) in retval.Tree.
    /// </summary>
    [GrammarRule("repeatStatement")]
    public Antlr.Runtime.AstParserRuleReturnScope<object, IToken> repeatStatement()
    {   
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // The first unconsumed token is the start boundary of the result tree, and also of the
        // error node if parsing fails.
        retval.Start = (IToken)input.LT(1);

        object root_0 = null;

        IToken Repeat170 = null;
        IToken Until173 = null;
        AstParserRuleReturnScope<object, IToken> newline171 = null;
        AstParserRuleReturnScope<object, IToken> newline175 = null;
        AstParserRuleReturnScope<object, IToken> programStmt172 = null;
        AstParserRuleReturnScope<object, IToken> expression174 = null;

        // Each matched token or sub-rule tree is queued in one of these streams so the rewrite
        // below can pull it back out; NextNode and NextTree hand items back in the order they were
        // added.
        RewriteRuleTokenStream stream_Repeat = new RewriteRuleTokenStream(adaptor, "token Repeat");
        RewriteRuleTokenStream stream_Until = new RewriteRuleTokenStream(adaptor, "token Until");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        try 
    	{
    	    // KRL2.g:377:14: ( Repeat repeatNewline= newline ( programStmt )* Until expression untilNewline= newline -> ^( RepeatStatement ^( Repeat $repeatNewline) ^( Statements ( programStmt )* ) ^( Until expression $untilNewline) ) )
    	    // KRL2.g:377:19: Repeat repeatNewline= newline ( programStmt )* Until expression untilNewline= newline
    	    {
    	    	// Match throws RecognitionException when the next token isn't Repeat, which jumps
    	    	// straight to the catch block.
    	    	Repeat170=(IToken)Match(input,Repeat,Follow._Repeat_in_repeatStatement8468); 
    	    	stream_Repeat.Add(Repeat170);

    	    	// The follow set pushed before each nested rule call tells error recovery which
    	    	// tokens may come next; PopFollow must run after the call to keep the stack
    	    	// balanced.
    	    	PushFollow(Follow._newline_in_repeatStatement8472);
    	    	newline171 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline171.Tree);
    	    	// KRL2.g:377:34: ( programStmt )*
    	    	while (true)
    	    	{
    	    	    // The value 2 means leave the loop; it becomes 1 only when the lookahead token
    	    	    // can start a statement.
    	    	    int alt78 = 2;
    	    	    try 
    	    	    {
    	    	    	int LA78_0 = input.LA(1);

    	    	    	// A single lookahead token decides whether another statement follows.
    	    	    	// Newline and Comment are in the set, so blank and comment lines become
    	    	    	// body statements, and Repeat is in it, so loops can nest. The first token
    	    	    	// outside the set ends the body, and the next step then demands Until.
    	    	    	if ( (LA78_0 >= 8 && LA78_0 <= 9) || (LA78_0 >= AsyCancel && LA78_0 <= AsyStop) || LA78_0 == Bool || (LA78_0 >= Brake && LA78_0 <= BrakeF)
    	    	    	    || (LA78_0 >= Cast_From && LA78_0 <= Channel) || (LA78_0 >= Char && LA78_0 <= Circ) || LA78_0 == 73 || LA78_0 == Comment
    	    	    	    || (LA78_0 >= Confirm && LA78_0 <= ConstVelStart) || LA78_0 == 83 || LA78_0 == 85 || (LA78_0 >= Cread && LA78_0 <= Cwrite)
    	    	    	    || LA78_0 == 92 || LA78_0 == 102 || LA78_0 == 122 || LA78_0 == 130 || (LA78_0 >= Ext && LA78_0 <= ExtP)
    	    	    	    || (LA78_0 >= Extfct && LA78_0 <= ExtfctP) || LA78_0 == For || (LA78_0 >= Global && LA78_0 <= Goto)
    	    	    	    || LA78_0 == 165 || LA78_0 == 169 || LA78_0 == 173 || LA78_0 == 175 || (LA78_0 >= Int && LA78_0 <= Interrupt)
    	    	    	    || (LA78_0 >= Lin && LA78_0 <= LinRel) || LA78_0 == 197 || LA78_0 == 202 || LA78_0 == Newline || LA78_0 == 216
    	    	    	    || (LA78_0 >= Ptp && LA78_0 <= Ptp_Spline) || LA78_0 == Pulse || (LA78_0 >= Real && LA78_0 <= Repeat)
    	    	    	    || (LA78_0 >= Resume && LA78_0 <= Return) || (LA78_0 >= SCirc && LA78_0 <= SPtpRel)
    	    	    	    || LA78_0 == 256 || LA78_0 == 261 || LA78_0 == 265 || LA78_0 == Stop || LA78_0 == 270
    	    	    	    || (LA78_0 >= Switch && LA78_0 <= Swrite) || (LA78_0 >= TimeBlockEnd && LA78_0 <= TimeBlockStart)
    	    	    	    || LA78_0 == 284 || LA78_0 == 297 || LA78_0 == While ) {
    	    	    	    alt78 = 1;
    	    	    	}

    	    	    }
    	    	    finally 	
    	    	    {
    	    	    }
    	    	    if (alt78 != 1)
    	    	        break;

    	    	    // KRL2.g:377:35: programStmt
    	    	    PushFollow(Follow._programStmt_in_repeatStatement8474);
    	    	    // Each statement's tree is queued in order. The loop may run zero times, which
    	    	    // gives an empty body.
    	    	    programStmt172 = programStmt();
    	    	    PopFollow();

    	    	    stream_programStmt.Add(programStmt172.Tree);
    	    	}

    	    	// A body that stopped on any token other than Until fails here with a
    	    	// RecognitionException.
    	    	Until173=(IToken)Match(input,Until,Follow._Until_in_repeatStatement8477); 
    	    	stream_Until.Add(Until173);

    	    	PushFollow(Follow._expression_in_repeatStatement8479);
    	    	expression174 = expression();
    	    	PopFollow();

    	    	stream_expression.Add(expression174.Tree);
    	    	PushFollow(Follow._newline_in_repeatStatement8484);
    	    	newline175 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline175.Tree);


    	    	// AST REWRITE
    	    	// elements:          Repeat, Until, programStmt, expression, repeatNewline, untilNewline
    	    	// rule labels:       retval, repeatNewline, untilNewline
    	    	retval.Tree = root_0;
    	    	// The shared newline stream holds both newline trees without telling them apart,
    	    	// so the rewrite uses these per-label streams to put the first newline under
    	    	// Repeat and the second under Until.
    	    	RewriteRuleSubtreeStream stream_repeatNewline = new RewriteRuleSubtreeStream(adaptor, "rule repeatNewline", newline171 != null ? newline171.Tree : null);
    	    	RewriteRuleSubtreeStream stream_untilNewline = new RewriteRuleSubtreeStream(adaptor, "rule untilNewline", newline175 != null ? newline175.Tree : null);
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	// Nil is a childless placeholder root; BecomeRoot later makes a real node the
    	    	// parent of whatever the nil collected.
    	    	root_0 = (object)adaptor.Nil();
    	    	// 378:13: -> ^( RepeatStatement ^( Repeat $repeatNewline) ^( Statements ( programStmt )* ) ^( Until expression $untilNewline) )
    	    	{
    	    	    // KRL2.g:381:17: ^( RepeatStatement ^( Repeat $repeatNewline) ^( Statements ( programStmt )* ) ^( Until expression $untilNewline) )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    // RepeatStatement is an imaginary node built from the token type and text
    	    	    // alone, with no input token behind it.
    	    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(RepeatStatement, "RepeatStatement"), root_1);

    	    	    // KRL2.g:382:21: ^( Repeat $repeatNewline)
    	    	    {
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    // NextNode builds a fresh node from the matched Repeat token, so the tree
    	    	    // keeps its text and source position.
    	    	    root_2 = (object)adaptor.BecomeRoot(stream_Repeat.NextNode(), root_2);

    	    	    adaptor.AddChild(root_2, stream_repeatNewline.NextTree());

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }
    	    	    // KRL2.g:383:21: ^( Statements ( programStmt )* )
    	    	    {
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    // The Statements node is emitted even with no body; e.g. Repeat, newline,
    	    	    // Until x, newline gives a Statements node with zero children.
    	    	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(Statements, "Statements"), root_2);

    	    	    // KRL2.g:383:38: ( programStmt )*
    	    	    while ( stream_programStmt.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_2, stream_programStmt.NextTree());

    	    	    }
    	    	    // Reset rewinds the stream so it could be read again; the children already
    	    	    // added stay in the tree.
    	    	    stream_programStmt.Reset();

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }
    	    	    // KRL2.g:384:21: ^( Until expression $untilNewline)
    	    	    {
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    root_2 = (object)adaptor.BecomeRoot(stream_Until.NextNode(), root_2);

    	    	    adaptor.AddChild(root_2, stream_expression.NextTree());
    	    	    adaptor.AddChild(root_2, stream_untilNewline.NextTree());

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    // LT(-1) is the last token consumed, which ends the closing newline, and it becomes
    	    // the stop boundary.
    	    retval.Stop = (IToken)input.LT(-1);

    		// RulePostProcessing collapses a nil root holding one child to that child, so the
    		// caller receives the RepeatStatement node itself rather than a nil wrapper.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		// Records the start and stop token indexes on the tree so later passes can map the
    		// node back to its source text.
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re) 
    	{
            // ReportError records the error, and Recover skips tokens until one in the pushed
            // follow sets, so the enclosing rule can carry on parsing.
            ReportError(re);
            Recover(input,re);
    	// The error node spans from Start to the last consumed token, including any tokens skipped
    	// by Recover, and replaces any partly built tree.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }

    /// <summary>
    /// Matches Switch, a selector expression, its newline, extra comment or blank lines, any Case
    /// clauses, an optional Default clause with statements, then EndSwitch and a newline. It
    /// returns a tree rooted at the Switch token whose children keep that source order.
    /// </summary>
    [GrammarRule("switchStatement")]
    public Antlr.Runtime.AstParserRuleReturnScope<object, IToken> switchStatement()
    {   
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = (IToken)input.LT(1);

        object root_0 = null;

        IToken Switch176 = null;
        IToken Default179 = null;
        IToken EndSwitch181 = null;
        // Holds the Default clause's statement trees. It stays null when there's no Default clause
        // or the clause has no statements, and a null list yields an empty rewrite stream.
        List<object> list_defaultStmts = null;
        AstParserRuleReturnScope<object, IToken> switchNewline177 = null;
        AstParserRuleReturnScope<object, IToken> afterSwitchNewline178 = null;
        AstParserRuleReturnScope<object, IToken> newline180 = null;
        AstParserRuleReturnScope<object, IToken> endswitchNewline182 = null;
        AstParserRuleReturnScope<object, IToken> expression183 = null;
        AstParserRuleReturnScope<object, IToken> switchCaseStmt184 = null;
        AstParserRuleReturnScope<object, IToken> programStmt185 = null;
        RewriteRuleTokenStream stream_Switch = new RewriteRuleTokenStream(adaptor, "token Switch");
        RewriteRuleTokenStream stream_Default = new RewriteRuleTokenStream(adaptor, "token Default");
        RewriteRuleTokenStream stream_EndSwitch = new RewriteRuleTokenStream(adaptor, "token EndSwitch");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_switchCaseStmt = new RewriteRuleSubtreeStream(adaptor, "rule switchCaseStmt");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor, "rule programStmt");
        try 
    	{
    	    // KRL2.g:404:14: ( Switch expression switchNewline ( afterSwitchNewline )* ( switchCaseStmt )* ( Default defaultNewline ( programStmt )* )? EndSwitch endswitchNewline -> ^( Switch expression switchNewline ( afterSwitchNewline )* ( switchCaseStmt )* ^( Default ( programStmt )* )? ^( EndSwitch endswitchNewline ) ) )
    	    // KRL2.g:404:22: Switch expression switchNewline ( afterSwitchNewline )* ( switchCaseStmt )* ( Default defaultNewline ( programStmt )* )? EndSwitch endswitchNewline
    	    {
    	    	Switch176=(IToken)Match(input,Switch,Follow._Switch_in_switchStatement8547); 
    	    	stream_Switch.Add(Switch176);

    	    	PushFollow(Follow._expression_in_switchStatement8549);
    	    	expression183 = expression();
    	    	PopFollow();

    	    	stream_expression.Add(expression183.Tree);
    	    	PushFollow(Follow._newline_in_switchStatement8553);
    	    	switchNewline177 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(switchNewline177.Tree);
    	    	// KRL2.g:405:13: ( afterSwitchNewline )*
    	    	while (true)
    	    	{
    	    	    int alt79 = 2;
    	    	    try 
    	    	    {
    	    	    	int LA79_0 = input.LA(1);

    	    	    	// Only a Comment or Newline token starts another filler line; any other
    	    	    	// token moves on to the case clauses.
    	    	    	if ( (LA79_0 == Comment || LA79_0 == Newline) ) {
    	    	    	    alt79 = 1;
    	    	    	}

    	    	    }
    	    	    finally 	
    	    	    {
    	    	    }
    	    	    if (alt79 != 1)
    	    	        break;

    	    	    // KRL2.g:0:0: afterSwitchNewline
    	    	    PushFollow(Follow._newline_in_switchStatement8557);
    	    	    // Each filler line is parsed with the same newline rule that ends the Switch
    	    	    // line.
    	    	    afterSwitchNewline178 = newline();
    	    	    PopFollow();

    	    	    stream_newline.Add(afterSwitchNewline178.Tree);
    	    	}

    	    	// KRL2.g:405:33: ( switchCaseStmt )*
    	    	while (true)
    	    	{
    	    	    int alt80 = 2;
    	    	    try 
    	    	    {
    	    	    	int LA80_0 = input.LA(1);

    	    	    	// Each Case token begins a clause that switchCaseStmt parses in full; the
    	    	    	// loop stops at Default, EndSwitch or any other token.
    	    	    	if ( (LA80_0 == Case) ) {
    	    	    	    alt80 = 1;
    	    	    	}

    	    	    }
    	    	    finally 	
    	    	    {
    	    	    }
    	    	    if (alt80 != 1)
    	    	        break;

    	    	    // KRL2.g:405:33: switchCaseStmt
    	    	    PushFollow(Follow._switchCaseStmt_in_switchStatement8560);
    	    	    switchCaseStmt184 = switchCaseStmt();
    	    	    PopFollow();

    	    	    stream_switchCaseStmt.Add(switchCaseStmt184.Tree);
    	    	}

    	    	// KRL2.g:405:49: ( Default defaultNewline ( programStmt )* )?
    	    	int alt82 = 2;
    	    	try 
    	    	{
    	    	    int LA82_0 = input.LA(1);

    	    	    // The Default clause is taken only when the next token is Default; otherwise
    	    	    // alt82 stays 2 and parsing goes straight on to EndSwitch.
    	    	    if ( (LA82_0 == Default) ) {
    	    	        alt82 = 1;
    	    	    }
    	    	}
    	    	finally 	
    	    	{
    	    	}
    	    	switch (alt82) 
    	    	{
    	    	    case 1 :
    	    	        // KRL2.g:405:50: Default defaultNewline ( programStmt )*
    	    	        {
    	    	        	Default179=(IToken)Match(input,Default,Follow._Default_in_switchStatement8564); 
    	    	        	stream_Default.Add(Default179);

    	    	        	PushFollow(Follow._newline_in_switchStatement8567);
    	    	        	newline180 = newline();
    	    	        	PopFollow();

    	    	        	// This newline goes only into the shared newline stream, which the
    	    	        	// rewrite never reads, so it doesn't appear in the final tree.
    	    	        	stream_newline.Add(newline180.Tree);
    	    	        	// KRL2.g:405:73: ( programStmt )*
    	    	        	while (true)
    	    	        	{
    	    	        	    int alt81 = 2;
    	    	        	    try 
    	    	        	    {
    	    	        	    	int LA81_0 = input.LA(1);

    	    	        	    	// This uses the same statement-start set as the repeat body,
    	    	        	    	// so blank, comment and nested statements are taken; the first
    	    	        	    	// token outside the set ends the Default statements.
    	    	        	    	if ( (LA81_0 >= 8 && LA81_0 <= 9) || (LA81_0 >= AsyCancel && LA81_0 <= AsyStop) || LA81_0 == Bool || (LA81_0 >= Brake && LA81_0 <= BrakeF)
    	    	        	    	    || (LA81_0 >= Cast_From && LA81_0 <= Channel) || (LA81_0 >= Char && LA81_0 <= Circ) || LA81_0 == 73 || LA81_0 == Comment
    	    	        	    	    || (LA81_0 >= Confirm && LA81_0 <= ConstVelStart) || LA81_0 == 83 || LA81_0 == 85 || (LA81_0 >= Cread && LA81_0 <= Cwrite)
    	    	        	    	    || LA81_0 == 92 || LA81_0 == 102 || LA81_0 == 122 || LA81_0 == 130 || (LA81_0 >= Ext && LA81_0 <= ExtP)
    	    	        	    	    || (LA81_0 >= Extfct && LA81_0 <= ExtfctP) || LA81_0 == For || (LA81_0 >= Global && LA81_0 <= Goto)
    	    	        	    	    || LA81_0 == 165 || LA81_0 == 169 || LA81_0 == 173 || LA81_0 == 175 || (LA81_0 >= Int && LA81_0 <= Interrupt)
    	    	        	    	    || (LA81_0 >= Lin && LA81_0 <= LinRel) || LA81_0 == 197 || LA81_0 == 202 || LA81_0 == Newline || LA81_0 == 216
    	    	        	    	    || (LA81_0 >= Ptp && LA81_0 <= Ptp_Spline) || LA81_0 == Pulse || (LA81_0 >= Real && LA81_0 <= Repeat)
    	    	        	    	    || (LA81_0 >= Resume && LA81_0 <= Return) || (LA81_0 >= SCirc && LA81_0 <= SPtpRel)
    	    	        	    	    || LA81_0 == 256 || LA81_0 == 261 || LA81_0 == 265 || LA81_0 == Stop || LA81_0 == 270
    	    	        	    	    || (LA81_0 >= Switch && LA81_0 <= Swrite) || (LA81_0 >= TimeBlockEnd && LA81_0 <= TimeBlockStart)
    	    	        	    	    || LA81_0 == 284 || LA81_0 == 297 || LA81_0 == While ) {
    	    	        	    	    alt81 = 1;
    	    	        	    	}

    	    	        	    }
    	    	        	    finally 	
    	    	        	    {
    	    	        	    }
    	    	        	    if (alt81 != 1)
    	    	        	        break;

    	    	        	    // KRL2.g:0:0: programStmt
    	    	        	    PushFollow(Follow._programStmt_in_switchStatement8571);
    	    	        	    programStmt185 = programStmt();
    	    	        	    PopFollow();

    	    	        	    stream_programStmt.Add(programStmt185.Tree);
    	    	        	    if (list_defaultStmts == null) list_defaultStmts = new List<object>();
    	    	        	    // The tree is queued twice, in the statement stream and in this
    	    	        	    // list, and only the list feeds the Default subtree in the
    	    	        	    // rewrite.
    	    	        	    list_defaultStmts.Add(programStmt185.Tree);
    	    	        	}

    	    	        }
    	    	        break;

    	    	}

    	    	// EndSwitch is required whether or not a Default clause appeared; if it is
    	    	// missing, a RecognitionException is raised and handled in the catch block.
    	    	EndSwitch181=(IToken)Match(input,EndSwitch,Follow._EndSwitch_in_switchStatement8576); 
    	    	stream_EndSwitch.Add(EndSwitch181);

    	    	PushFollow(Follow._newline_in_switchStatement8580);
    	    	endswitchNewline182 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(endswitchNewline182.Tree);


    	    	// AST REWRITE
    	    	// elements:          Switch, expression, switchNewline, afterSwitchNewline, switchCaseStmt, Default, EndSwitch, endswitchNewline
    	    	// rule labels:       retval, afterSwitchNewline, switchNewline, endswitchNewline
    	    	// rule list labels:  defaultStmts
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_afterSwitchNewline = new RewriteRuleSubtreeStream(adaptor, "rule afterSwitchNewline", afterSwitchNewline178 != null ? afterSwitchNewline178.Tree : null);
    	    	RewriteRuleSubtreeStream stream_switchNewline = new RewriteRuleSubtreeStream(adaptor, "rule switchNewline", switchNewline177 != null ? switchNewline177.Tree : null);
    	    	RewriteRuleSubtreeStream stream_endswitchNewline = new RewriteRuleSubtreeStream(adaptor, "rule endswitchNewline", endswitchNewline182 != null ? endswitchNewline182.Tree : null);
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);
    	    	// Reads list_defaultStmts, so with no Default statements this stream reports no
    	    	// elements.
    	    	RewriteRuleSubtreeStream stream_defaultStmts = new RewriteRuleSubtreeStream(adaptor, "token defaultStmts",list_defaultStmts);

    	    	root_0 = (object)adaptor.Nil();
    	    	// 405:86: -> ^( Switch expression switchNewline ( afterSwitchNewline )* ( switchCaseStmt )* ^( Default ( programStmt )* )? ^( EndSwitch endswitchNewline ) )
    	    	{
    	    	    // KRL2.g:406:17: ^( Switch expression switchNewline ( afterSwitchNewline )* ( switchCaseStmt )* ^( Default ( programStmt )* )? ^( EndSwitch endswitchNewline ) )
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    // The Switch token itself becomes the root, with the selector expression and
    	    	    // switchNewline as its first two children.
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Switch.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_expression.NextTree());
    	    	    adaptor.AddChild(root_1, stream_switchNewline.NextTree());
    	    	    // KRL2.g:407:28: ( afterSwitchNewline )*
    	    	    while ( stream_afterSwitchNewline.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_afterSwitchNewline.NextTree());

    	    	    }
    	    	    stream_afterSwitchNewline.Reset();
    	    	    // KRL2.g:408:28: ( switchCaseStmt )*
    	    	    while ( stream_switchCaseStmt.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_switchCaseStmt.NextTree());

    	    	    }
    	    	    stream_switchCaseStmt.Reset();
    	    	    // KRL2.g:409:28: ^( Default ( programStmt )* )?
    	    	    if ( stream_defaultStmts.HasNext || stream_Default.HasNext )
    	    	    {
    	    	        // KRL2.g:409:39: ^( Default ( programStmt )* )
    	    	        {
    	    	        object root_2 = (object)adaptor.Nil();
    	    	        root_2 = (object)adaptor.BecomeRoot(stream_Default.NextNode(), root_2);

    	    	        // KRL2.g:409:50: ( programStmt )*
    	    	        while ( stream_defaultStmts.HasNext )
    	    	        {
    	    	            adaptor.AddChild(root_2, stream_defaultStmts.NextTree());

    	    	        }
    	    	        stream_defaultStmts.Reset();

    	    	        adaptor.AddChild(root_1, root_2);
    	    	        }

    	    	    }
    	    	    stream_defaultStmts.Reset();
    	    	    stream_Default.Reset();
    	    	    // KRL2.g:410:28: ^( EndSwitch endswitchNewline )
    	    	    {
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    // The EndSwitch node wrapping its newline is always the last child of the
    	    	    // Switch root.
    	    	    root_2 = (object)adaptor.BecomeRoot(stream_EndSwitch.NextNode(), root_2);

    	    	    adaptor.AddChild(root_2, stream_endswitchNewline.NextTree());

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    retval.Stop = (IToken)input.LT(-1);

    		// As in repeatStatement, the nil root holding one child collapses to the Switch-rooted
    		// tree before the token boundaries are set.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

        catch (RecognitionException re) 
    	{
            // Errors are reported, recovered from and replaced by an error node, so the caller
            // still gets a return value rather than an exception.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        finally 
    	{
        }
        return retval;
    }


}
} // namespace BelneVel.Krl2.SyntaxTree
#pragma warning restore 168, 169, 219, 414
