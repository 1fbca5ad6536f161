/*
 * Turns trigger statements, their actions, the comma-separated parts after Exec, and resume
 * statements into AST trees using the ANTLR runtime's tree adaptor, and passes syntax errors to
 * the project's message handler. Each rule method records its start token, matches tokens in a
 * fixed order, collects the matched tokens and subtrees into rewrite streams, then builds its
 * output tree from those streams in a different order. triggerStmt calls triggerAction and, inside
 * an Exec clause, execAggregate; all rules share the parser's input stream, follow stack and
 * adaptor. A rule that hits a RecognitionException reports it, recovers and returns an error node
 * instead of throwing. The three-argument constructor supplies the handler and file name that
 * error display and AddType rely on.
 */
using Antlr;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

using BelneVel.Krl.Messenger;

namespace BelneVel.Krl.Parsing
{
public partial class KrlParser : Parser {

    // $ANTLR start "triggerStmt"
    [GrammarRule("triggerStmt")]
    private AstParserRuleReturnScope<object, IToken> triggerStmt()
    {
        // retval carries the start and stop tokens and the finished tree back to the caller; Start
        // is read before any token is consumed so both the token boundaries and an error node can
        // span the whole statement.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken c=null;
        IToken d=null;
        IToken e=null;
        IToken f=null;
        IToken i=null;
        IToken j=null;
        IToken m=null;
        IToken n=null;
        IToken p=null;
        IToken s=null;
        IToken t=null;
        IToken x=null;
        IToken y=null;
        IToken z=null;
        // list_paras stays null unless at least one comma-separated component follows the first
        // one inside the Exec braces.
        System.Collections.Generic.List<object> list_paras=null;
        AstParserRuleReturnScope<object, IToken> expressionArithmetic1 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> delayExpr = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> first = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> triggerAction2 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> execAggregate3 = default(AstParserRuleReturnScope<object, IToken>);
        // Each stream collects the tokens or subtrees of one kind matched in this rule, so the
        // rewrite below can emit them in tree order rather than input order and can drop
        // punctuation such as Equal, Do and the braces.
        RewriteRuleTokenStream stream_Exec = new RewriteRuleTokenStream(adaptor,"token Exec");
        RewriteRuleTokenStream stream_LiteralBool = new RewriteRuleTokenStream(adaptor,"token LiteralBool");
        RewriteRuleTokenStream stream_Trigger = new RewriteRuleTokenStream(adaptor,"token Trigger");
        RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor,"token When");
        RewriteRuleTokenStream stream_BracketCurlyLeft = new RewriteRuleTokenStream(adaptor,"token BracketCurlyLeft");
        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
        RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor,"token OnStart");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Do = new RewriteRuleTokenStream(adaptor,"token Do");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Delay = new RewriteRuleTokenStream(adaptor,"token Delay");
        RewriteRuleTokenStream stream_BracketCurlyRight = new RewriteRuleTokenStream(adaptor,"token BracketCurlyRight");
        RewriteRuleSubtreeStream stream_triggerAction = new RewriteRuleSubtreeStream(adaptor,"rule triggerAction");
        RewriteRuleSubtreeStream stream_execAggregate = new RewriteRuleSubtreeStream(adaptor,"rule execAggregate");
        RewriteRuleSubtreeStream stream_aggregateComponent = new RewriteRuleSubtreeStream(adaptor,"rule aggregateComponent");
        RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmetic");
        try 
    	{
    	    {
    	    	// Fixed prefix Trigger When Id Equal: each Match consumes exactly one token of the
    	    	// expected type or throws RecognitionException, which the catch at the end of the
    	    	// method handles.
    	    	d=(IToken)Match(input,Trigger,Follow._Trigger_in_triggerStmt9763); 
    	    	stream_Trigger.Add(d);

    	    	e=(IToken)Match(input,When,Follow._When_in_triggerStmt9765); 
    	    	stream_When.Add(e);

    	    	f=(IToken)Match(input,Id,Follow._Id_in_triggerStmt9767); 
    	    	stream_Id.Add(f);

    	    	i=(IToken)Match(input,Equal,Follow._Equal_in_triggerStmt9769); 
    	    	stream_Equal.Add(i);

    	    	// PushFollow records what may follow the sub-rule so error recovery inside
    	    	// expressionArithmetic can resynchronise; every push is paired with a PopFollow
    	    	// right after the call returns.
    	    	PushFollow(Follow._expressionArithmetic_in_triggerStmt9773);
    	    	expressionArithmetic1 = expressionArithmetic();
    	    	PopFollow();

    	    	// Both the condition expression and the delay expression land in this one stream,
    	    	// but the rewrite reads them through stream_pathExpr and stream_delayExpr built
    	    	// from the individual results, so their places in the tree do not depend on this
    	    	// stream.
    	    	stream_expressionArithmetic.Add(expressionArithmetic1.Tree);
    	    	// (j= OnStart )?
    	    	int alt199 = 2;
    	    	int LA199_0 = input.LA(1);

    	    	if ( (LA199_0 == OnStart) )
    	    	{
    	    	    alt199 = 1;
    	    	}
    	    	switch (alt199) 
    	    	{
    	    	    case 1 :
    	    	        {
    	    	        	j=(IToken)Match(input,OnStart,Follow._OnStart_in_triggerStmt9775); 
    	    	        	stream_OnStart.Add(j);


    	    	        }
    	    	        break;

    	    	}

    	    	// Unlike OnStart, the Delay = expression part is required; if the next token is
    	    	// not Delay, Match throws here.
    	    	m=(IToken)Match(input,Delay,Follow._Delay_in_triggerStmt9778); 
    	    	stream_Delay.Add(m);

    	    	n=(IToken)Match(input,Equal,Follow._Equal_in_triggerStmt9780); 
    	    	stream_Equal.Add(n);

    	    	PushFollow(Follow._expressionArithmetic_in_triggerStmt9784);
    	    	delayExpr = expressionArithmetic();
    	    	PopFollow();

    	    	stream_expressionArithmetic.Add(delayExpr.Tree);
    	    	p=(IToken)Match(input,Do,Follow._Do_in_triggerStmt9786); 
    	    	stream_Do.Add(p);

    	    	PushFollow(Follow._triggerAction_in_triggerStmt9788);
    	    	triggerAction2 = triggerAction();
    	    	PopFollow();

    	    	stream_triggerAction.Add(triggerAction2.Tree);
    	    	// ( s= Exec (t= BracketCurlyLeft first= aggregateComponent ( execAggregate3= execAggregate )* x= BracketCurlyRight | c= Id | y= LiteralBool ) )?
    	    	int alt200 = 2;
    	    	int LA200_0 = input.LA(1);

    	    	if ( (LA200_0 == Exec) )
    	    	{
    	    	    alt200 = 1;
    	    	}
    	    	switch (alt200) 
    	    	{
    	    	    case 1 :
    	    	        {
    	    	        	s=(IToken)Match(input,Exec,Follow._Exec_in_triggerStmt9791); 
    	    	        	stream_Exec.Add(s);

    	    	        	// (t= BracketCurlyLeft first= aggregateComponent ( execAggregate3= execAggregate )* x= BracketCurlyRight | c= Id | y= LiteralBool )
    	    	        	int alt201 = 3;
    	    	        	int LA201_0 = input.LA(1);

    	    	        	if ( (LA201_0 == BracketCurlyLeft) )
    	    	        	{
    	    	        	    alt201 = 1;
    	    	        	}
    	    	        	else if ( (LA201_0 == Id) )
    	    	        	{
    	    	        	    alt201 = 2;
    	    	        	}
    	    	        	else if ( (LA201_0 == LiteralBool) )
    	    	        	{
    	    	        	    alt201 = 3;
    	    	        	}
    	    	        	else 
    	    	        	{
    	    	        	    NoViableAltException nvae_d201s0 =
    	    	        	        new NoViableAltException("", 201, 0, input);

    	    	        	    throw nvae_d201s0;
    	    	        	}
    	    	        	switch (alt201) 
    	    	        	{
    	    	        	    case 1 :
    	    	        	        {
    	    	        	        	t=(IToken)Match(input,BracketCurlyLeft,Follow._BracketCurlyLeft_in_triggerStmt9794); 
    	    	        	        	stream_BracketCurlyLeft.Add(t);

    	    	        	        	PushFollow(Follow._aggregateComponent_in_triggerStmt9798);
    	    	        	        	first = aggregateComponent();
    	    	        	        	PopFollow();

    	    	        	        	stream_aggregateComponent.Add(first.Tree);
    	    	        	        	// ( execAggregate3= execAggregate )*
    	    	        	        	while ( true )
    	    	        	        	{
    	    	        	        	    int alt202 = 2;
    	    	        	        	    int LA202_0 = input.LA(1);

    	    	        	        	    if ( (LA202_0 == Comma) )
    	    	        	        	    {
    	    	        	        	        alt202 = 1;
    	    	        	        	    }

    	    	        	        	    if ( alt202 != 1 )
    	    	        	        	    {
    	    	        	        	        break;
    	    	        	        	    }

    	    	        	        	    PushFollow(Follow._execAggregate_in_triggerStmt9802);
    	    	        	        	    execAggregate3 = execAggregate();
    	    	        	        	    PopFollow();

    	    	        	        	    stream_execAggregate.Add(execAggregate3.Tree);
    	    	        	        	    // Creating the list only on the first extra component
    	    	        	        	    // keeps list_paras null when the braces hold a single
    	    	        	        	    // component.
    	    	        	        	    if (list_paras == null) list_paras = new System.Collections.Generic.List<object>();
    	    	        	        	    list_paras.Add(execAggregate3.Tree);
    	    	        	        	}

    	    	        	        	x=(IToken)Match(input,BracketCurlyRight,Follow._BracketCurlyRight_in_triggerStmt9805); 
    	    	        	        	stream_BracketCurlyRight.Add(x);


    	    	        	        }
    	    	        	        break;
    	    	        	    case 2 :
    	    	        	        {
    	    	        	        	c=(IToken)Match(input,Id,Follow._Id_in_triggerStmt9809); 
    	    	        	        	stream_Id.Add(c);


    	    	        	        }
    	    	        	        break;
    	    	        	    case 3 :
    	    	        	        {
    	    	        	        	y=(IToken)Match(input,LiteralBool,Follow._LiteralBool_in_triggerStmt9811); 
    	    	        	        	stream_LiteralBool.Add(y);


    	    	        	        }
    	    	        	        break;

    	    	        	}


    	    	        }
    	    	        break;

    	    	}

    	    	// Newline closes every trigger statement, whether or not an Exec clause was
    	    	// present.
    	    	z=(IToken)Match(input,Newline,Follow._Newline_in_triggerStmt9816); 
    	    	stream_Newline.Add(z);



    	    	// AST REWRITE
    	    	retval.Tree = root_0;
    	    	// c holds the Id that follows Exec and is null unless that branch matched; it gets
    	    	// its own stream so it can become a child of the Exec node rather than of Trigger.
    	    	RewriteRuleTokenStream stream_execId = new RewriteRuleTokenStream(adaptor, "token execId",c);
    	    	RewriteRuleSubtreeStream stream_pathExpr = new RewriteRuleSubtreeStream(adaptor, "rule pathExpr", expressionArithmetic1!=null?expressionArithmetic1.Tree:null);
    	    	RewriteRuleSubtreeStream stream_delayExpr = new RewriteRuleSubtreeStream(adaptor, "rule delayExpr", delayExpr!=null?delayExpr.Tree:null);
    	    	RewriteRuleSubtreeStream stream_first = new RewriteRuleSubtreeStream(adaptor, "rule first", first!=null?first.Tree:null);
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
    	    	RewriteRuleSubtreeStream stream_paras = new RewriteRuleSubtreeStream(adaptor, "token paras", list_paras);
    	    	root_0 = (object)adaptor.Nil();
    	    	{
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    // NextNode creates a node from the Trigger token and BecomeRoot makes it the
    	    	    // root of root_1, so everything added to root_1 afterwards becomes its child.
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Trigger.NextNode(), root_1);

    	    	    // Both parts are mandatory, so this branch always runs after a successful
    	    	    // match; the first element of stream_Id is the condition Id f, because it was
    	    	    // added before any Id from the Exec clause.
    	    	    if (stream_pathExpr.HasNext || stream_Id.HasNext)
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_Id.NextNode());
    	    	        adaptor.AddChild(root_1, stream_pathExpr.NextTree());
    	    	    }
    	    	    // Resets follow every group so that each stream can be read again from its
    	    	    // start later in the rewrite.
    	    	    stream_pathExpr.Reset();
    	    	    stream_Id.Reset();
    	    	    if (stream_OnStart.HasNext)
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_OnStart.NextNode());
    	    	    }
    	    	    stream_OnStart.Reset();
    	    	    {
    	    	    // The Delay token becomes the root of its own subtree, keeping the delay
    	    	    // expression attached to it rather than placing it among Trigger's direct
    	    	    // children.
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    root_2 = (object)adaptor.BecomeRoot(stream_Delay.NextNode(), root_2);

    	    	    adaptor.AddChild(root_2, stream_delayExpr.NextTree());

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }
    	    	    // The action is always present; if triggerAction failed it has already
    	    	    // recovered and returned an error node, and that node is what gets added here.
    	    	    adaptor.AddChild(root_1, stream_triggerAction.NextTree());
    	    	    // The Exec subtree is built only when something from the Exec clause was
    	    	    // collected; its children are the first component, the remaining components,
    	    	    // the name Id and the boolean literal, of which only those from the branch
    	    	    // taken are present.
    	    	    if ( stream_first.HasNext || stream_Exec.HasNext || stream_paras.HasNext || stream_execId.HasNext || stream_LiteralBool.HasNext )
    	    	    {
    	    	    object root_2 = (object)adaptor.Nil();
    	    	    root_2 = (object)adaptor.BecomeRoot(stream_Exec.NextNode(), root_2);

    	    	    if (stream_first.HasNext)
    	    	    {
    	    	        adaptor.AddChild(root_2, stream_first.NextTree());
    	    	    }
    	    	    stream_first.Reset();
    	    	    // Adds each extra component in source order, so three components inside the
    	    	    // braces give an Exec node with three component children.
    	    	    while ( stream_paras.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_2, stream_paras.NextTree());

    	    	    }
    	    	    stream_paras.Reset();
    	    	    if (stream_execId.HasNext)
    	    	    {
    	    	    	adaptor.AddChild(root_2, stream_execId.NextNode());
    	    	    }
    	    	    stream_execId.Reset();
    	    	    if (stream_LiteralBool.HasNext)
    	    	    {
    	    	        adaptor.AddChild(root_2, stream_LiteralBool.NextNode());
    	    	    }
    	    	    stream_LiteralBool.Reset();

    	    	    adaptor.AddChild(root_1, root_2);
    	    	    }
    	    	    stream_first.Reset();
    	    	    stream_Exec.Reset();
    	    	    stream_paras.Reset();
    	    	    stream_execId.Reset();
    	    	    stream_LiteralBool.Reset();
    	    	    // The Newline token stays as the last child of the Trigger node.
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    // LT(-1) is the last token consumed, so Start through Stop covers the statement
    	    // including its Newline.
    	    retval.Stop = input.LT(-1);

    		// RulePostProcessing unwraps a nil root that has a single child, so the caller
    		// receives the Trigger node itself rather than a nil wrapper.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	}
    	catch (RecognitionException re) 
    	{
    		// ReportError calls the DisplayRecognitionError override below unless the parser is
    		// already recovering; Recover skips tokens to resynchronise, and the error node covers
    		// the span from the statement's first token to the last token consumed.
    		ReportError(re);
    		Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
    	}
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "triggerStmt"

    // $ANTLR start "triggerAction"
    [GrammarRule("triggerAction")]
    private AstParserRuleReturnScope<object, IToken> triggerAction()
    {
        // Parses one trigger action in one of three forms and returns its tree; triggerStmt adds
        // this tree to the Trigger node as one child.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken c=null;
        IToken d=null;
        AstParserRuleReturnScope<object, IToken> callStmtWithoutComment1 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> expressionArithmetic2 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> assignStmtWithoutComment3 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> callStmtTrigger4 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
        RewriteRuleTokenStream stream_Prio = new RewriteRuleTokenStream(adaptor,"token Prio");
        RewriteRuleSubtreeStream stream_callStmtWithoutComment = new RewriteRuleSubtreeStream(adaptor,"rule callStmtWithoutComment");
        RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmetic");
        try 
    	{
    	    // ( callStmtWithoutComment c= Prio d= Equal expressionArithmetic | assignStmtWithoutComment | callStmtTrigger )
    	    int alt203 = 3;
    	    // When the first token is Id, the second token decides: BracketLeft selects a call
    	    // with a required priority, and token type 42, Equal or Period selects an assignment.
    	    // First tokens in the listed ranges and types select callStmtTrigger, and any other
    	    // token throws NoViableAltException.
    	    int LA203_0 = input.LA(1);

    	    if ( (LA203_0 == Id) )
    	    {
    	        int LA203_1 = input.LA(2);

    	        if ( (LA203_1 == BracketLeft) )
    	        {
    	            alt203 = 1;
    	        }
    	        else if ( (LA203_1 == 42 || LA203_1 == Equal || LA203_1 == Period) )
    	        {
    	            alt203 = 2;
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d203s1 =
    	                new NoViableAltException("", 203, 1, input);

    	            throw nvae_d203s1;
    	        }
    	    }
    	    else if ( ((LA203_0 >= Cast_From && LA203_0 <= Cclose) || (LA203_0 >= Copen && LA203_0 <= Cwrite) || LA203_0 == 224 || LA203_0 == 251 || LA203_0 == Swrite) )
    	    {
    	        alt203 = 3;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d203s0 =
    	            new NoViableAltException("", 203, 0, input);

    	        throw nvae_d203s0;
    	    }
    	    switch (alt203) 
    	    {
    	        case 1 :
    	            {
    	            	PushFollow(Follow._callStmtWithoutComment_in_triggerAction9876);
    	            	callStmtWithoutComment1 = callStmtWithoutComment();
    	            	PopFollow();

    	            	stream_callStmtWithoutComment.Add(callStmtWithoutComment1.Tree);
    	            	// In this form the call must be followed by Prio = expression; a call that
    	            	// is not followed by Prio throws here.
    	            	c=(IToken)Match(input,Prio,Follow._Prio_in_triggerAction9878); 
    	            	stream_Prio.Add(c);

    	            	d=(IToken)Match(input,Equal,Follow._Equal_in_triggerAction9880); 
    	            	stream_Equal.Add(d);

    	            	PushFollow(Follow._expressionArithmetic_in_triggerAction9882);
    	            	expressionArithmetic2 = expressionArithmetic();
    	            	PopFollow();

    	            	stream_expressionArithmetic.Add(expressionArithmetic2.Tree);


    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    // Output is the call tree followed by a Prio node whose only child is
    	            	    // the priority expression; root_0 stays a nil node holding these two
    	            	    // siblings, so the caller gets both instead of one root.
    	            	    adaptor.AddChild(root_0, stream_callStmtWithoutComment.NextTree());
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_Prio.NextNode(), root_1);

    	            	    adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// The assignment and trigger-call forms pass their sub-rule tree through
    	            	// without change.
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(Follow._assignStmtWithoutComment_in_triggerAction9898);
    	            	assignStmtWithoutComment3 = assignStmtWithoutComment();
    	            	PopFollow();

    	            	adaptor.AddChild(root_0, assignStmtWithoutComment3.Tree);

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	root_0 = (object)adaptor.Nil();

    	            	PushFollow(Follow._callStmtTrigger_in_triggerAction9904);
    	            	callStmtTrigger4 = callStmtTrigger();
    	            	PopFollow();

    	            	adaptor.AddChild(root_0, callStmtTrigger4.Tree);

    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
    	}
    	catch (RecognitionException re) 
    	{
    		ReportError(re);
    		Recover(input,re);
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
    	}
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "triggerAction"

    protected override void InitDFAs(){
        // The base DFAs are set up first, then dfa16 is created and bound to this parser so that
        // any prediction using it has an instance to work with.
        base.InitDFAs();
        this.dfa16 = new DFA16(this);
    }


    // $ANTLR start "execAggregate"
    [GrammarRule("execAggregate")]
    private AstParserRuleReturnScope<object, IToken> execAggregate()
    {
        // Consumes one comma and one aggregate component; the rewrite drops the comma, so
        // triggerStmt receives only the component tree and collects it in list_paras.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken c=null;
        AstParserRuleReturnScope<object, IToken> aggregateComponent5 = default(AstParserRuleReturnScope<object, IToken>);
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleSubtreeStream stream_aggregateComponent = new RewriteRuleSubtreeStream(adaptor,"rule aggregateComponent");
        try 
    	{
    	    // c= Comma aggregateComponent
    	    {
    	    	c=(IToken)Match(input,Comma,Follow._Comma_in_execAggregate9921); 
    	    	stream_Comma.Add(c);

    	    	PushFollow(Follow._aggregateComponent_in_execAggregate9923);
    	    	aggregateComponent5 = aggregateComponent();
    	    	PopFollow();

    	    	stream_aggregateComponent.Add(aggregateComponent5.Tree);


    	    	// AST REWRITE
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
    	    	root_0 = (object)adaptor.Nil();
    	    	{
    	    	    // root_0 is a nil node with a single child, so RulePostProcessing returns just
    	    	    // the component tree.
    	    	    adaptor.AddChild(root_0, stream_aggregateComponent.NextTree());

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
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
    	}
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "execAggregate"

    // $ANTLR start "resumeStmt"
    [GrammarRule("resumeStmt")]
    private AstParserRuleReturnScope<object, IToken> resumeStmt()
    {
        // Requires Resume followed by Newline; the output is a Resume node with the Newline token
        // as its only child.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken c=null;
        IToken d=null;

        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_Resume = new RewriteRuleTokenStream(adaptor,"token Resume");

        try 
    	{
    	    // c= Resume d= Newline
    	    {
    	    	c=(IToken)Match(input,Resume,Follow._Resume_in_resumeStmt9936); 
    	    	stream_Resume.Add(c);

    	    	d=(IToken)Match(input,Newline,Follow._Newline_in_resumeStmt9938); 
    	    	stream_Newline.Add(d);


    	    	// AST REWRITE
    	    	retval.Tree = root_0;
    	    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
    	    	root_0 = (object)adaptor.Nil();
    	    	{
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Resume.NextNode(), root_1);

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
    		retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
    	}
    	finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "resumeStmt"

		internal KrlModel Model { get; set; }

		/// <summary>
		/// Chains to the single-argument constructor first, then stores the message handler and
		/// file name used by DisplayRecognitionError and AddType.
		/// </summary>
		public KrlParser(ITokenStream input, MessageHandler messageHandler, string fileName)
			: this(input)
		{
			this.messageHandler = messageHandler;
			this.fileName = fileName;

		}

		/// <summary>
		/// The error goes to the message handler with this parser's file name first, then the base
		/// class formats it; the base routes its text through EmitErrorMessage, which is empty
		/// here, so the error is not reported twice.
		/// </summary>
		public override void DisplayRecognitionError(string[] tokenNames, RecognitionException e)
		{
			MessageHelper.DisplayRecognitionError(messageHandler, fileName, e);
			base.DisplayRecognitionError(tokenNames, e);
		}

		public override void EmitErrorMessage(string msg)
		{
			// use MessageHelper.DisplayRecognitionError instead
		}


		/// <summary>
		/// Registers a named custom type in the model's type cache under this parser's file; while
		/// Model is null the call does nothing.
		/// </summary>
		public void AddType(string name, KnownCustomTypes type)
		{
			if (Model != null)
			{
				Model.TypCache.AddType(fileName, name, type, Model);
			}
		}
}
} // namespace BelneVel.Krl.Parsing
