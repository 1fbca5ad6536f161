/*
 * Parses the statements that begin with a Ptp, AsyPtp or PtpRel token, plus the blending-parameter
 * tokens that may follow them, and turns each into a syntax tree through the runtime's tree
 * adaptor. Each rule method reads tokens from the shared input stream and picks an alternative by
 * peeking one token ahead. It then matches tokens or calls sub-rules such as expressionGeometric,
 * ptpBlending and litEnum, and rewrites the result into a tree whose root need not be the first
 * token. Every method returns a scope holding that tree and the first and last tokens it covered.
 * On a RecognitionException a method reports the error, resynchronizes the stream and returns an
 * error node, so the calling rule keeps parsing. Sub-rule calls are wrapped in PushFollow and
 * PopFollow so that recovery inside the callee knows which tokens may legally come next.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace  BelneVel.Krl.Parsing 
{
public partial class KrlParser : global::Antlr.Runtime.Parser
{
    /// <summary>
    /// Accepts exactly one token, COri or CVel, and yields a single childless node of type
    /// BlendingParameterSecondCOri or BlendingParameterSecondCVel. The matched token itself does
    /// not appear in the tree, so its position survives only through the token boundaries set at
    /// the end. Any other next token raises NoViableAltException before anything is consumed.
    /// </summary>
    [global::Antlr.Runtime.GrammarRule("ptpBlendingSecondDis")]
    private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> ptpBlendingSecondDis()
    {
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
        // Start is taken before any token is consumed, so both the success path and the error node
        // can span from the rule's first token.
        retval.Start = (global::Antlr.Runtime.IToken)input.LT(1);
        object root_0 = null;
        global::Antlr.Runtime.IToken COri35 = null;
        global::Antlr.Runtime.IToken CVel36 = null;

        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_CVel = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token CVel");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_COri = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token COri");
        try 
    	{
    	    // alt3 holds the chosen alternative: it is set to 1 or 2 for the two accepted tokens,
    	    // and the else branch throws, so the switch below only runs with a choice made from
    	    // the actual next token.
    	    int alt3 = 2;
    	    try 
    	    {
    	        // LA(1) peeks at the type of the next token without consuming it; one token is
    	        // enough to tell the two alternatives apart.
    	        int LA3_0 = input.LA(1);

    	        if ( (LA3_0 == COri) )
    	        {
    	            alt3 = 1;
    	        }
    	        else if ( (LA3_0 == CVel) )
    	        {
    	            alt3 = 2;
    	        }
    	        else 
    	        {
    	            // Neither accepted token is next. The exception carries decision 105 and the
    	            // current stream position, and the outer catch reports it and recovers.
    	            NoViableAltException nvae_d3s0 =
    	                new NoViableAltException("", 105, 0, input);

    	            throw nvae_d3s0;
    	        }
    	    }
    	    finally 
    	    {
    	    }
    	    switch (alt3) 
    	    {
    	        case 1 :
    	            {
    	            	// Match consumes the COri token. A mismatch the runtime cannot repair
    	            	// raises a RecognitionException, which is handled at the end of the
    	            	// method.
    	            	COri35=(global::Antlr.Runtime.IToken)Match(input,COri,Follow._COri_in_ptpBlendingSecondDis6936); 
    	            	stream_COri.Add(COri35);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	// Rewrite: a nil list is started, a node created from the
    	            	// BlendingParameterSecondCOri token type becomes the root of an otherwise
    	            	// empty subtree, and that subtree is appended to the list. For input COri
    	            	// the result is one BlendingParameterSecondCOri node whose text is the
    	            	// type name rather than the source text.
    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCOri, "BlendingParameterSecondCOri"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	CVel36=(global::Antlr.Runtime.IToken)Match(input,CVel,Follow._CVel_in_ptpBlendingSecondDis6947); 
    	            	stream_CVel.Add(CVel36);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	// Same rewrite as the COri branch, giving one childless
    	            	// BlendingParameterSecondCVel node for input CVel.
    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCVel, "BlendingParameterSecondCVel"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;

    	    }
    	    // Stop is the last consumed token, LT(-1), which here is the single matched token.
    	    retval.Stop = input.LT(-1);


    		// RulePostProcessing unwraps a nil list that holds one child, so the caller receives
    		// the bare node instead of a list. SetTokenBoundaries then records the Start-to-Stop
    		// token span on that node.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
    	}
    	catch (RecognitionException e)
    	{
    		// Error path: the error is reported, Recover skips tokens until one that may follow
    		// this rule, and the tree becomes an error node covering Start through the last
    		// consumed token. The method returns normally rather than rethrowing, so the enclosing
    		// rule continues with the error node in place of this subtree.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }
    /// <summary>
    /// Works like ptpBlendingSecondDis but also accepts CDis, which produces a childless
    /// BlendingParameterSecondCDis node. COri and CVel produce the same node types as there. The
    /// three accepted tokens are told apart by a switch on the next token.
    /// </summary>
    [global::Antlr.Runtime.GrammarRule("ptpBlendingSecondPtpt")]
    private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> ptpBlendingSecondPtpt()
    {
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
        retval.Start = (global::Antlr.Runtime.IToken)input.LT(1);
        object root_0 = null;
        global::Antlr.Runtime.IToken CDis37 = null;
        global::Antlr.Runtime.IToken COri38 = null;
        global::Antlr.Runtime.IToken CVel39 = null;

        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_CVel = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token CVel");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_CDis = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token CDis");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_COri = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token COri");
        try 
    	{
    	    int alt4 = 3;
    	    try 
    	    {
    	        // Peek one token: CDis, COri and CVel map to alternatives 1, 2 and 3, and anything
    	        // else throws with decision 106 without consuming.
    	        switch ( input.LA(1) ) 
    	        {
    	        case CDis:
    	        	{
    	            alt4 = 1;
    	            }
    	            break;
    	        case COri:
    	        	{
    	            alt4 = 2;
    	            }
    	            break;
    	        case CVel:
    	        	{
    	            alt4 = 3;
    	            }
    	            break;
    	        	default:
    	        	    NoViableAltException nvae_d4s0 =
    	        	        new NoViableAltException("", 106, 0, input);

    	        	    throw nvae_d4s0;
    	        }

    	    }
    	    finally 
    	    {
    	    }
    	    switch (alt4) 
    	    {
    	        case 1 :
    	            {
    	            	CDis37=(global::Antlr.Runtime.IToken)Match(input,CDis,Follow._CDis_in_ptpBlendingSecondPtpt6964); 
    	            	stream_CDis.Add(CDis37);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	// For input CDis this builds a single childless
    	            	// BlendingParameterSecondCDis node. The matched CDis token is held in
    	            	// stream_CDis but is not placed in the tree.
    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCDis, "BlendingParameterSecondCDis"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	// COri branch: same rewrite shape, producing a BlendingParameterSecondCOri
    	            	// node.
    	            	COri38=(global::Antlr.Runtime.IToken)Match(input,COri,Follow._COri_in_ptpBlendingSecondPtpt6975); 
    	            	stream_COri.Add(COri38);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCOri, "BlendingParameterSecondCOri"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 3 :
    	            {
    	            	// CVel branch: same rewrite shape, producing a BlendingParameterSecondCVel
    	            	// node.
    	            	CVel39=(global::Antlr.Runtime.IToken)Match(input,CVel,Follow._CVel_in_ptpBlendingSecondPtpt6986); 
    	            	stream_CVel.Add(CVel39);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCVel, "BlendingParameterSecondCVel"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;

    	    }
    	    // The success path ends as in ptpBlendingSecondDis: one bare node, tagged with the
    	    // one-token span it came from.
    	    retval.Stop = input.LT(-1);


    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
    	}
    	catch (RecognitionException e)
    	{
    		// On failure an error node stands in for the blending parameter, and parsing continues
    		// in the caller.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }
    /// <summary>
    /// Accepts the same three tokens and builds the same three node types as ptpBlendingSecondPtpt.
    /// Only the decision number in its error (107) and the follow sets used for recovery differ, so
    /// a change made to one of these two rules does not carry over to the other.
    /// </summary>
    [global::Antlr.Runtime.GrammarRule("ptpBlendingSecondAapx")]
    private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> ptpBlendingSecondAapx()
    {
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
        retval.Start = (global::Antlr.Runtime.IToken)input.LT(1);
        object root_0 = null;
        global::Antlr.Runtime.IToken CDis40 = null;
        global::Antlr.Runtime.IToken COri41 = null;
        global::Antlr.Runtime.IToken CVel42 = null;

        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_CVel = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token CVel");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_CDis = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token CDis");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_COri = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token COri");
        try 
    	{
    	    int alt5 = 3;
    	    try 
    	    {
    	        // A token other than CDis, COri or CVel reaches the default case and throws
    	        // NoViableAltException before anything is consumed.
    	        switch ( input.LA(1) ) 
    	        {
    	        case CDis:
    	        	{
    	            alt5 = 1;
    	            }
    	            break;
    	        case COri:
    	        	{
    	            alt5 = 2;
    	            }
    	            break;
    	        case CVel:
    	        	{
    	            alt5 = 3;
    	            }
    	            break;
    	        	default:
    	        	    NoViableAltException nvae_d5s0 =
    	        	        new NoViableAltException("", 107, 0, input);

    	        	    throw nvae_d5s0;
    	        }

    	    }
    	    finally 
    	    {
    	    }
    	    switch (alt5) 
    	    {
    	        case 1 :
    	            {
    	            	CDis40=(global::Antlr.Runtime.IToken)Match(input,CDis,Follow._CDis_in_ptpBlendingSecondAapx7010); 
    	            	stream_CDis.Add(CDis40);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	// Each branch drops its matched token and emits only the type node; for
    	            	// example, input CVel gives a childless BlendingParameterSecondCVel.
    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCDis, "BlendingParameterSecondCDis"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 2 :
    	            {
    	            	COri41=(global::Antlr.Runtime.IToken)Match(input,COri,Follow._COri_in_ptpBlendingSecondAapx7028); 
    	            	stream_COri.Add(COri41);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCOri, "BlendingParameterSecondCOri"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;
    	        case 3 :
    	            {
    	            	CVel42=(global::Antlr.Runtime.IToken)Match(input,CVel,Follow._CVel_in_ptpBlendingSecondAapx7046); 
    	            	stream_CVel.Add(CVel42);



    	            	// AST REWRITE
    	            	retval.Tree = root_0;
    	            	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	            	root_0 = (object)adaptor.Nil();
    	            	{
    	            	    {
    	            	    object root_1 = (object)adaptor.Nil();
    	            	    root_1 = (object)adaptor.BecomeRoot(adaptor.Create(BlendingParameterSecondCVel, "BlendingParameterSecondCVel"), root_1);

    	            	    adaptor.AddChild(root_0, root_1);
    	            	    }

    	            	}

    	            	retval.Tree = root_0;
    	            }
    	            break;

    	    }
    	    // The success path unwraps the single node and tags it with its one-token span, as in
    	    // the other blending rules.
    	    retval.Stop = input.LT(-1);


    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
    	}
    	catch (RecognitionException e)
    	{
    		// The error is reported, the stream is resynchronized, and an error node spanning from
    		// Start is returned in place of the parameter.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }
    /// <summary>
    /// Parses Ptp, a geometric expression, an optional blending part and a closing Newline. It
    /// builds a tree rooted at the Ptp token, with the other parts as its children in input order.
    /// The Newline token is kept as the last child rather than dropped.
    /// </summary>
    [global::Antlr.Runtime.GrammarRule("ptpStmt")]
    private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> ptpStmt()
    {
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
        retval.Start = (global::Antlr.Runtime.IToken)input.LT(1);
        object root_0 = null;
        global::Antlr.Runtime.IToken Ptp43 = null;
        global::Antlr.Runtime.IToken Newline46 = null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> expressionGeometric44 =null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> ptpBlending45 =null;

        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Newline");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Ptp = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Ptp");
        // Subtree streams hold sub-rule results until the rewrite places them; stream_ptpBlending
        // stays empty when the optional part is skipped.
        global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_ptpBlending = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule ptpBlending");
        global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_expressionGeometric = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule expressionGeometric");
        try 
    	{
    	    {
    	    	// The statement must start with Ptp. The token is collected into stream_Ptp so the
    	    	// rewrite can make it the root.
    	    	Ptp43=(global::Antlr.Runtime.IToken)Match(input,Ptp,Follow._Ptp_in_ptpStmt7063); 
    	    	stream_Ptp.Add(Ptp43);

    	    	// The follow set pushed around the call tells recovery inside expressionGeometric
    	    	// which tokens may come after it in this statement. PopFollow removes that set
    	    	// once the call returns.
    	    	PushFollow(Follow._expressionGeometric_in_ptpStmt7065);
    	    	expressionGeometric44 = expressionGeometric();
    	    	PopFollow();

    	    	// The sub-rule's tree is queued for the rewrite. If that sub-rule failed and
    	    	// recovered, this tree is an error node.
    	    	stream_expressionGeometric.Add(expressionGeometric44.Tree);
    	    	int alt6 = 2;
    	    	try 
    	    	{
    	    	    int LA6_0 = input.LA(1);

    	    	    // Blending is tried only when the next token's type lies in the numeric range
    	    	    // CApx to CDis or equals CPtp, so this test depends on how the token type
    	    	    // constants are numbered. Any other token, including Newline, skips it: Ptp,
    	    	    // an expression and then Newline leaves alt6 at 2.
    	    	    if ( ((LA6_0 >= CApx && LA6_0 <= CDis) || LA6_0 == CPtp) )
    	    	    {
    	    	        alt6 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    	{
    	    	}
    	    	switch (alt6) 
    	    	{
    	    	    case 1 :
    	    	        {
    	    	        	// ptpBlending parses the blending part, and its tree is queued so the
    	    	        	// rewrite adds it only when present.
    	    	        	PushFollow(Follow._ptpBlending_in_ptpStmt7067);
    	    	        	ptpBlending45 = ptpBlending();
    	    	        	PopFollow();

    	    	        	stream_ptpBlending.Add(ptpBlending45.Tree);

    	    	        }
    	    	        break;

    	    	}

    	    	// The statement must end in Newline. A stray token after the expression or
    	    	// blending part is reported at this match.
    	    	Newline46=(global::Antlr.Runtime.IToken)Match(input,Newline,Follow._Newline_in_ptpStmt7071); 
    	    	stream_Newline.Add(Newline46);



    	    	// AST REWRITE
    	    	// elements:          Ptp, Newline, expressionGeometric, ptpBlending
    	    	retval.Tree = root_0;
    	    	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	// Rewrite: a new node built from the Ptp token becomes the root. Its children are
    	    	// the expressionGeometric tree, then the ptpBlending tree when one was parsed,
    	    	// then a node for Newline. Ptp, an expression, CDis and Newline gives (Ptp
    	    	// expression blending Newline); without blending it gives (Ptp expression
    	    	// Newline).
    	    	root_0 = (object)adaptor.Nil();
    	    	{
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_Ptp.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
    	    	    // HasNext is true only if the optional branch ran. Reset afterwards rewinds
    	    	    // the stream's cursor and does not change the tree already built.
    	    	    if ( stream_ptpBlending.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_ptpBlending.NextTree());

    	    	    }
    	    	    stream_ptpBlending.Reset();
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    retval.Stop = input.LT(-1);


    		// RulePostProcessing unwraps the nil list around the single Ptp subtree, and the
    		// recorded span runs from the Ptp token to the Newline token.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
    	}
    	catch (RecognitionException e)
    	{
    		// A failure anywhere, including at the mandatory Newline, replaces the whole statement
    		// with one error node running from Ptp to the last consumed token.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }
    /// <summary>
    /// Same structure as ptpStmt but without the blending option: AsyPtp, a geometric expression
    /// and Newline, rewritten to (AsyPtp expression Newline). A blending token after the expression
    /// is not part of this rule and is reported as an error at the Newline match.
    /// </summary>
    [global::Antlr.Runtime.GrammarRule("asyPtpStmt")]
    private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> asyPtpStmt()
    {
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
        retval.Start = (global::Antlr.Runtime.IToken)input.LT(1);
        object root_0 = null;
        global::Antlr.Runtime.IToken AsyPtp47 = null;
        global::Antlr.Runtime.IToken Newline49 = null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> expressionGeometric48 =null;

        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_AsyPtp = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token AsyPtp");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Newline");
        global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_expressionGeometric = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule expressionGeometric");
        try 
    	{
    	    {
    	    	// AsyPtp must come first; it is collected so the rewrite can turn it into the root
    	    	// node.
    	    	AsyPtp47=(global::Antlr.Runtime.IToken)Match(input,AsyPtp,Follow._AsyPtp_in_asyPtpStmt7104); 
    	    	stream_AsyPtp.Add(AsyPtp47);

    	    	// The follow set in effect during expressionGeometric is specific to this call
    	    	// site, so recovery inside it expects Newline next.
    	    	PushFollow(Follow._expressionGeometric_in_asyPtpStmt7106);
    	    	expressionGeometric48 = expressionGeometric();
    	    	PopFollow();

    	    	stream_expressionGeometric.Add(expressionGeometric48.Tree);
    	    	Newline49=(global::Antlr.Runtime.IToken)Match(input,Newline,Follow._Newline_in_asyPtpStmt7109); 
    	    	stream_Newline.Add(Newline49);



    	    	// AST REWRITE
    	    	// elements:          Newline, AsyPtp, expressionGeometric
    	    	retval.Tree = root_0;
    	    	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	{
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    // The AsyPtp token becomes the root, and it always gets exactly two children:
    	    	    // the expression tree and the Newline node.
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_AsyPtp.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    retval.Stop = input.LT(-1);


    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		// The span recorded on the tree runs from AsyPtp to Newline, which are the rule's
    		// first and last consumed tokens.
    		adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
    	}
    	catch (RecognitionException e)
    	{
    		// As in the other rules, an error yields an error node for the whole statement instead
    		// of a rethrow.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }
    /// <summary>
    /// Parses PtpRel, a geometric expression, an optional blending part, an optional litEnum and
    /// Newline, in that fixed input order, and builds (PtpRel expression blending? litEnum?
    /// Newline). The two optional parts are decided independently, so either, both or neither may
    /// appear.
    /// </summary>
    [global::Antlr.Runtime.GrammarRule("ptpRelStmt")]
    private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> ptpRelStmt()
    {
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
        retval.Start = (global::Antlr.Runtime.IToken)input.LT(1);
        object root_0 = null;
        global::Antlr.Runtime.IToken PtpRel50 = null;
        global::Antlr.Runtime.IToken Newline54 = null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> expressionGeometric51 =null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> ptpBlending52 =null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> litEnum53 =null;

        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_PtpRel = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token PtpRel");
        global::Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new global::Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Newline");
        global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_ptpBlending = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule ptpBlending");
        global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_expressionGeometric = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule expressionGeometric");
        // stream_ptpBlending and stream_litEnum each hold at most one tree, and each is empty when
        // its optional part is absent.
        global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_litEnum = new global::Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule litEnum");
        try 
    	{
    	    {
    	    	PtpRel50=(global::Antlr.Runtime.IToken)Match(input,PtpRel,Follow._PtpRel_in_ptpRelStmt7130); 
    	    	stream_PtpRel.Add(PtpRel50);

    	    	PushFollow(Follow._expressionGeometric_in_ptpRelStmt7132);
    	    	expressionGeometric51 = expressionGeometric();
    	    	PopFollow();

    	    	stream_expressionGeometric.Add(expressionGeometric51.Tree);
    	    	int alt7 = 2;
    	    	try 
    	    	{
    	    	    int LA7_0 = input.LA(1);

    	    	    // Same blending test as in ptpStmt, relying on token type numbers from CApx to
    	    	    // CDis plus CPtp.
    	    	    if ( ((LA7_0 >= CApx && LA7_0 <= CDis) || LA7_0 == CPtp) )
    	    	    {
    	    	        alt7 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    	{
    	    	}
    	    	switch (alt7) 
    	    	{
    	    	    case 1 :
    	    	        {
    	    	        	PushFollow(Follow._ptpBlending_in_ptpRelStmt7134);
    	    	        	ptpBlending52 = ptpBlending();
    	    	        	PopFollow();

    	    	        	stream_ptpBlending.Add(ptpBlending52.Tree);

    	    	        }
    	    	        break;

    	    	}

    	    	int alt8 = 2;
    	    	try 
    	    	{
    	    	    int LA8_0 = input.LA(1);

    	    	    // litEnum is tried only when the next token is NrSign. Because blending is
    	    	    // decided first, input that puts the enum before the blending part parses the
    	    	    // enum and then fails at the Newline match.
    	    	    if ( (LA8_0 == NrSign) )
    	    	    {
    	    	        alt8 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    	{
    	    	}
    	    	switch (alt8) 
    	    	{
    	    	    case 1 :
    	    	        {
    	    	        	// The follow set for this call lets recovery inside litEnum
    	    	        	// resynchronize on the Newline expected after it.
    	    	        	PushFollow(Follow._litEnum_in_ptpRelStmt7137);
    	    	        	litEnum53 = litEnum();
    	    	        	PopFollow();

    	    	        	stream_litEnum.Add(litEnum53.Tree);

    	    	        }
    	    	        break;

    	    	}

    	    	Newline54=(global::Antlr.Runtime.IToken)Match(input,Newline,Follow._Newline_in_ptpRelStmt7140); 
    	    	stream_Newline.Add(Newline54);



    	    	// AST REWRITE
    	    	// elements:          ptpBlending, PtpRel, expressionGeometric, litEnum, Newline
    	    	retval.Tree = root_0;
    	    	var stream_retval = new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval!=null ? retval.Tree : null);

    	    	root_0 = (object)adaptor.Nil();
    	    	{
    	    	    {
    	    	    object root_1 = (object)adaptor.Nil();
    	    	    // The PtpRel token becomes the root, and the children follow input order, each
    	    	    // optional subtree added only when its stream holds one. For example, PtpRel,
    	    	    // an expression, an NrSign-led enum and Newline with no blending gives (PtpRel
    	    	    // expression litEnum Newline).
    	    	    root_1 = (object)adaptor.BecomeRoot(stream_PtpRel.NextNode(), root_1);

    	    	    adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
    	    	    if ( stream_ptpBlending.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_ptpBlending.NextTree());

    	    	    }
    	    	    stream_ptpBlending.Reset();
    	    	    if ( stream_litEnum.HasNext )
    	    	    {
    	    	        adaptor.AddChild(root_1, stream_litEnum.NextTree());

    	    	    }
    	    	    // Reset rewinds the litEnum stream's cursor; the Newline node is then always
    	    	    // the last child.
    	    	    stream_litEnum.Reset();
    	    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

    	    	    adaptor.AddChild(root_0, root_1);
    	    	    }

    	    	}

    	    	retval.Tree = root_0;
    	    }

    	    retval.Stop = input.LT(-1);


    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
    	}
    	catch (RecognitionException e)
    	{
    		// Any failure, in a sub-rule or at the closing Newline, replaces the whole statement
    		// with one error node starting at PtpRel.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }
    /// <summary>
    /// Parses cartesianBlendingFirst and then, when the next token is CDis or CPtp,
    /// cartesianBlendingSecond. There is no rewrite: both trees are appended to a nil list in input
    /// order. With only the first part the list collapses to that tree; with both parts the result
    /// stays a nil-rooted list of two, which a parent adding it as a child receives as two sibling
    /// children.
    /// </summary>
    [global::Antlr.Runtime.GrammarRule("cartesianBlending")]
    private global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> cartesianBlending()
    {
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> retval = new global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken>();
        retval.Start = (global::Antlr.Runtime.IToken)input.LT(1);
        object root_0 = null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> cartesianBlendingFirst55 =null;
        global::Antlr.Runtime.AstParserRuleReturnScope<object, global::Antlr.Runtime.IToken> cartesianBlendingSecond56 =null;


        try 
    	{
    	    {
    	    	// The nil list is created up front because sub-rule results are added to it
    	    	// directly instead of going through rewrite streams.
    	    	root_0 = (object)adaptor.Nil();

    	    	PushFollow(Follow._cartesianBlendingFirst_in_cartesianBlending7168);
    	    	cartesianBlendingFirst55 = cartesianBlendingFirst();
    	    	PopFollow();

    	    	adaptor.AddChild(root_0, cartesianBlendingFirst55.Tree);
    	    	int alt9 = 2;
    	    	try 
    	    	{
    	    	    int LA9_0 = input.LA(1);

    	    	    // Only CDis or CPtp start the second part. Any other token leaves it out and
    	    	    // is left for the caller to consume.
    	    	    if ( (LA9_0 == CDis || LA9_0 == CPtp) )
    	    	    {
    	    	        alt9 = 1;
    	    	    }
    	    	}
    	    	finally 
    	    	{
    	    	}
    	    	switch (alt9) 
    	    	{
    	    	    case 1 :
    	    	        {
    	    	        	PushFollow(Follow._cartesianBlendingSecond_in_cartesianBlending7170);
    	    	        	cartesianBlendingSecond56 = cartesianBlendingSecond();
    	    	        	PopFollow();

    	    	        	adaptor.AddChild(root_0, cartesianBlendingSecond56.Tree);

    	    	        }
    	    	        break;

    	    	}


    	    }

    	    retval.Stop = input.LT(-1);


    		// RulePostProcessing unwraps the list when it has one child; with two children the
    		// list is returned as is, and the boundaries cover both parts.
    		retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    		adaptor.SetTokenBoundaries(retval.Tree, (global::Antlr.Runtime.IToken) retval.Start, (global::Antlr.Runtime.IToken) retval.Stop);
    	}
    	catch (RecognitionException e)
    	{
    		// On error the partly built list is discarded, and an error node from Start to the
    		// last consumed token is returned instead.
    		ReportError(e);
    		Recover(input,e);
    		retval.Tree = (object)adaptor.ErrorNode(input, (global::Antlr.Runtime.IToken) retval.Start, input.LT(-1), e);

        }
        finally 
    	{
        }
        return retval;
    }
}
}
