/*
 * Recognizes three motion statements (Lin, LinRel and Circ) from the token stream and builds a
 * tree for each through the ANTLR runtime's tree adaptor. Each rule looks at its keyword and the
 * token after it. An Id or opening brace selects a branch that parses one or more geometric
 * expressions. An exclamation mark selects a branch parsed by noPoint. Matched tokens and sub-rule
 * trees go into rewrite streams, and the rule then rebuilds them into a subtree rooted at the
 * keyword token, with the closing Newline as its last child. On a recognition error the rule
 * reports it, resynchronizes and returns an error node instead of a tree.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

namespace  BelneVel.Krl2.Parsing 
{

public partial class KrlParser : Parser
{
    // $ANTLR start "linStatement"
    [GrammarRule("linStatement")]
    public AstParserRuleReturnScope<object, IToken> linStatement()
    {
        // retval carries the Start token, the Stop token and the tree. Start is taken before
        // anything is consumed, so the token range can be set on success and an error node can
        // still span the statement on failure.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite runs. If something throws before that, the catch
        // block replaces the tree with an error node.
        object root_0 = null;

        IToken Lin99 = null;
        IToken Newline102 = null;
        IToken Lin103 = null;
        IToken Newline106 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression100 = null;
        AstParserRuleReturnScope<object, IToken> blendingParameter101 = null;
        AstParserRuleReturnScope<object, IToken> noPoint104 = null;
        AstParserRuleReturnScope<object, IToken> blendingParameter105 = null;

        // Each matched token or sub-rule tree is added to its rewrite stream. The rewrite block
        // later reads these streams in its own order, which is how the tree shape can differ from
        // the input order.
        RewriteRuleTokenStream stream_Lin = new RewriteRuleTokenStream(adaptor, "token Lin");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleSubtreeStream stream_blendingParameter = new RewriteRuleSubtreeStream(adaptor, "rule blendingParameter");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
        RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor, "rule noPoint");
        try 
    	{
    	    // alt53 is set to 1 for Lin followed by a geometric expression and to 2 for Lin
    	    // followed by the exclamation-mark form. Every path that does not throw overwrites the
    	    // default.
    	    int alt53 = 2;
    	    try 
    	    {
    	    int LA53_0 = input.LA(1);

    	    if ( (LA53_0 == Lin) )
    	    {
    	        // Both branches start with the Lin token, so the second token decides. For
    	        // example, Lin then Id selects branch 1, Lin then ExclamationMark selects branch
    	        // 2, and Lin then Newline throws.
    	        int LA53_1 = input.LA(2);

    	        if ( (LA53_1 == BracketCurlyLeft || LA53_1 == Id) )
    	        {
    	            alt53 = 1;
    	        }
    	        else if ( (LA53_1 == ExclamationMark) )
    	        {
    	            alt53 = 2;
    	        }
    	        else 
    	        {
    	            // Any other second token raises NoViableAltException. The numbers identify the
    	            // decision and the state (1 means after Lin) for error reporting, and the
    	            // outer catch turns the exception into an error node.
    	            NoViableAltException nvae_d53s1 =
    	                new NoViableAltException("", 121, 1, input);

    	            throw nvae_d53s1;
    	        }
    	    }
    	    else 
    	    {
    	        // State 0 of the same decision is reached only when the current token is not Lin
    	        // at all.
    	        NoViableAltException nvae_d53s0 =
    	            new NoViableAltException("", 121, 0, input);

    	        throw nvae_d53s0;
    	    }
    	    } 
    	    finally 
    	    {
    	    	// do for sure before leaving
    	    }
    	    switch (alt53) 
    	    {
    	        case 1 :
    	            {
    	            	// Match consumes the expected token or throws. Its follow-set argument is
    	            	// used by the runtime if it has to recover.
    	            	Lin99=(IToken)Match(input,Lin,Follow._Lin_in_linStatement8656); 
    	            	stream_Lin.Add(Lin99);

    	            	// PushFollow and PopFollow must stay paired around every sub-rule call.
    	            	// Error recovery inside the called rule reads this follow stack to learn
    	            	// which tokens may come next.
    	            	PushFollow(Follow._geometricExpression_in_linStatement8658);
    	            	geometricExpression100 = geometricExpression();
    	            	PopFollow();

    	            	stream_geometricExpression.Add(geometricExpression100.Tree);
    	            	int alt46 = 2;
    	            	try 
    	            	{
    	            	int LA46_0 = input.LA(1);

    	            	// The blending parameter is optional and is taken whenever the next token
    	            	// type lies between CApx and CVel inclusive. This depends on those token
    	            	// types having consecutive numbers, so renumbering tokens in that range
    	            	// changes what is accepted.
    	            	if ( ((LA46_0 >= CApx && LA46_0 <= CVel)) )
    	            	{
    	            	    alt46 = 1;
    	            	}
    	            	}
    	            	finally 
    	            	{
    	            		// do for sure before leaving
    	            	}
    	            	switch (alt46) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	PushFollow(Follow._blendingParameter_in_linStatement8660);
    	            	        	blendingParameter101 = blendingParameter();
    	            	        	PopFollow();

    	            	        	stream_blendingParameter.Add(blendingParameter101.Tree);
    	            	        }
    	            	        break;

    	            	}

    	            	// The statement must end with a Newline. Anything else, such as a second
    	            	// expression, makes Match throw, and the whole statement becomes an error
    	            	// node.
    	            	Newline102=(IToken)Match(input,Newline,Follow._Newline_in_linStatement8663); 
    	            	stream_Newline.Add(Newline102);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	// The rewrite starts from an empty nil list. root_1 becomes a subtree
    	            	// whose root is the Lin token node, so later passes find the keyword at
    	            	// the root and its operands as ordered children.
    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    var root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_Lin.NextNode(), root_1);

    	            	    // Child order is fixed: the expression, then the blending parameter
    	            	    // only if one was parsed, then the Newline node. Code that walks this
    	            	    // tree sees either two or three children.
    	            	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
    	            	    if ( stream_blendingParameter.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_blendingParameter.NextTree());

    	            	    }
    	            	    // Reset rewinds the stream's read position after its optional element
    	            	    // has been used.
    	            	    stream_blendingParameter.Reset();
    	            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	// root_0 is a nil list holding the single statement subtree, and
    	            	// RulePostProcessing below unwraps it.
    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Branch 2 has the same layout, but its operand comes from noPoint rather
    	            	// than a geometric expression. A blending parameter is still accepted
    	            	// here.
    	            	Lin103=(IToken)Match(input,Lin,Follow._Lin_in_linStatement8684); 
    	            	stream_Lin.Add(Lin103);

    	            	PushFollow(Follow._noPoint_in_linStatement8686);
    	            	noPoint104 = noPoint();
    	            	PopFollow();

    	            	stream_noPoint.Add(noPoint104.Tree);
    	            	int alt47 = 2;
    	            	try 
    	            	{
    	            	int LA47_0 = input.LA(1);

    	            	if ( ((LA47_0 >= CApx && LA47_0 <= CVel)) )
    	            	{
    	            	    alt47 = 1;
    	            	}
    	            	}
    	            	finally 
    	            	{
    	            		// do for sure before leaving
    	            	}
    	            	switch (alt47) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	PushFollow(Follow._blendingParameter_in_linStatement8688);
    	            	        	blendingParameter105 = blendingParameter();
    	            	        	PopFollow();

    	            	        	stream_blendingParameter.Add(blendingParameter105.Tree);
    	            	        }
    	            	        break;

    	            	}

    	            	Newline106=(IToken)Match(input,Newline,Follow._Newline_in_linStatement8691); 
    	            	stream_Newline.Add(Newline106);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    var root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_Lin.NextNode(), root_1);

    	            	    // The noPoint tree takes the first-child position. Consumers tell the
    	            	    // two branches apart by the kind of that first child.
    	            	    adaptor.AddChild(root_1, stream_noPoint.NextTree());
    	            	    if ( stream_blendingParameter.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_blendingParameter.NextTree());

    	            	    }
    	            	    stream_blendingParameter.Reset();
    	            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;

    	    }
    	    // Stop is the last consumed token, which on success is the Newline. Together with
    	    // Start it sets the token range recorded on the resulting tree.
    	    retval.Stop = input.LT(-1);

    		// RulePostProcessing turns a nil root with one child into that child, so callers
    		// receive the Lin subtree itself rather than a list.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries((object)retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

            catch (RecognitionException re)
        {
        	// Recover skips tokens until one that may legally follow, so parsing can continue at a
        	// later statement. The error node covers Start through the last consumed token.
        	ReportError(re);
        	Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }

        finally 
    	{
            // do for sure before leaving
        }
        // A return scope always comes back. Callers detect failure by finding an error node in the
        // tree, not by catching an exception.
        return retval;
    }
    // $ANTLR end "linStatement"

    // $ANTLR start "linRelStatement"
    [GrammarRule("linRelStatement")]
    public AstParserRuleReturnScope<object, IToken> linRelStatement()
    {
        // linRelStatement follows the same scheme as linStatement, with LinRel as the keyword and
        // an extra optional litEnum in the expression branch.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken LinRel107 = null;
        IToken Newline110 = null;
        IToken LinRel111 = null;
        IToken Newline113 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression108 = null;
        AstParserRuleReturnScope<object, IToken> blendingParameter109 = null;
        AstParserRuleReturnScope<object, IToken> litEnum112 = null;
        AstParserRuleReturnScope<object, IToken> noPoint114 = null;

        RewriteRuleTokenStream stream_LinRel = new RewriteRuleTokenStream(adaptor, "token LinRel");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleSubtreeStream stream_blendingParameter = new RewriteRuleSubtreeStream(adaptor, "rule blendingParameter");
        RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor, "rule litEnum");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
        RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor, "rule noPoint");
        try 
    	{
    	    // alt51 is 1 for LinRel followed by a geometric expression and 2 for the
    	    // exclamation-mark form. Any other token throws from the checks below with decision
    	    // 124.
    	    int alt51 = 2;
    	    try 
    	    {
    	    int LA51_0 = input.LA(1);

    	    if ( (LA51_0 == LinRel) )
    	    {
    	        // The second token is needed for the same reason as in linStatement: both branches
    	        // start with LinRel.
    	        int LA51_1 = input.LA(2);

    	        if ( (LA51_1 == BracketCurlyLeft || LA51_1 == Id) )
    	        {
    	            alt51 = 1;
    	        }
    	        else if ( (LA51_1 == ExclamationMark) )
    	        {
    	            alt51 = 2;
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d51s1 =
    	                new NoViableAltException("", 124, 1, input);

    	            throw nvae_d51s1;
    	        }
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d51s0 =
    	            new NoViableAltException("", 124, 0, input);

    	        throw nvae_d51s0;
    	    }
    	    } 
    	    finally 
    	    {
    	    	// do for sure before leaving
    	    }
    	    switch (alt51) 
    	    {
    	        case 1 :
    	            {
    	            	LinRel107=(IToken)Match(input,LinRel,Follow._LinRel_in_linRelStatement8731); 
    	            	stream_LinRel.Add(LinRel107);

    	            	PushFollow(Follow._geometricExpression_in_linRelStatement8733);
    	            	geometricExpression108 = geometricExpression();
    	            	PopFollow();

    	            	stream_geometricExpression.Add(geometricExpression108.Tree);
    	            	int alt48 = 2;
    	            	try 
    	            	{
    	            	int LA48_0 = input.LA(1);

    	            	// The same CApx..CVel range decides whether a blending parameter follows
    	            	// the expression.
    	            	if ( ((LA48_0 >= CApx && LA48_0 <= CVel)) )
    	            	{
    	            	    alt48 = 1;
    	            	}
    	            	}
    	            	finally 
    	            	{
    	            		// do for sure before leaving
    	            	}
    	            	switch (alt48) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	PushFollow(Follow._blendingParameter_in_linRelStatement8735);
    	            	        	blendingParameter109 = blendingParameter();
    	            	        	PopFollow();

    	            	        	stream_blendingParameter.Add(blendingParameter109.Tree);
    	            	        }
    	            	        break;

    	            	}

    	            	int alt49 = 2;
    	            	try 
    	            	{
    	            	int LA49_0 = input.LA(1);

    	            	// litEnum is optional and is taken only when the next token is NrSign. It
    	            	// is checked after the blending parameter, so when both appear the
    	            	// blending token must come first. Input with the NrSign first leaves the
    	            	// blending token to fail at the Newline match.
    	            	if ( (LA49_0 == NrSign) )
    	            	{
    	            	    alt49 = 1;
    	            	}
    	            	}
    	            	finally 
    	            	{
    	            		// do for sure before leaving
    	            	}
    	            	switch (alt49) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	PushFollow(Follow._litEnum_in_linRelStatement8738);
    	            	        	litEnum112 = litEnum();
    	            	        	PopFollow();

    	            	        	stream_litEnum.Add(litEnum112.Tree);
    	            	        }
    	            	        break;

    	            	}

    	            	// After the optional parts, anything other than Newline throws and the
    	            	// statement becomes an error node.
    	            	Newline110=(IToken)Match(input,Newline,Follow._Newline_in_linRelStatement8741); 
    	            	stream_Newline.Add(Newline110);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    var root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_LinRel.NextNode(), root_1);

    	            	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
    	            	    if ( stream_blendingParameter.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_blendingParameter.NextTree());

    	            	    }
    	            	    stream_blendingParameter.Reset();
    	            	    // Children are the expression, the optional blending parameter, the
    	            	    // optional litEnum, then Newline. With only one of the two optional
    	            	    // parts, the child count is three either way, so the node type of the
    	            	    // middle child tells which one was given.
    	            	    if ( stream_litEnum.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_litEnum.NextTree());

    	            	    }
    	            	    stream_litEnum.Reset();
    	            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Branch 2 accepts only noPoint followed by Newline. Unlike linStatement's
    	            	// second branch, it allows no blending parameter or enum, so such input
    	            	// fails at the Newline match.
    	            	LinRel111=(IToken)Match(input,LinRel,Follow._LinRel_in_linRelStatement8765); 
    	            	stream_LinRel.Add(LinRel111);

    	            	PushFollow(Follow._noPoint_in_linRelStatement8767);
    	            	noPoint114 = noPoint();
    	            	PopFollow();

    	            	stream_noPoint.Add(noPoint114.Tree);
    	            	Newline113=(IToken)Match(input,Newline,Follow._Newline_in_linRelStatement8769); 
    	            	stream_Newline.Add(Newline113);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    var root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_LinRel.NextNode(), root_1);

    	            	    // The tree is the LinRel root with exactly two children: the noPoint
    	            	    // tree and the Newline node.
    	            	    adaptor.AddChild(root_1, stream_noPoint.NextTree());
    	            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;

    	    }
    	    // Stop is set only on the success path. After an error, the error node's range comes
    	    // from input.LT(-1) instead.
    	    retval.Stop = input.LT(-1);

    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries((object)retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

            catch (RecognitionException re)
        {
        	// Recovery works as in linStatement: report the error, skip to a plausible follow
        	// token, and return an error node spanning the consumed tokens.
        	ReportError(re);
        	Recover(input,re);
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }

        finally 
    	{
            // do for sure before leaving
        }
        return retval;
    }
    // $ANTLR end "linRelStatement"

    // $ANTLR start "circStatement"
    [GrammarRule("circStatement")]
    public AstParserRuleReturnScope<object, IToken> circStatement()
    {
        // circStatement parses Circ followed by two comma-separated geometric expressions, labeled
        // helpPoint and point in that order. These may be followed by an optional comma, Id and
        // addition clause, an optional blending parameter and a Newline.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Circ115 = null;
        IToken Comma116 = null;
        IToken Comma117 = null;
        IToken Newline118 = null;
        IToken Circ119 = null;
        IToken Newline120 = null;
        // ca holds the Id token of the optional trailing clause. It stays null when the clause is
        // absent, and the rewrite relies on that to leave the Id out.
        IToken ca = null;
        // point and helpPoint both come from geometricExpression. They are kept as separate labels
        // so the rewrite can place each one by role instead of drawing both from one stream.
        AstParserRuleReturnScope<object, IToken> point = null;
        AstParserRuleReturnScope<object, IToken> helpPoint = null;
        AstParserRuleReturnScope<object, IToken> addition121 = null;
        AstParserRuleReturnScope<object, IToken> blendingParameter122 = null;
        AstParserRuleReturnScope<object, IToken> noPoint123 = null;

        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
        RewriteRuleTokenStream stream_Circ = new RewriteRuleTokenStream(adaptor, "token Circ");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleSubtreeStream stream_blendingParameter = new RewriteRuleSubtreeStream(adaptor, "rule blendingParameter");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
        RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor, "rule noPoint");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
        try 
    	{
    	    int alt54 = 2;
    	    try 
    	    {
    	    int LA54_0 = input.LA(1);

    	    if ( (LA54_0 == Circ) )
    	    {
    	        int LA54_1 = input.LA(2);

    	        // As in the Lin rules, the token after Circ chooses between the two-point form and
    	        // the noPoint form. Decision 127 is reported when it is neither.
    	        if ( (LA54_1 == BracketCurlyLeft || LA54_1 == Id) )
    	        {
    	            alt54 = 1;
    	        }
    	        else if ( (LA54_1 == ExclamationMark) )
    	        {
    	            alt54 = 2;
    	        }
    	        else 
    	        {
    	            NoViableAltException nvae_d54s1 =
    	                new NoViableAltException("", 127, 1, input);

    	            throw nvae_d54s1;
    	        }
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d54s0 =
    	            new NoViableAltException("", 127, 0, input);

    	        throw nvae_d54s0;
    	    }
    	    } 
    	    finally 
    	    {
    	    	// do for sure before leaving
    	    }
    	    switch (alt54) 
    	    {
    	        case 1 :
    	            {
    	            	Circ115=(IToken)Match(input,Circ,Follow._Circ_in_circStatement8808); 
    	            	stream_Circ.Add(Circ115);

    	            	PushFollow(Follow._geometricExpression_in_circStatement8812);
    	            	// The first expression is stored as the help point. Swapping the two calls
    	            	// would swap the meaning of the two points in the tree.
    	            	helpPoint = geometricExpression();
    	            	PopFollow();

    	            	stream_geometricExpression.Add(helpPoint.Tree);
    	            	// A comma is required between the two points. Without it, Match throws and
    	            	// the whole statement becomes an error node.
    	            	Comma116=(IToken)Match(input,Comma,Follow._Comma_in_circStatement8814); 
    	            	stream_Comma.Add(Comma116);

    	            	PushFollow(Follow._geometricExpression_in_circStatement8818);
    	            	point = geometricExpression();
    	            	PopFollow();

    	            	stream_geometricExpression.Add(point.Tree);
    	            	int alt50 = 2;
    	            	try 
    	            	{
    	            	int LA50_0 = input.LA(1);

    	            	// Only one token is checked here, so any comma after the end point commits
    	            	// to the comma, Id and addition clause. A comma followed by something
    	            	// other than an Id fails in Match instead of being left for a later rule.
    	            	if ( (LA50_0 == Comma) )
    	            	{
    	            	    alt50 = 1;
    	            	}
    	            	}
    	            	finally 
    	            	{
    	            		// do for sure before leaving
    	            	}
    	            	switch (alt50) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Comma117=(IToken)Match(input,Comma,Follow._Comma_in_circStatement8821); 
    	            	        	stream_Comma.Add(Comma117);

    	            	        	// The Id must come directly after the comma, followed by an
    	            	        	// addition expression. The Id token is kept as a node and is
    	            	        	// not interpreted here.
    	            	        	ca=(IToken)Match(input,Id,Follow._Id_in_circStatement8825); 
    	            	        	stream_Id.Add(ca);

    	            	        	PushFollow(Follow._addition_in_circStatement8827);
    	            	        	addition121 = addition();
    	            	        	PopFollow();

    	            	        	stream_addition.Add(addition121.Tree);
    	            	        }
    	            	        break;

    	            	}

    	            	int alt51 = 2;
    	            	try 
    	            	{
    	            	int LA51_0 = input.LA(1);

    	            	if ( ((LA51_0 >= CApx && LA51_0 <= CVel)) )
    	            	{
    	            	    // The blending parameter comes after the optional clause and uses the
    	            	    // same CApx..CVel range test as the other rules.
    	            	    alt51 = 1;
    	            	}
    	            	}
    	            	finally 
    	            	{
    	            		// do for sure before leaving
    	            	}
    	            	switch (alt51) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	PushFollow(Follow._blendingParameter_in_circStatement8831);
    	            	        	blendingParameter122 = blendingParameter();
    	            	        	PopFollow();

    	            	        	stream_blendingParameter.Add(blendingParameter122.Tree);
    	            	        }
    	            	        break;

    	            	}

    	            	Newline118=(IToken)Match(input,Newline,Follow._Newline_in_circStatement8834); 
    	            	stream_Newline.Add(Newline118);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	// The rewrite streams are built from the saved labels, so helpPoint and
    	            	// point each hold exactly one tree. stream_ca is built from ca, which is
    	            	// null when the clause was skipped.
    	            	RewriteRuleTokenStream stream_ca = new RewriteRuleTokenStream(adaptor, "token ca", ca);
    	            	RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", helpPoint!=null ? helpPoint.Tree : null);
    	            	RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", point!=null ? point.Tree : null);
    	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    var root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_Circ.NextNode(), root_1);

    	            	    {
    	            	    var root_2 = (object)adaptor.Nil();
    	            	    // An imaginary CircHelpPoint node, which has no token in the input,
    	            	    // wraps the help point. This lets consumers distinguish it from the
    	            	    // end point by node type rather than by position alone.
    	            	    root_2 = (object)adaptor.BecomeRoot(adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

    	            	    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

    	            	    adaptor.AddChild(root_1, root_2);
    	            	    }
    	            	    // The final child order is: the CircHelpPoint wrapper, the end point,
    	            	    // the Id and addition if the clause was present, the blending
    	            	    // parameter if present, then Newline. The commas are matched but never
    	            	    // read from stream_Comma, so they do not appear in the tree.
    	            	    adaptor.AddChild(root_1, stream_point.NextTree());
    	            	    if ( stream_ca.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_ca.NextNode());

    	            	    }
    	            	    stream_ca.Reset();
    	            	    // The Id and the addition are checked separately, but they come from
    	            	    // the same clause, so on success both are present or both are absent.
    	            	    if ( stream_addition.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_addition.NextTree());

    	            	    }
    	            	    stream_addition.Reset();
    	            	    if ( stream_blendingParameter.HasNext )
    	            	    {
    	            	        adaptor.AddChild(root_1, stream_blendingParameter.NextTree());

    	            	    }
    	            	    stream_blendingParameter.Reset();
    	            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// Branch 2 accepts only noPoint and Newline. As in linRelStatement, no
    	            	// blending parameter may follow.
    	            	Circ119=(IToken)Match(input,Circ,Follow._Circ_in_circStatement8875); 
    	            	stream_Circ.Add(Circ119);

    	            	PushFollow(Follow._noPoint_in_circStatement8877);
    	            	noPoint123 = noPoint();
    	            	PopFollow();

    	            	stream_noPoint.Add(noPoint123.Tree);
    	            	Newline120=(IToken)Match(input,Newline,Follow._Newline_in_circStatement8879); 
    	            	stream_Newline.Add(Newline120);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    var root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(stream_Circ.NextNode(), root_1);

    	            	    // The result is the Circ root with the noPoint tree and the Newline
    	            	    // node as its only children.
    	            	    adaptor.AddChild(root_1, stream_noPoint.NextTree());
    	            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;

    	    }
    	    retval.Stop = input.LT(-1);

    		// The nil list holding the Circ subtree is unwrapped, and the token range from Start
    		// to Stop is recorded on the result.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries((object)retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
        }

            catch (RecognitionException re)
        {
        	ReportError(re);
        	Recover(input,re);
    	// The error node covers everything consumed since Start, including tokens skipped by
    	// Recover.
    	retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }

        finally 
    	{
            // do for sure before leaving
        }
        // Whether it succeeded or failed, the caller gets the scope with its tree, or the error
        // node in its place.
        return retval;
    }
    // $ANTLR end "circStatement"
}
} // namespace BelneVel.Krl2.Parsing 
