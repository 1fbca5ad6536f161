/*
 * Recognizes a SWITCH block from the token stream and builds its syntax tree. switchStmt matches
 * Switch, an expression and a Newline, and skips any extra Newlines. It then calls switchCaseStmt
 * once for each leading Case token, requiring at least one, and optionally takes a Default section
 * of programStmt bodies before requiring EndSwitch and Newline. Each rule first collects its
 * matched tokens and subtrees into rewrite streams, then builds a tree whose root is the keyword
 * token, with the streamed parts as children. On a RecognitionException a rule reports it,
 * resynchronizes and returns an error node instead of throwing, so the calling rule keeps going.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

using System.Collections.Generic;

namespace BelneVel.Krl.Parsing
{

public partial class KrlParser : Parser
{
    // $ANTLR start "switchStmt"
    [GrammarRule("switchStmt")]
    private AstParserRuleReturnScope<object, IToken> switchStmt() // throws RecognitionException [1]
    {   
        // Start is taken before anything is consumed, and Stop after the match. SetTokenBoundaries
        // at 281 uses both to stamp the source token span on the finished tree.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // The tokens are kept in separate locals because the rewrite section at 212-214 builds
        // named single-token streams from them, so it can place each Newline at a fixed position
        // in the tree.
        IToken switchToken = null;
        IToken firstNewlineAfterSwitch = null;
        IToken secondNewlineAfterSwitch = null;
        IToken thirdNewlineAfterSwitch = null;
        IToken defaultToken = null;
        IToken endswitch = null;
        IToken endswitchNewline = null;
        // Stays null until the first default statement is parsed. It feeds stream_defaultStmts at
        // 215, which the rewrite uses in place of stream_programStmt.
        List<object> list_defaultStmts = null;
        AstParserRuleReturnScope<object, IToken> expression8 = null;
        AstParserRuleReturnScope<object, IToken> switchCaseStmt9 = null;
        AstParserRuleReturnScope<object, IToken> defaultStmt = null;

        // Each stream records elements in match order, and the rewrite section later pulls them
        // out with NextNode or NextTree. stream_Newline receives every Newline, but the rewrite
        // reads the per-token streams built at 212-214 instead.
        RewriteRuleTokenStream stream_Switch = new RewriteRuleTokenStream(adaptor,"token Switch");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Default = new RewriteRuleTokenStream(adaptor,"token Default");
        RewriteRuleTokenStream stream_EndSwitch = new RewriteRuleTokenStream(adaptor,"token EndSwitch");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
        RewriteRuleSubtreeStream stream_switchCaseStmt = new RewriteRuleSubtreeStream(adaptor,"rule switchCaseStmt");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
        try 
    	{
            {
            	// Match consumes the token when it has the expected type and otherwise throws a
            	// RecognitionException, which the catch block at the bottom handles. The Follow
            	// set is used by that error recovery.
            	switchToken = (IToken)Match(input,Switch,Follow._Switch_in_switchStmt6570); 
            	stream_Switch.Add(switchToken);

            	// PushFollow and PopFollow bracket every sub-rule call, so that recovery inside
            	// expression knows which tokens may legally follow it here.
            	PushFollow(Follow._expression_in_switchStmt6572);
            	expression8 = expression();
            	PopFollow();

            	stream_expression.Add(expression8.Tree);
            	firstNewlineAfterSwitch = (IToken)Match(input,Newline,Follow._Newline_in_switchStmt6576); 
            	stream_Newline.Add(firstNewlineAfterSwitch);

            	// Consumes zero or more further Newline tokens. Each pass overwrites
            	// secondNewlineAfterSwitch, so with three extra blank lines only the third reaches
            	// stream_afterSwitchNewline at 212.
            	do 
            	{
            	    int alt90 = 2;
            	    try 
            	    {
            	    int LA90_0 = input.LA(1);

            	    if ( (LA90_0 == Newline) )
            	    {
            	        alt90 = 1;
            	    }


            	    }
            	    finally 	
            		{
            	    }
            		switch (alt90) 
            		{
            			case 1 :
            			    {
            			    	secondNewlineAfterSwitch = (IToken)Match(input,Newline,Follow._Newline_in_switchStmt6580); 
            			    	stream_Newline.Add(secondNewlineAfterSwitch);


            			    }
            			    break;

            			default:
            			    goto loop90;
            	    }
            	} while (true);

            	loop90:
            		;	// Stops C# compiler whinging that label 'loop90' has no statements

            	// Counts the parsed cases. The loop may only exit once cnt91 is at least one,
            	// which enforces one-or-more Case sections.
            	int cnt91=0;
            	do 
            	{
            	    int alt91 = 2;
            	    try 
            	    {
            	    int LA91_0 = input.LA(1);

            	    // A single token of lookahead decides whether another case follows: the loop
            	    // continues only while the next token is Case.
            	    if ( (LA91_0 == Case) )
            	    {
            	        alt91 = 1;
            	    }


            	    }
            	    finally 	
            		{
            	    }
            		switch (alt91) 
            		{
            			case 1 :
            			    {
            			    	PushFollow(Follow._switchCaseStmt_in_switchStmt6583);
            			    	switchCaseStmt9 = switchCaseStmt();
            			    	PopFollow();

            			    	stream_switchCaseStmt.Add(switchCaseStmt9.Tree);

            			    }
            			    break;

            			default:
            			    // When the first token after the header Newlines is not Case,
            			    // EarlyExitException is thrown. For example, Switch x Newline Default
            			    // gives cnt91 = 0, and the catch block reports the error.
            			    if ( cnt91 >= 1 ) goto loop91;
            		            EarlyExitException eee =
            		                new EarlyExitException(91, input);
            		            throw eee;
            	    }
            	    cnt91++;
            	} while (true);

            	loop91:
            		;	// Stops C# compiler whinging that label 'loop91' has no statements

            	// The Default section is optional and is entered only when the next token is
            	// Default.
            	int alt93 = 2;
            	try 
            	{
            	    int LA93_0 = input.LA(1);

            	    if ( (LA93_0 == Default) )
            	    {
            	        alt93 = 1;
            	    }
            	}
            	finally 	
            		{
            	    }
            	switch (alt93) 
            	{
            	    case 1 :
            	        {
            	        	defaultToken = (IToken)Match(input,Default,Follow._Default_in_switchStmt6587); 
            	        	stream_Default.Add(defaultToken);

            	        	// Default must be followed by exactly one Newline before its
            	        	// statements start.
            	        	thirdNewlineAfterSwitch = (IToken)Match(input,Newline,Follow._Newline_in_switchStmt6590); 
            	        	stream_Newline.Add(thirdNewlineAfterSwitch);

            	        	do 
            	        	{
            	        	    int alt92 = 2;
            	        	    try 
            	        	    {
            	        	    int LA92_0 = input.LA(1);

            	        	    // This is the set of token types that can begin a programStmt, and
            	        	    // the same set is tested at 535. Newline is in it, so blank lines
            	        	    // inside the default body are consumed as statements. The loop
            	        	    // stops at the first token outside the set, and the EndSwitch
            	        	    // Match at 203 then checks that token.
            	        	    if ( ((LA92_0 >= 7 && LA92_0 <= 8) || LA92_0 == 20 || LA92_0 == 37 || LA92_0 == 44 || (LA92_0 >= Cast_From && LA92_0 <= Channel) || (LA92_0 >= Char && LA92_0 <= Circ) || LA92_0 == 65 || LA92_0 == 70 || (LA92_0 >= Const_Vel && LA92_0 <= Continue) || (LA92_0 >= Copen && LA92_0 <= Cwrite) || LA92_0 == 83 || LA92_0 == 96 || LA92_0 == 116 || LA92_0 == 122 || (LA92_0 >= Ext && LA92_0 <= ExtP) || (LA92_0 >= Extfct && LA92_0 <= ExtfctP) || LA92_0 == For || (LA92_0 >= Global && LA92_0 <= Goto) || LA92_0 == 161 || LA92_0 == Id || (LA92_0 >= If && LA92_0 <= Int) || (LA92_0 >= InternalStrucs && LA92_0 <= Interrupt) || (LA92_0 >= Lin && LA92_0 <= LinRel) || LA92_0 == 191 || LA92_0 == 197 || LA92_0 == Newline || LA92_0 == 207 || (LA92_0 >= Ptp && LA92_0 <= Ptp_Spline) || LA92_0 == 224 || LA92_0 == 228 || (LA92_0 >= Repeat && LA92_0 <= Return) || (LA92_0 >= SCirc && LA92_0 <= SPtpRel) || LA92_0 == 243 || LA92_0 == 247 || LA92_0 == 251 || LA92_0 == Stop || LA92_0 == 255 || (LA92_0 >= Switch && LA92_0 <= Swrite) || LA92_0 == 262 || LA92_0 == 277 || LA92_0 == While) )
            	        	    {
            	        	        alt92 = 1;
            	        	    }


            	        	    }
            	        	    finally 	
            	        		{
            	        	    }
            	        		switch (alt92) 
            	        		{
            	        			case 1 :
            	        			    {
            	        			    	PushFollow(Follow._programStmt_in_switchStmt6594);
            	        			    	defaultStmt = programStmt();
            	        			    	PopFollow();

            	        			    	stream_programStmt.Add(defaultStmt.Tree);
            	        			    	// The list is created only when needed, so a Default
            	        			    	// with no statements leaves list_defaultStmts null.
            	        			    	if (list_defaultStmts==null) list_defaultStmts = new List<object>();
            	        			    	list_defaultStmts.Add(defaultStmt.Tree);


            	        			    }
            	        			    break;

            	        			default:
            	        			    goto loop92;
            	        	    }
            	        	} while (true);

            	        	loop92:
            	        		;	// Stops C# compiler whinging that label 'loop92' has no statements


            	        }
            	        break;

            	}

            	// EndSwitch and its trailing Newline are required on every path, whether or not a
            	// Default section was present.
            	endswitch = (IToken)Match(input,EndSwitch,Follow._EndSwitch_in_switchStmt6599); 
            	stream_EndSwitch.Add(endswitch);

            	endswitchNewline = (IToken)Match(input,Newline,Follow._Newline_in_switchStmt6603); 
            	stream_Newline.Add(endswitchNewline);



            	// root_0 is still null here. It is replaced by the nil root built at 216, and
            	// retval.Tree is assigned again at 276 and 280.
            	retval.Tree = root_0;
            	// Each stream wraps at most the one token captured above. This is why the rewrite
            	// can place the switch Newline, the last extra Newline and the EndSwitch Newline
            	// at distinct positions.
            	RewriteRuleTokenStream stream_afterSwitchNewline = new RewriteRuleTokenStream(adaptor,"token afterSwitchNewline",secondNewlineAfterSwitch);
            	RewriteRuleTokenStream stream_switchNewline = new RewriteRuleTokenStream(adaptor,"token switchNewline",firstNewlineAfterSwitch);
            	RewriteRuleTokenStream stream_endswitchNewline = new RewriteRuleTokenStream(adaptor,"token endswitchNewline",endswitchNewline);
            	RewriteRuleSubtreeStream stream_defaultStmts = new RewriteRuleSubtreeStream(adaptor,"token defaultStmts",(System.Collections.IList)list_defaultStmts);
            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();

            	    // BecomeRoot makes the Switch token node the root. The result is a tree of the
            	    // form (Switch expression switchNewline afterNewline? case+ (Default stmts*)?
            	    // (EndSwitch Newline)).
            	    root_1 = (object)adaptor.BecomeRoot(stream_Switch.NextNode(), root_1);

            	    adaptor.AddChild(root_1, stream_expression.NextTree());
            	    adaptor.AddChild(root_1, stream_switchNewline.NextNode());
            	    // This loop adds the one extra Newline if one was captured, and nothing
            	    // otherwise.
            	    while ( stream_afterSwitchNewline.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_afterSwitchNewline.NextNode());

            	    }
            	    stream_afterSwitchNewline.Reset();
            	    // This guard mirrors the one-or-more rule on cases. The loop at 91 has already
            	    // refused to finish without adding at least one case tree.
            	    if ( !stream_switchCaseStmt.HasNext )
            	    {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_switchCaseStmt.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_switchCaseStmt.NextTree());

            	    }
            	    stream_switchCaseStmt.Reset();
            	    // The Default subtree is built when either the Default token or default
            	    // statements were collected. Both come only from the optional section at 148,
            	    // so they appear together or not at all.
            	    if ( stream_Default.HasNext||stream_defaultStmts.HasNext )
            	    {
            	        {
            	        object root_2 = (object)adaptor.Nil();

            	        // The Default token becomes the root of a nested subtree, with each
            	        // default statement as a child in parse order.
            	        root_2 = (object)adaptor.BecomeRoot(stream_Default.NextNode(), root_2);

            	        while ( stream_defaultStmts.HasNext )
            	        {
            	            adaptor.AddChild(root_2, stream_defaultStmts.NextTree());

            	        }
            	        stream_defaultStmts.Reset();

            	        adaptor.AddChild(root_1, root_2);
            	        }

            	    }
            	    // Both streams are reset after the optional block, whether or not it ran.
            	    stream_Default.Reset();
            	    stream_defaultStmts.Reset();
            	    {
            	    object root_2 = (object)adaptor.Nil();

            	    // EndSwitch forms its own subtree, with the final Newline as its only child,
            	    // attached as the last child of the Switch root.
            	    root_2 = (object)adaptor.BecomeRoot(stream_EndSwitch.NextNode(), root_2);

            	    adaptor.AddChild(root_2, stream_endswitchNewline.NextNode());

            	    adaptor.AddChild(root_1, root_2);
            	    }

            	    // root_1 hangs under a nil root_0. RulePostProcessing at 280 collapses a nil
            	    // root with a single child, so the Switch node itself becomes retval.Tree.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;}

            // LT(-1) is the last consumed token. On success this is the Newline after EndSwitch.
            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            // Recover skips tokens to resynchronize. ErrorNode then spans from Start to the last
            // consumed token, and that node is returned to the caller as this rule's tree.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "switchStmt"

    // $ANTLR start "switchCaseStmt"
    [GrammarRule("switchCaseStmt")]
    private AstParserRuleReturnScope<object, IToken> switchCaseStmt() // throws RecognitionException [1]
    {   
        // Follows the same match-then-rewrite pattern as switchStmt: tokens and subtrees go into
        // streams, and a Case-rooted tree is built from them at the end.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // The locals keep only the most recent label of each kind. The rewrite streams below keep
        // every label that is matched.
        IToken Case11=null;
        IToken LiteralString12=null;
        IToken Id13=null;
        IToken Comma14=null;
        IToken LiteralString15=null;
        IToken Id16=null;
        IToken Newline17=null;
        AstParserRuleReturnScope<object, IToken> litEnum18 = null;
        AstParserRuleReturnScope<object, IToken> naturalNumber19 = null;
        AstParserRuleReturnScope<object, IToken> litEnum20 = null;
        AstParserRuleReturnScope<object, IToken> naturalNumber21 = null;
        AstParserRuleReturnScope<object, IToken> programStmt22 = null;

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_LiteralString = new RewriteRuleTokenStream(adaptor,"token LiteralString");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Case = new RewriteRuleTokenStream(adaptor,"token Case");
        RewriteRuleSubtreeStream stream_programStmt = new RewriteRuleSubtreeStream(adaptor,"rule programStmt");
        RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor,"rule litEnum");
        RewriteRuleSubtreeStream stream_naturalNumber = new RewriteRuleSubtreeStream(adaptor,"rule naturalNumber");
        try 
    	{
            {
            	Case11 = (IToken)Match(input,Case,Follow._Case_in_switchCaseStmt6652); 
            	stream_Case.Add(Case11);

            	// The first label is chosen on one lookahead token. Type 203 goes to litEnum; 187,
            	// 196 or 215 go to naturalNumber; LiteralString and Id are matched directly. Any
            	// other token throws NoViableAltException.
            	int alt94 = 4;
            	try 
            	{
            	    switch (input.LA(1)) 
            	    {
            	    case 203:
            	    	{
            	        alt94 = 1;
            	        }
            	        break;
            	    case 187:
            	    case 196:
            	    case 215:
            	    	{
            	        alt94 = 2;
            	        }
            	        break;
            	    case LiteralString:
            	    	{
            	        alt94 = 3;
            	        }
            	        break;
            	    case Id:
            	    	{
            	        alt94 = 4;
            	        }
            	        break;
            		default:
            		    // The exception is thrown with decision number 94 and caught by the catch
            		    // block at the end of this rule.
            		    NoViableAltException nvae = new NoViableAltException("", 94, 0, input);

            		    throw nvae;
            	    }

            	}
            	finally 	
            		{
            	    }
            	switch (alt94) 
            	{
            	    case 1 :
            	        {
            	        	PushFollow(Follow._litEnum_in_switchCaseStmt6656);
            	        	litEnum18 = litEnum();
            	        	PopFollow();

            	        	stream_litEnum.Add(litEnum18.Tree);

            	        }
            	        break;
            	    case 2 :
            	        {
            	        	PushFollow(Follow._naturalNumber_in_switchCaseStmt6660);
            	        	naturalNumber19 = naturalNumber();
            	        	PopFollow();

            	        	stream_naturalNumber.Add(naturalNumber19.Tree);

            	        }
            	        break;
            	    case 3 :
            	        {
            	        	LiteralString12 = (IToken)Match(input,LiteralString,Follow._LiteralString_in_switchCaseStmt6664); 
            	        	stream_LiteralString.Add(LiteralString12);


            	        }
            	        break;
            	    case 4 :
            	        {
            	        	Id13 = (IToken)Match(input,Id,Follow._Id_in_switchCaseStmt6668); 
            	        	stream_Id.Add(Id13);


            	        }
            	        break;

            	}

            	// Zero or more further labels follow, each introduced by Comma. The loop ends at
            	// the first token that is not Comma.
            	do 
            	{
            	    int alt96 = 2;
            	    try 
            	    {
            	    int LA96_0 = input.LA(1);

            	    if ( (LA96_0 == Comma) )
            	    {
            	        alt96 = 1;
            	    }


            	    }
            	    finally 	
            		{
            	    }
            		switch (alt96) 
            		{
            			case 1 :
            			    {
            			    	Comma14 = (IToken)Match(input,Comma,Follow._Comma_in_switchCaseStmt6672); 
            			    	// Commas are added to stream_Comma, but the rewrite never reads
            			    	// that stream, so they do not appear in the tree.
            			    	stream_Comma.Add(Comma14);

            			    	// This is the same four-way choice as alt94, applied to each label
            			    	// that comes after a comma.
            			    	int alt95 = 4;
            			    	try 
            			    	{
            			    	    switch (input.LA(1)) 
            			    	    {
            			    	    case 203:
            			    	    	{
            			    	        alt95 = 1;
            			    	        }
            			    	        break;
            			    	    case 187:
            			    	    case 196:
            			    	    case 215:
            			    	    	{
            			    	        alt95 = 2;
            			    	        }
            			    	        break;
            			    	    case LiteralString:
            			    	    	{
            			    	        alt95 = 3;
            			    	        }
            			    	        break;
            			    	    case Id:
            			    	    	{
            			    	        alt95 = 4;
            			    	        }
            			    	        break;
            			    		default:
            			    		    NoViableAltException nvae = new NoViableAltException("", 95, 0, input);

            			    		    throw nvae;
            			    	    }

            			    	}
            			    	finally 	
            			    		{
            			    	    }
            			    	switch (alt95) 
            			    	{
            			    	    case 1 :
            			    	        {
            			    	        	PushFollow(Follow._litEnum_in_switchCaseStmt6675);
            			    	        	litEnum20 = litEnum();
            			    	        	PopFollow();

            			    	        	stream_litEnum.Add(litEnum20.Tree);

            			    	        }
            			    	        break;
            			    	    case 2 :
            			    	        {
            			    	        	PushFollow(Follow._naturalNumber_in_switchCaseStmt6679);
            			    	        	naturalNumber21 = naturalNumber();
            			    	        	PopFollow();

            			    	        	stream_naturalNumber.Add(naturalNumber21.Tree);

            			    	        }
            			    	        break;
            			    	    case 3 :
            			    	        {
            			    	        	LiteralString15 = (IToken)Match(input,LiteralString,Follow._LiteralString_in_switchCaseStmt6683); 
            			    	        	stream_LiteralString.Add(LiteralString15);


            			    	        }
            			    	        break;
            			    	    case 4 :
            			    	        {
            			    	        	Id16 = (IToken)Match(input,Id,Follow._Id_in_switchCaseStmt6687); 
            			    	        	stream_Id.Add(Id16);


            			    	        }
            			    	        break;

            			    	}


            			    }
            			    break;

            			default:
            			    goto loop96;
            	    }
            	} while (true);

            	loop96:
            		;	// Stops C# compiler whinging that label 'loop96' has no statements

            	// Exactly one Newline ends the label list. A missing Newline makes Match throw,
            	// and the error goes to the catch block.
            	Newline17 = (IToken)Match(input,Newline,Follow._Newline_in_switchCaseStmt6693); 
            	stream_Newline.Add(Newline17);

            	// The body has zero or more statements, selected with the same token set as the
            	// default body at 163. When the loop exits, control returns to switchStmt, whose
            	// loop at 91 then checks for another Case.
            	do 
            	{
            	    int alt97 = 2;
            	    try 
            	    {
            	    int LA97_0 = input.LA(1);

            	    if ( ((LA97_0 >= 7 && LA97_0 <= 8) || LA97_0 == 20 || LA97_0 == 37 || LA97_0 == 44 || (LA97_0 >= Cast_From && LA97_0 <= Channel) || (LA97_0 >= Char && LA97_0 <= Circ) || LA97_0 == 65 || LA97_0 == 70 || (LA97_0 >= Const_Vel && LA97_0 <= Continue) || (LA97_0 >= Copen && LA97_0 <= Cwrite) || LA97_0 == 83 || LA97_0 == 96 || LA97_0 == 116 || LA97_0 == 122 || (LA97_0 >= Ext && LA97_0 <= ExtP) || (LA97_0 >= Extfct && LA97_0 <= ExtfctP) || LA97_0 == For || (LA97_0 >= Global && LA97_0 <= Goto) || LA97_0 == 161 || LA97_0 == Id || (LA97_0 >= If && LA97_0 <= Int) || (LA97_0 >= InternalStrucs && LA97_0 <= Interrupt) || (LA97_0 >= Lin && LA97_0 <= LinRel) || LA97_0 == 191 || LA97_0 == 197 || LA97_0 == Newline || LA97_0 == 207 || (LA97_0 >= Ptp && LA97_0 <= Ptp_Spline) || LA97_0 == 224 || LA97_0 == 228 || (LA97_0 >= Repeat && LA97_0 <= Return) || (LA97_0 >= SCirc && LA97_0 <= SPtpRel) || LA97_0 == 243 || LA97_0 == 247 || LA97_0 == 251 || LA97_0 == Stop || LA97_0 == 255 || (LA97_0 >= Switch && LA97_0 <= Swrite) || LA97_0 == 262 || LA97_0 == 277 || LA97_0 == While) )
            	    {
            	        alt97 = 1;
            	    }


            	    }
            	    finally 	
            		{
            	    }
            		switch (alt97) 
            		{
            			case 1 :
            			    {
            			    	PushFollow(Follow._programStmt_in_switchCaseStmt6698);
            			    	programStmt22 = programStmt();
            			    	PopFollow();

            			    	stream_programStmt.Add(programStmt22.Tree);

            			    }
            			    break;

            			default:
            			    goto loop97;
            	    }
            	} while (true);

            	loop97:
            		;	// Stops C# compiler whinging that label 'loop97' has no statements


            	retval.Tree = root_0;
            	// The rewrite starts from a fresh nil root. The retval.Tree assignment just before
            	// it only holds the still-null root_0.
            	root_0 = (object)adaptor.Nil();
            	{
            	    {
            	    object root_1 = (object)adaptor.Nil();

            	    root_1 = (object)adaptor.BecomeRoot(stream_Case.NextNode(), root_1);

            	    // Labels are attached grouped by kind, not in source order: litEnum first,
            	    // then naturalNumber, then LiteralString, then Id. For example, Case with an
            	    // Id, a naturalNumber and a litEnum yields children in the order litEnum,
            	    // naturalNumber, Id.
            	    while ( stream_litEnum.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_litEnum.NextTree());

            	    }
            	    stream_litEnum.Reset();
            	    while ( stream_naturalNumber.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_naturalNumber.NextTree());

            	    }
            	    stream_naturalNumber.Reset();
            	    while ( stream_LiteralString.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_LiteralString.NextNode());

            	    }
            	    stream_LiteralString.Reset();
            	    while ( stream_Id.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_Id.NextNode());

            	    }
            	    stream_Id.Reset();
            	    // The single Newline from 525 sits after all labels and before the body
            	    // statements.
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());
            	    // Body statements are appended in parse order as the last children of the Case
            	    // node.
            	    while ( stream_programStmt.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_programStmt.NextTree());

            	    }
            	    stream_programStmt.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;}

            // Stop is the last consumed token, normally the final token of the last body statement
            // or the label Newline.
            retval.Stop = input.LT(-1);

            	// RulePostProcessing strips the nil wrapper so the Case node is returned.
            	// SetTokenBoundaries then records the case's token span.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }
        catch (RecognitionException re) 
        {
            // After an error the rule returns an error node instead of throwing. switchStmt adds
            // that node to stream_switchCaseStmt like any other case tree.
            ReportError(re);
            Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);

        }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "switchCaseStmt"
} // class KrlParser

}
