/*
 * Parses seven single-line statement rules from the shared token stream `input`: waitSecStatement,
 * waitForStatement, brakeStatement, brakeFStatement, continueStatement, confirmStatement and
 * onErrorProceedStatement. Each returns a small AST built through the shared `adaptor`. Every rule
 * follows the same path. It records the first lookahead token and matches its keyword tokens. It
 * calls addition(), expression() or newline() for the sub-parts while a follow set is pushed for
 * error recovery. It buffers each piece in a rewrite stream and then assembles a rooted tree from
 * those streams. The root is either the matched keyword token or an imaginary WaitSec or WaitFor
 * node, and the newline subtree is always the last child. A RecognitionException is caught inside
 * the rule, which reports it, resynchronises and returns an error node.
 */
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;

using Antlr.Runtime.Tree;

namespace  BelneVel.Krl2.SyntaxTree 
{
public partial class KrlTreeParser : Parser 
{
    /// <summary>
    /// Parses Wait Id addition newline and rewrites it to ^(WaitSec addition newline). The Wait and
    /// Id tokens are consumed and buffered, but no rewrite step reads stream_Wait or stream_Id, so
    /// neither appears in the tree. Only the imaginary WaitSec root marks the statement. Example:
    /// for the tokens Wait, Id, a number and a line end, the result is a WaitSec node. Its first
    /// child is the addition subtree for the number and its second is the newline subtree.
    /// </summary>
    [GrammarRule("waitSecStatement")]
    public AstParserRuleReturnScope<object, IToken> waitSecStatement() 
    {
        // retval carries the tree and the Start/Stop token pair. Start is taken before anything is
        // consumed, so both the success path and the error node span from the statement's first
        // token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        // root_0 stays null until the rewrite replaces it with a nil list root.
        object root_0 = null;

        IToken Wait183 = null;
        IToken Id184 = null;
        AstParserRuleReturnScope<object, IToken> addition185 = null;
        AstParserRuleReturnScope<object, IToken> newline186 = null;

        // The rewrite streams buffer each matched token or subtree in order, so the rewrite can
        // pull them out by name. In this rule each stream receives exactly one element.
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Wait = new RewriteRuleTokenStream(adaptor, "token Wait");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
        try 
    	{
    	    // Source\\Krl.g:903:25: ( Wait Id addition newline -> ^( WaitSec addition newline ) )
    	    // Source\\Krl.g:903:28: Wait Id addition newline
    	    {
    	    	// Match consumes the token only if its type is Wait. On a mismatch it may attempt
    	    	// inline recovery or raise a RecognitionException, which lands in the catch block
    	    	// below.
    	    	Wait183=(IToken)Match(input,Wait,Follow._Wait_in_waitSecStatement11424); 
    	    	stream_Wait.Add(Wait183);

    	    	Id184=(IToken)Match(input,Id,Follow._Id_in_waitSecStatement11426); 
    	    	stream_Id.Add(Id184);

    	    	// PushFollow records which tokens may follow this addition, so recovery inside
    	    	// addition() can resynchronise on them. PopFollow must run after the call returns
    	    	// to keep the follow stack balanced.
    	    	PushFollow(Follow._addition_in_waitSecStatement11428);
    	    	addition185 = addition();
    	    	PopFollow();

    	    	// The subtree is buffered rather than attached directly, because the rewrite below
    	    	// decides where it goes.
    	    	stream_addition.Add(addition185.Tree);
    	    	PushFollow(Follow._newline_in_waitSecStatement11431);
    	    	newline186 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline186.Tree);


    	    	// AST REWRITE
    	    	// elements:          newline, addition
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    		    retval.Tree = root_0;
    		    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		    // Nil() creates a flat list root, and the statement node is added beneath it.
    		    // RulePostProcessing later drops this wrapper when it holds a single child, so the
    		    // caller receives the WaitSec node itself.
    		    root_0 = (object)adaptor.Nil();
    		    // 904:33: -> ^( WaitSec addition newline )
    		    {
    		        // Source\\Krl.g:904:36: ^( WaitSec addition newline )
    		        {
    		        object root_1 = (object)adaptor.Nil();
    		        // BecomeRoot makes a freshly created imaginary WaitSec node the parent of the
    		        // empty nil list. The node has no source token, so its token range comes only
    		        // from SetTokenBoundaries below.
    		        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(WaitSec, "WaitSec"), root_1);

    		        // Children are added in this order, so the addition subtree is at child index
    		        // 0 and the newline at index 1.
    		        adaptor.AddChild(root_1, stream_addition.NextTree());
    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		        adaptor.AddChild(root_0, root_1);
    		        }

    		    }

    		    retval.Tree = root_0;
    		    // Stop is read via LT(-1) after all matching is done, so it is the last token
    		    // consumed by newline().
    		    retval.Stop = input.LT(-1);
    		    retval.Tree = adaptor.RulePostProcessing(root_0);
    		    	// SetTokenBoundaries must follow RulePostProcessing so that the Start..Stop
    		    	// range is stored on the node actually returned, not on the discarded nil
    		    	// wrapper.
    		    	adaptor.SetTokenBoundaries(retval.Tree, ((ParserRuleReturnScope<IToken>)retval).Start, ((ParserRuleReturnScope<IToken>)retval).Stop);}

    	}

    	catch (RecognitionException e) 
    	{
    		// ReportError reports the failure. Recover then skips tokens until one in the current
    		// follow set is reached, so the caller can go on with what follows.
    		ReportError(e);
    		Recover(input,e);
    	// The error node spans from the rule's Start to the last token consumed, including any
    	// tokens Recover skipped. It replaces any partial tree, so the caller still receives a
    	// tree for a malformed statement.
    	retval.Tree = (object)adaptor.ErrorNode(input, ((ParserRuleReturnScope<IToken>)retval).Start, input.LT(-1), e);}
    	finally 
    	{
        }
        return retval;

    }

    /// <summary>
    /// Parses Wait For expression newline into ^(WaitFor expression newline). Unlike
    /// waitSecStatement it calls expression() rather than addition(). Like Wait, the For token is
    /// left out of the tree in favour of the imaginary WaitFor root.
    /// </summary>
    [GrammarRule("waitForStatement")]
    public AstParserRuleReturnScope<object, IToken> waitForStatement() 
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Wait187 = null;
        IToken For188 = null;
        AstParserRuleReturnScope<object, IToken> expression189 = null;
        AstParserRuleReturnScope<object, IToken> newline190 = null;

        RewriteRuleTokenStream stream_For = new RewriteRuleTokenStream(adaptor, "token For");
        RewriteRuleTokenStream stream_Wait = new RewriteRuleTokenStream(adaptor, "token Wait");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        try 
    	{
    	    // Source\\Krl.g:911:25: ( Wait For expression newline -> ^( WaitFor expression newline ) )
    	    // Source\\Krl.g:911:28: Wait For expression newline
    	    {
    	    	Wait187=(IToken)Match(input,Wait,Follow._Wait_in_waitForStatement11457); 
    	    	stream_Wait.Add(Wait187);

    	    	// For must directly follow Wait, and this rule does not fall back to
    	    	// waitSecStatement. The choice between the two wait rules therefore has to be made
    	    	// before either is entered.
    	    	For188=(IToken)Match(input,For,Follow._For_in_waitForStatement11459); 
    	    	stream_For.Add(For188);

    	    	// This follow set is specific to this call site, so recovery inside expression()
    	    	// stops at tokens that may follow the expression in this statement.
    	    	PushFollow(Follow._expression_in_waitForStatement11461);
    	    	expression189 = expression();
    	    	PopFollow();

    	    	stream_expression.Add(expression189.Tree);
    	    	PushFollow(Follow._newline_in_waitForStatement11463);
    	    	newline190 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline190.Tree);


    	    	// AST REWRITE
    	    	// elements:          newline, expression
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    		    retval.Tree = root_0;
    		    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		    root_0 = (object)adaptor.Nil();
    		    // 913:33: -> ^( WaitFor expression newline )
    		    {
    		        // Source\\Krl.g:913:36: ^( WaitFor expression newline )
    		        {
    		        object root_1 = (object)adaptor.Nil();
    		        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(WaitFor, "WaitFor"), root_1);

    		        // expression becomes child 0 and newline child 1, the same positions the
    		        // WaitSec tree uses for its operand and newline.
    		        adaptor.AddChild(root_1, stream_expression.NextTree());
    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		        adaptor.AddChild(root_0, root_1);
    		        }

    		    }

    		    retval.Tree = root_0;
    		    retval.Stop = input.LT(-1);
    		    retval.Tree = adaptor.RulePostProcessing(root_0);
    		    	adaptor.SetTokenBoundaries(retval.Tree, ((ParserRuleReturnScope<IToken>)retval).Start, ((ParserRuleReturnScope<IToken>)retval).Stop);}

    	}

    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	// If Match raises after Wait has been consumed, for example because For is absent, the
    	// error node starts at the Wait token.
    	retval.Tree = (object)adaptor.ErrorNode(input, ((ParserRuleReturnScope<IToken>)retval).Start, input.LT(-1), e);}
    	finally 
    	{
        }
        return retval;

    }

    /// <summary>
    /// Parses Brake newline into ^(Brake newline). Here the keyword itself becomes the root.
    /// stream_Brake.NextNode() builds a node from the matched Brake token, so the node keeps that
    /// token's type, text and position, unlike the imaginary roots of the wait rules.
    /// </summary>
    [GrammarRule("brakeStatement")]
    public AstParserRuleReturnScope<object, IToken> brakeStatement() 
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Brake191 = null;
        AstParserRuleReturnScope<object, IToken> newline192 = null;

        RewriteRuleTokenStream stream_Brake = new RewriteRuleTokenStream(adaptor, "token Brake");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        try 
    	{
    	    // Source\\Krl.g:919:25: ( Brake newline -> ^( Brake newline ) )
    	    // Source\\Krl.g:919:28: Brake newline
    	    {
    	    	// The statement is just this keyword and a line end, so no follow set is pushed
    	    	// for it; PushFollow is used only around the newline() sub-rule call.
    	    	Brake191=(IToken)Match(input,Brake,Follow._Brake_in_brakeStatement11486); 
    	    	stream_Brake.Add(Brake191);

    	    	PushFollow(Follow._newline_in_brakeStatement11488);
    	    	newline192 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline192.Tree);


    	    	// AST REWRITE
    	    	// elements:          Brake, newline
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    		    retval.Tree = root_0;
    		    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		    root_0 = (object)adaptor.Nil();
    		    // 920:33: -> ^( Brake newline )
    		    {
    		        // Source\\Krl.g:920:36: ^( Brake newline )
    		        {
    		        object root_1 = (object)adaptor.Nil();
    		        // NextNode is called once for the single buffered Brake token, and the newline
    		        // subtree becomes the only child.
    		        root_1 = (object)adaptor.BecomeRoot(stream_Brake.NextNode(), root_1);

    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		        adaptor.AddChild(root_0, root_1);
    		        }

    		    }

    		    retval.Tree = root_0;
    		    retval.Stop = input.LT(-1);
    		    retval.Tree = adaptor.RulePostProcessing(root_0);
    		    	adaptor.SetTokenBoundaries(retval.Tree, ((ParserRuleReturnScope<IToken>)retval).Start, ((ParserRuleReturnScope<IToken>)retval).Stop);}

    	}

    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, ((ParserRuleReturnScope<IToken>)retval).Start, input.LT(-1), e);}
    	finally 
    	{
        }
        return retval;

    }

    /// <summary>
    /// Same shape as brakeStatement, but it matches a BrakeF token and roots the tree on it, giving
    /// ^(BrakeF newline). The two rules differ only in token type, so tree consumers tell them
    /// apart by the root node's type.
    /// </summary>
    [GrammarRule("brakeFStatement")]
    public AstParserRuleReturnScope<object, IToken> brakeFStatement() 
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken BrakeF193 = null;
        AstParserRuleReturnScope<object, IToken> newline194 = null;

        RewriteRuleTokenStream stream_BrakeF = new RewriteRuleTokenStream(adaptor, "token BrakeF");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        try 
    	{
    	    // Source\\Krl.g:927:25: ( BrakeF newline -> ^( BrakeF newline ) )
    	    // Source\\Krl.g:927:28: BrakeF newline
    	    {
    	    	BrakeF193=(IToken)Match(input,BrakeF,Follow._BrakeF_in_brakeFStatement11512); 
    	    	stream_BrakeF.Add(BrakeF193);

    	    	PushFollow(Follow._newline_in_brakeFStatement11514);
    	    	newline194 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline194.Tree);


    	    	// AST REWRITE
    	    	// elements:          newline, BrakeF
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    		    retval.Tree = root_0;
    		    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		    root_0 = (object)adaptor.Nil();
    		    // 928:33: -> ^( BrakeF newline )
    		    {
    		        // Source\\Krl.g:928:36: ^( BrakeF newline )
    		        {
    		        object root_1 = (object)adaptor.Nil();
    		        // The root node is created from the BrakeF token that Match returned, so its
    		        // text and position come from the source.
    		        root_1 = (object)adaptor.BecomeRoot(stream_BrakeF.NextNode(), root_1);

    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		        adaptor.AddChild(root_0, root_1);
    		        }

    		    }

    		    retval.Tree = root_0;
    		    retval.Stop = input.LT(-1);
    		    retval.Tree = adaptor.RulePostProcessing(root_0);
    		    	adaptor.SetTokenBoundaries(retval.Tree, ((ParserRuleReturnScope<IToken>)retval).Start, ((ParserRuleReturnScope<IToken>)retval).Stop);}

    	}

    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, ((ParserRuleReturnScope<IToken>)retval).Start, input.LT(-1), e);}
    	finally 
    	{
        }
        return retval;

    }

    /// <summary>
    /// Parses Continue newline into ^(Continue newline), with the matched Continue token as root.
    /// The statement takes no operand.
    /// </summary>
    [GrammarRule("continueStatement")]
    public AstParserRuleReturnScope<object, IToken> continueStatement() 
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Continue195 = null;
        AstParserRuleReturnScope<object, IToken> newline196 = null;

        RewriteRuleTokenStream stream_Continue = new RewriteRuleTokenStream(adaptor, "token Continue");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        try 
    	{
    	    // Source\\Krl.g:935:25: ( Continue newline -> ^( Continue newline ) )
    	    // Source\\Krl.g:935:28: Continue newline
    	    {
    	    	Continue195=(IToken)Match(input,Continue,Follow._Continue_in_continueStatement11534); 
    	    	stream_Continue.Add(Continue195);

    	    	PushFollow(Follow._newline_in_continueStatement11536);
    	    	newline196 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline196.Tree);


    	    	// AST REWRITE
    	    	// elements:          newline, Continue
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    		    retval.Tree = root_0;
    		    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		    root_0 = (object)adaptor.Nil();
    		    // 936:33: -> ^( Continue newline )
    		    {
    		        // Source\\Krl.g:936:36: ^( Continue newline )
    		        {
    		        object root_1 = (object)adaptor.Nil();
    		        // As in the brake rules, the matched keyword token is reused as the root. The
    		        // tree's root type equals the Continue token type, with no separate imaginary
    		        // type.
    		        root_1 = (object)adaptor.BecomeRoot(stream_Continue.NextNode(), root_1);

    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		        adaptor.AddChild(root_0, root_1);
    		        }

    		    }

    		    retval.Tree = root_0;
    		    retval.Stop = input.LT(-1);
    		    retval.Tree = adaptor.RulePostProcessing(root_0);
    		    	adaptor.SetTokenBoundaries(retval.Tree, ((ParserRuleReturnScope<IToken>)retval).Start, ((ParserRuleReturnScope<IToken>)retval).Stop);}

    	}

    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, ((ParserRuleReturnScope<IToken>)retval).Start, input.LT(-1), e);}
    	finally 
    	{
        }
        return retval;

    }

    /// <summary>
    /// Parses Confirm addition newline into ^(Confirm addition newline). The real Confirm token
    /// becomes the root as in brakeStatement. An addition() operand is parsed as in
    /// waitSecStatement and placed at child index 0, ahead of the newline.
    /// </summary>
    [GrammarRule("confirmStatement")]
    public AstParserRuleReturnScope<object, IToken> confirmStatement() 
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken Confirm197 = null;
        AstParserRuleReturnScope<object, IToken> addition198 = null;
        AstParserRuleReturnScope<object, IToken> newline199 = null;

        RewriteRuleTokenStream stream_Confirm = new RewriteRuleTokenStream(adaptor, "token Confirm");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
        try 
    	{
    	    // Source\\Krl.g:942:25: ( Confirm addition newline -> ^( Confirm addition newline ) )
    	    // Source\\Krl.g:942:28: Confirm addition newline
    	    {
    	    	// Only Confirm is matched before the operand, so addition() starts at the token
    	    	// right after the keyword.
    	    	Confirm197=(IToken)Match(input,Confirm,Follow._Confirm_in_confirmStatement11559); 
    	    	stream_Confirm.Add(Confirm197);

    	    	PushFollow(Follow._addition_in_confirmStatement11561);
    	    	addition198 = addition();
    	    	PopFollow();

    	    	stream_addition.Add(addition198.Tree);
    	    	PushFollow(Follow._newline_in_confirmStatement11563);
    	    	newline199 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline199.Tree);


    	    	// AST REWRITE
    	    	// elements:          newline, addition, Confirm
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    		    retval.Tree = root_0;
    		    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		    root_0 = (object)adaptor.Nil();
    		    // 943:33: -> ^( Confirm addition newline )
    		    {
    		        // Source\\Krl.g:943:36: ^( Confirm addition newline )
    		        {
    		        object root_1 = (object)adaptor.Nil();
    		        root_1 = (object)adaptor.BecomeRoot(stream_Confirm.NextNode(), root_1);

    		        // The order of these two AddChild calls fixes the child layout; swapping them
    		        // would put the newline at index 0 and the operand at index 1.
    		        adaptor.AddChild(root_1, stream_addition.NextTree());
    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		        adaptor.AddChild(root_0, root_1);
    		        }

    		    }

    		    retval.Tree = root_0;
    		    retval.Stop = input.LT(-1);
    		    retval.Tree = adaptor.RulePostProcessing(root_0);
    		    	adaptor.SetTokenBoundaries(retval.Tree, ((ParserRuleReturnScope<IToken>)retval).Start, ((ParserRuleReturnScope<IToken>)retval).Stop);}

    	}

    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	retval.Tree = (object)adaptor.ErrorNode(input, ((ParserRuleReturnScope<IToken>)retval).Start, input.LT(-1), e);}
    	finally 
    	{
        }
        return retval;

    }

    /// <summary>
    /// Parses a single OnErrorProceed token followed by newline into ^(OnErrorProceed newline),
    /// rooted on the matched token. The keyword is one token here, so the rule needs only one Match
    /// before newline().
    /// </summary>
    [GrammarRule("onErrorProceedStatement")]
    public AstParserRuleReturnScope<object, IToken> onErrorProceedStatement() 
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken OnErrorProceed221 = null;
        AstParserRuleReturnScope<object, IToken> newline222 = null;

        RewriteRuleTokenStream stream_OnErrorProceed = new RewriteRuleTokenStream(adaptor, "token OnErrorProceed");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        try 
    	{
    	    {
    	    	OnErrorProceed221=(IToken)Match(input,OnErrorProceed,Follow._OnErrorProceed_in_onErrorProceedStatement11598); 
    	    	stream_OnErrorProceed.Add(OnErrorProceed221);

    	    	PushFollow(Follow._newline_in_onErrorProceedStatement11600);
    	    	newline222 = newline();
    	    	PopFollow();

    	    	stream_newline.Add(newline222.Tree);


    	    	// AST REWRITE
    	    	// elements:          newline, OnErrorProceed
    	    	// token labels:      
    	    	// rule labels:       retval
    	    	// token list labels: 
    	    	// rule list labels:  
    	    	// wildcard labels: 
    		    retval.Tree = root_0;
    		    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    		    root_0 = (object)adaptor.Nil();
    		    {
    		        {
    		        object root_1 = (object)adaptor.Nil();
    		        // The root is built from the OnErrorProceed token, so the whole statement tree
    		        // is this node with the newline subtree as its only child.
    		        root_1 = (object)adaptor.BecomeRoot(stream_OnErrorProceed.NextNode(), root_1);

    		        adaptor.AddChild(root_1, stream_newline.NextTree());

    		        adaptor.AddChild(root_0, root_1);
    		        }

    		    }

    		    retval.Tree = root_0;
    		    retval.Stop = input.LT(-1);
    		    retval.Tree = adaptor.RulePostProcessing(root_0);
    		    	adaptor.SetTokenBoundaries(retval.Tree, ((ParserRuleReturnScope<IToken>)retval).Start, ((ParserRuleReturnScope<IToken>)retval).Stop);}

    	}

    	catch (RecognitionException e) 
    	{
    		ReportError(e);
    		Recover(input,e);
    	// As in the other rules, the error node covers the tokens from Start up to the last one
    	// consumed, which may be only the OnErrorProceed keyword when newline() fails.
    	retval.Tree = (object)adaptor.ErrorNode(input, ((ParserRuleReturnScope<IToken>)retval).Start, input.LT(-1), e);}
    	finally 
    	{
        }
        return retval;

    }

}
}
