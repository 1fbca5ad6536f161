/*
 * Parses spline statements into AST subtrees. A statement is either a Spline ... EndSpline block
 * or a single SPl, SLin or SCirc segment line, and each one ends at a Newline. splineStmt picks
 * one of four alternatives from the next token. It matches that alternative's tokens and
 * sub-rules, collecting each in a rewrite stream, then builds one rooted tree from those streams.
 * splBlendingFlag turns a CDis or CSpl keyword into a node of its own kind, which splineStmt hangs
 * under the statement root. Each sub-rule call sits between PushFollow and PopFollow, and a
 * recognition error in either rule is reported, recovered from and returned as an error node.
 */
namespace  BelneVel.Krl.Parsing 
{
using Antlr.Runtime;
using Antlr.Runtime.Tree;

public partial class KrlParser : Parser
{
    // $ANTLR start "splineStmt"
    [GrammarRule("splineStmt")]
    private AstParserRuleReturnScope<object, IToken> splineStmt()
    {   		
        // The return scope carries the start and stop tokens and the finished tree back to the
        // caller; Start is the first unconsumed token, taken before anything is matched.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        // root_0 stays null until an alternative's rewrite replaces it with a nil list node
        // holding the statement root.
        object root_0 = null;

        // Each matched token and sub-rule result is kept in its own local so the rewrite streams
        // and the error path can refer to it; only the ones in the chosen alternative get set.
        IToken Spline71 = null;
        IToken Newline73 = null;
        IToken EndSpline75 = null;
        IToken Newline77 = null;
        IToken SPl78 = null;
        IToken Newline82 = null;
        IToken SLin83 = null;
        IToken Newline87 = null;
        IToken SCirc88 = null;
        IToken Comma89 = null;
        IToken Comma90 = null;
        IToken Ca91 = null;
        IToken Newline94 = null;
        // helpPoint, point and auxiliaryPoint are the labelled results of the SCirc alternative;
        // the rewrite builds separate streams from the first two so they can be placed in a fixed
        // order.
        AstParserRuleReturnScope<object, IToken> helpPoint = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> point = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt72 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splineCommandStmt74 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splBlendingFlag76 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> expressionGeometric79 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt80 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splBlendingFlag81 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> expressionGeometric84 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt85 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splBlendingFlag86 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> auxiliaryPoint = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> withStmt92 = default(AstParserRuleReturnScope<object, IToken>);

        AstParserRuleReturnScope<object, IToken> splBlendingFlag93 = default(AstParserRuleReturnScope<object, IToken>);

        // Matched tokens are appended to these streams and read back in the rewrite; a token added
        // but never read, such as Comma or Ca, is left out of the tree.
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor,"token Comma");
        RewriteRuleTokenStream stream_SLin = new RewriteRuleTokenStream(adaptor,"token SLin");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_SCirc = new RewriteRuleTokenStream(adaptor,"token SCirc");
        RewriteRuleTokenStream stream_EndSpline = new RewriteRuleTokenStream(adaptor,"token EndSpline");
        RewriteRuleTokenStream stream_Spline = new RewriteRuleTokenStream(adaptor,"token Spline");
        RewriteRuleTokenStream stream_SPl = new RewriteRuleTokenStream(adaptor,"token SPl");
        RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor,"token Ca");
        // Sub-rule trees collect here in parse order, so the rewrite can test HasNext to see
        // whether an optional part was present.
        RewriteRuleSubtreeStream stream_splBlendingFlag = new RewriteRuleSubtreeStream(adaptor,"rule splBlendingFlag");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor,"rule withStmt");
        RewriteRuleSubtreeStream stream_expressionGeometric = new RewriteRuleSubtreeStream(adaptor,"rule expressionGeometric");
        RewriteRuleSubtreeStream stream_splineCommandStmt = new RewriteRuleSubtreeStream(adaptor,"rule splineCommandStmt");
        RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor,"rule expressionArithmetic");
        // Every RecognitionException raised while matching below is caught at the end of this
        // method, so the caller always gets a return scope.
        try 
    	{
            // The decision looks at one token: Spline, SPl, SLin or SCirc selects alternatives 1
            // to 4, and any other token throws at once.
            int alt66 = 4;
            try 
            {
                int LA66_0 = input.LA(1);

                if ( (LA66_0 == Spline) )
                {
                    alt66 = 1;
                }
                else if ( (LA66_0 == SPl) )
                {
                    alt66 = 2;
                }
                else if ( (LA66_0 == SLin) )
                {
                    alt66 = 3;
                }
                else if ( (LA66_0 == SCirc) )
                {
                    alt66 = 4;
                }
                else 
                {
                    // The exception carries the decision and state numbers and the input position,
                    // and the catch below reports it.
                    NoViableAltException nvae_d66s0 =
                        new NoViableAltException("", 152, 0, input);

                    throw nvae_d66s0;
                }
            }
            finally 
            {
            }

            // Each case matches its part of the grammar left to right and then runs its own
            // rewrite, so retval.Tree is set inside the case.
            switch (alt66) 
            {
                case 1 :
                    // Spline ( withStmt )? Newline ( splineCommandStmt )* EndSpline ( splBlendingFlag )? Newline
                    {
                    	// Match consumes the token when it has the expected type; the Follow set
                    	// passed along is used for recovery if it does not.
                    	Spline71=(IToken)Match(input,Spline,Follow._Spline_in_splineStmt7743);  
                    	stream_Spline.Add(Spline71);
                    	// An optional withStmt is taken only when the next token is Id; any other
                    	// token skips it and moves on to the Newline.
                    	int alt67 = 2;
                    	try 
                    	{
                    	    int LA67_0 = input.LA(1);

                    	    if ( (LA67_0 == Id) )
                    	    {
                    	        alt67 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt67) 
                    	{
                    	    case 1 :
                    	        {
                    	        	// The follow set is pushed before the call and popped right
                    	        	// after it, so a sub-rule's error recovery knows what may come
                    	        	// after it here.
                    	        	PushFollow(Follow._withStmt_in_splineStmt7745);
                    	        	withStmt72 = withStmt();
                    	        	PopFollow();
                    	        	stream_withStmt.Add(withStmt72.Tree);

                    	        }
                    	        break;

                    	}

                    	// This Newline ends the header line. It is kept as Newline73 because the
                    	// rewrite places it after the command statements rather than in its
                    	// textual position.
                    	Newline73=(IToken)Match(input,Newline,Follow._Newline_in_splineStmt7750);  
                    	stream_Newline.Add(Newline73);
                    	
                    	// Loop over the block body: one splineCommandStmt is parsed per pass while
                    	// the next token is in the start set below, and zero passes are allowed,
                    	// so an empty block goes straight to EndSpline.
                    	while (true) 
                    	{
                    	    int alt68 = 2;
                    	    try 
                    	    {
                    	        int LA68_0 = input.LA(1);

                    	        // The start set mixes named token types, two raw numeric types and
                    	        // the SCirc..SPlRel range, so a change to token numbering can
                    	        // change which tokens open a body statement.
                    	        if ( (LA68_0 == 74 || LA68_0 == Newline || (LA68_0 >= SCirc && LA68_0 <= SPlRel) || LA68_0 == 241 || LA68_0 == Stop || LA68_0 == Trigger) )
                    	        {
                    	            alt68 = 1;
                    	        }


                    	    }
                    	    finally 
                    	    {
                    	    }

                    	    // Any token outside the set ends the body, and the EndSpline match
                    	    // below then decides whether the block closes or an error is raised.
                    	    if ( alt68 != 1 ) break;

                    	    PushFollow(Follow._splineCommandStmt_in_splineStmt7753);
                    	    splineCommandStmt74 = splineCommandStmt();
                    	    PopFollow();
                    	    stream_splineCommandStmt.Add(splineCommandStmt74.Tree);
                    	}

                    	// EndSpline must follow the last body statement; for example a stray Id
                    	// here fails this match and goes to the catch.
                    	EndSpline75=(IToken)Match(input,EndSpline,Follow._EndSpline_in_splineStmt7756);  
                    	stream_EndSpline.Add(EndSpline75);
                    	int alt69 = 2;
                    	try 
                    	{
                    	    int LA69_0 = input.LA(1);

                    	    // The optional blending flag after EndSpline is present only when the
                    	    // next token is CDis or CSpl.
                    	    if ( (LA69_0 == CDis || LA69_0 == CSpl) )
                    	    {
                    	        alt69 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt69) 
                    	{
                    	    case 1 :
                    	        {
                    	        	PushFollow(Follow._splBlendingFlag_in_splineStmt7758);
                    	        	splBlendingFlag76 = splBlendingFlag();
                    	        	PopFollow();
                    	        	stream_splBlendingFlag.Add(splBlendingFlag76.Tree);

                    	        }
                    	        break;

                    	}

                    	// This Newline closes the block and becomes the child of the EndSpline
                    	// node in the tree.
                    	Newline77=(IToken)Match(input,Newline,Follow._Newline_in_splineStmt7763);  
                    	stream_Newline.Add(Newline77);
                    	


                    	// AST REWRITE
                    	retval.Tree = root_0;
                    	// These two single-token streams give the two newlines separate roles, so
                    	// the rewrite can put each one in its own position instead of reading both
                    	// from stream_Newline.
                    	RewriteRuleTokenStream stream_behindSpline = new RewriteRuleTokenStream(adaptor, "token behindSpline", Newline73);  
                    	RewriteRuleTokenStream stream_behindEndSpline = new RewriteRuleTokenStream(adaptor, "token behindEndSpline", Newline77);  
                    	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	// Rewrite for the block: for input Spline withStmt Newline SPl... Newline
                    	// EndSpline CSpl Newline the tree is ^(Spline withStmt ^(SPl...)
                    	// BlendingParameterFirstCSpl Newline ^(EndSpline Newline)).
                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( Spline ( withStmt )? ( splineCommandStmt )* ( splBlendingFlag )? behindSpline ^( EndSpline behindEndSpline ) )
                    	{
                    	    object root_1 = (object)adaptor.Nil();
                    	    // BecomeRoot makes a node built from the matched Spline token the
                    	    // parent of every child added below.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_Spline.NextNode(), root_1);

                    	    // HasNext is true only if withStmt was parsed above, so an absent
                    	    // clause adds nothing.
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    // Reset rewinds the stream's cursor after the optional element has
                    	    // been read.
                    	    stream_withStmt.Reset();
                    	    // Body statements are added in the order they were parsed; with zero
                    	    // statements this loop adds nothing.
                    	    while ( stream_splineCommandStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_splineCommandStmt.NextTree());

                    	    }
                    	    stream_splineCommandStmt.Reset();
                    	    if ( stream_splBlendingFlag.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                    	    }
                    	    stream_splBlendingFlag.Reset();
                    	    // The header newline comes after the body and the flag, so the tree
                    	    // order differs from the source order.
                    	    adaptor.AddChild(root_1, stream_behindSpline.NextNode());

                    	    {
                    	    // A nested subtree gives EndSpline its own node with the closing
                    	    // newline as its only child, and that subtree is the last child of the
                    	    // Spline root.
                    	    object root_2 = (object)adaptor.Nil();
                    	    root_2 = (object)adaptor.BecomeRoot(stream_EndSpline.NextNode(), root_2);

                    	    adaptor.AddChild(root_2, stream_behindEndSpline.NextNode());

                    	    adaptor.AddChild(root_1, root_2);
                    	    }

                    	    // The Spline subtree goes under the nil root_0, which
                    	    // RulePostProcessing can later collapse.
                    	    adaptor.AddChild(root_0, root_1);
                    	}

                    	// The rewritten tree replaces the null placeholder assigned before the
                    	// rewrite began.
                    	retval.Tree = root_0;
                    }
                    break;
                case 2 :
                    // SPl expressionGeometric ( withStmt )? ( splBlendingFlag )? Newline
                    {
                    	// Single segment: SPl, then one geometric expression, then an optional
                    	// withStmt and blending flag, then the line-ending Newline.
                    	SPl78=(IToken)Match(input,SPl,Follow._SPl_in_splineStmt7800);  
                    	stream_SPl.Add(SPl78);
                    	
                    	// The target expression is required here, so an SPl followed by a Newline
                    	// fails inside expressionGeometric.
                    	PushFollow(Follow._expressionGeometric_in_splineStmt7802);
                    	expressionGeometric79 = expressionGeometric();
                    	PopFollow();
                    	stream_expressionGeometric.Add(expressionGeometric79.Tree);
                    	int alt70 = 2;
                    	try 
                    	{
                    	    int LA70_0 = input.LA(1);

                    	    // As in the block header, withStmt is tried only when the next token
                    	    // is Id.
                    	    if ( (LA70_0 == Id) )
                    	    {
                    	        alt70 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt70) 
                    	{
                    	    case 1 :
                    	        {
                    	        	PushFollow(Follow._withStmt_in_splineStmt7804);
                    	        	withStmt80 = withStmt();
                    	        	PopFollow();
                    	        	stream_withStmt.Add(withStmt80.Tree);

                    	        }
                    	        break;

                    	}

                    	// withStmt is checked before the flag, so the order must be withStmt then
                    	// CDis/CSpl; a flag followed by an Id leaves the Id for the Newline match,
                    	// which fails.
                    	int alt71 = 2;
                    	try 
                    	{
                    	    int LA71_0 = input.LA(1);

                    	    if ( (LA71_0 == CDis || LA71_0 == CSpl) )
                    	    {
                    	        alt71 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt71) 
                    	{
                    	    case 1 :
                    	        {
                    	        	PushFollow(Follow._splBlendingFlag_in_splineStmt7807);
                    	        	splBlendingFlag81 = splBlendingFlag();
                    	        	PopFollow();
                    	        	stream_splBlendingFlag.Add(splBlendingFlag81.Tree);

                    	        }
                    	        break;

                    	}

                    	// The only Newline matched in this alternative, so stream_Newline holds
                    	// exactly one token for the rewrite.
                    	Newline82=(IToken)Match(input,Newline,Follow._Newline_in_splineStmt7810);  
                    	stream_Newline.Add(Newline82);
                    	


                    	// AST REWRITE
                    	retval.Tree = root_0;
                    	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SPl expressionGeometric ( withStmt )? ( splBlendingFlag )? Newline )
                    	{
                    	    object root_1 = (object)adaptor.Nil();
                    	    // The SPl node is the root; the expression, the optional clauses and
                    	    // the newline become its children in that fixed order.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SPl.NextNode(), root_1);

                    	    // NextTree is called without a HasNext check because the expression
                    	    // was matched unconditionally above.
                    	    adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    if ( stream_splBlendingFlag.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                    	    }
                    	    stream_splBlendingFlag.Reset();
                    	    // The terminating newline is kept as the last child, as it is in the
                    	    // block form.
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	}

                    	retval.Tree = root_0;
                    }
                    break;
                case 3 :
                    // SLin expressionGeometric ( withStmt )? ( splBlendingFlag )? Newline
                    {
                    	// Same shape as SPl with SLin as the root token: one required geometric
                    	// expression, optional withStmt and flag, then Newline.
                    	SLin83=(IToken)Match(input,SLin,Follow._SLin_in_splineStmt7837);  
                    	stream_SLin.Add(SLin83);
                    	
                    	PushFollow(Follow._expressionGeometric_in_splineStmt7839);
                    	expressionGeometric84 = expressionGeometric();
                    	PopFollow();
                    	stream_expressionGeometric.Add(expressionGeometric84.Tree);
                    	int alt72 = 2;
                    	try 
                    	{
                    	    int LA72_0 = input.LA(1);

                    	    if ( (LA72_0 == Id) )
                    	    {
                    	        alt72 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt72) 
                    	{
                    	    case 1 :
                    	        {
                    	        	PushFollow(Follow._withStmt_in_splineStmt7841);
                    	        	withStmt85 = withStmt();
                    	        	PopFollow();
                    	        	stream_withStmt.Add(withStmt85.Tree);

                    	        }
                    	        break;

                    	}

                    	int alt73 = 2;
                    	try 
                    	{
                    	    int LA73_0 = input.LA(1);

                    	    if ( (LA73_0 == CDis || LA73_0 == CSpl) )
                    	    {
                    	        alt73 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt73) 
                    	{
                    	    case 1 :
                    	        {
                    	        	PushFollow(Follow._splBlendingFlag_in_splineStmt7844);
                    	        	splBlendingFlag86 = splBlendingFlag();
                    	        	PopFollow();
                    	        	stream_splBlendingFlag.Add(splBlendingFlag86.Tree);

                    	        }
                    	        break;

                    	}

                    	// The Newline must follow directly after the optional clauses; any other
                    	// token makes the match fail.
                    	Newline87=(IToken)Match(input,Newline,Follow._Newline_in_splineStmt7847);  
                    	stream_Newline.Add(Newline87);
                    	


                    	// AST REWRITE
                    	retval.Tree = root_0;
                    	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SLin expressionGeometric ( withStmt )? ( splBlendingFlag )? Newline )
                    	{
                    	    object root_1 = (object)adaptor.Nil();
                    	    // The rewrite mirrors the SPl case; only the root token differs.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SLin.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    if ( stream_splBlendingFlag.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                    	    }
                    	    stream_splBlendingFlag.Reset();
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	}

                    	retval.Tree = root_0;
                    }
                    break;
                case 4 :
                    // SCirc helpPoint= expressionGeometric Comma point= expressionGeometric ( Comma Ca auxiliaryPoint= expressionArithmetic )? ( withStmt )? ( splBlendingFlag )? Newline
                    {
                    	SCirc88=(IToken)Match(input,SCirc,Follow._SCirc_in_splineStmt7875);  
                    	stream_SCirc.Add(SCirc88);
                    	
                    	// The first geometric expression is bound to helpPoint, and a Comma must
                    	// follow it.
                    	PushFollow(Follow._expressionGeometric_in_splineStmt7879);
                    	helpPoint = expressionGeometric();
                    	PopFollow();
                    	stream_expressionGeometric.Add(helpPoint.Tree);
                    	// This first Comma is required, so SCirc with a single point fails here.
                    	Comma89=(IToken)Match(input,Comma,Follow._Comma_in_splineStmt7881);  
                    	stream_Comma.Add(Comma89);
                    	
                    	// The second expression is bound to point; both expressions also go into
                    	// stream_expressionGeometric, but the rewrite reads the labelled streams
                    	// instead.
                    	PushFollow(Follow._expressionGeometric_in_splineStmt7885);
                    	point = expressionGeometric();
                    	PopFollow();
                    	stream_expressionGeometric.Add(point.Tree);
                    	int alt74 = 2;
                    	try 
                    	{
                    	    int LA74_0 = input.LA(1);

                    	    // A second Comma after point starts the optional part; once taken, Ca
                    	    // and an arithmetic expression are required.
                    	    if ( (LA74_0 == Comma) )
                    	    {
                    	        alt74 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt74) 
                    	{
                    	    case 1 :
                    	        {
                    	        	// The second Comma and Ca are matched for syntax only and are
                    	        	// left out of the tree.
                    	        	Comma90=(IToken)Match(input,Comma,Follow._Comma_in_splineStmt7888);  
                    	        	stream_Comma.Add(Comma90);
                    	        	
                    	        	Ca91=(IToken)Match(input,Ca,Follow._Ca_in_splineStmt7890);  
                    	        	stream_Ca.Add(Ca91);
                    	        	
                    	        	PushFollow(Follow._expressionArithmetic_in_splineStmt7892);
                    	        	// The arithmetic value after Ca is stored as auxiliaryPoint
                    	        	// and shows up in the tree as an unlabelled
                    	        	// expressionArithmetic child.
                    	        	auxiliaryPoint = expressionArithmetic();
                    	        	PopFollow();
                    	        	stream_expressionArithmetic.Add(auxiliaryPoint.Tree);

                    	        }
                    	        break;

                    	}

                    	// After the optional Ca part, withStmt and then the blending flag are each
                    	// taken on the same one-token tests as in the other alternatives.
                    	int alt75 = 2;
                    	try 
                    	{
                    	    int LA75_0 = input.LA(1);

                    	    if ( (LA75_0 == Id) )
                    	    {
                    	        alt75 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt75) 
                    	{
                    	    case 1 :
                    	        {
                    	        	PushFollow(Follow._withStmt_in_splineStmt7896);
                    	        	withStmt92 = withStmt();
                    	        	PopFollow();
                    	        	stream_withStmt.Add(withStmt92.Tree);

                    	        }
                    	        break;

                    	}

                    	int alt76 = 2;
                    	try 
                    	{
                    	    int LA76_0 = input.LA(1);

                    	    // A CDis or CSpl here means a blending flag follows; otherwise control
                    	    // passes to the Newline match.
                    	    if ( (LA76_0 == CDis || LA76_0 == CSpl) )
                    	    {
                    	        alt76 = 1;
                    	    }
                    	}
                    	finally 
                    	{
                    	}
                    	switch (alt76) 
                    	{
                    	    case 1 :
                    	        {
                    	        	PushFollow(Follow._splBlendingFlag_in_splineStmt7899);
                    	        	splBlendingFlag93 = splBlendingFlag();
                    	        	PopFollow();
                    	        	stream_splBlendingFlag.Add(splBlendingFlag93.Tree);

                    	        }
                    	        break;

                    	}

                    	// The Newline must come after every optional part; a second Ca clause, for
                    	// example, fails here.
                    	Newline94=(IToken)Match(input,Newline,Follow._Newline_in_splineStmt7902);  
                    	stream_Newline.Add(Newline94);
                    	


                    	// AST REWRITE
                    	retval.Tree = root_0;
                    	// Each labelled result gets its own single-tree stream, so helpPoint and
                    	// point are taken by label rather than by parse position.
                    	RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", helpPoint!=null ? helpPoint.Tree : null);
                    	RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", point!=null ? point.Tree : null);
                    	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	// Rewrite for the circle form: input SCirc A Comma B Comma Ca E Newline
                    	// yields ^(SCirc ^(CircHelpPoint A) B E Newline).
                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SCirc ^( CircHelpPoint $helpPoint) $point ( expressionArithmetic )? ( withStmt )? ( splBlendingFlag )? Newline )
                    	{
                    	    object root_1 = (object)adaptor.Nil();
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SCirc.NextNode(), root_1);

                    	    {
                    	    object root_2 = (object)adaptor.Nil();
                    	    // CircHelpPoint is a fresh node created from the token type alone,
                    	    // with no source token, and it wraps the first expression so the two
                    	    // points can be told apart in the tree.
                    	    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

                    	    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

                    	    adaptor.AddChild(root_1, root_2);
                    	    }
                    	    // point follows the wrapped helpPoint directly as a plain child of
                    	    // SCirc.
                    	    adaptor.AddChild(root_1, stream_point.NextTree());
                    	    // The arithmetic child is present only when the Comma Ca part was
                    	    // parsed.
                    	    if ( stream_expressionArithmetic.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());

                    	    }
                    	    stream_expressionArithmetic.Reset();
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    if ( stream_splBlendingFlag.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                    	    }
                    	    stream_splBlendingFlag.Reset();
                    	    // As in the other segment forms, the Newline is the last child.
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	}

                    	retval.Tree = root_0;
                    }
                    break;

            }
            // Stop is the last token consumed, LT(-1), so Start..Stop spans the whole statement
            // including its newline.
            retval.Stop = input.LT(-1);

            // RulePostProcessing lets the adaptor collapse the nil root_0 to its single child
            // before it is returned.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The token range is recorded on the finished tree so later stages can map it back to
            // the source text.
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }

        catch (RecognitionException re) 
    	{
            // The error is reported first; Recover then moves the input forward so parsing can go
            // on after a bad statement.
            ReportError(re);
            Recover(input,re);
    	// In place of a partial tree, the result holds an error node covering the tokens from
    	// Start to the last one consumed, so the caller still receives a tree value.
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        
        }
        // The scope is returned on both the success path and the error path, and its Tree is never
        // left unset after the try.
        return retval;
    }
    // $ANTLR end "splineStmt"

    // $ANTLR start "splBlendingFlag"
    [GrammarRule("splBlendingFlag")]
    private AstParserRuleReturnScope<object, IToken> splBlendingFlag()
    {   
        // splBlendingFlag follows the same start, match, rewrite and finish steps as splineStmt,
        // over a single token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);
        object root_0 = null;

        IToken CDis95 = null;
        IToken CSpl96 = null;

        RewriteRuleTokenStream stream_CSpl = new RewriteRuleTokenStream(adaptor,"token CSpl");
        RewriteRuleTokenStream stream_CDis = new RewriteRuleTokenStream(adaptor,"token CDis");
        try 
    	{
            // This rule is called only after its callers have seen CDis or CSpl, but it still
            // checks both and throws for any other token.
            int alt77 = 2;
            try 
            {
                int LA77_0 = input.LA(1);

                // CDis selects alternative 1 and CSpl alternative 2; the decision reads one token
                // and never consumes it.
                if ( (LA77_0 == CDis) )
                {
                    alt77 = 1;
                }
                else if ( (LA77_0 == CSpl) )
                {
                    alt77 = 2;
                }
                else 
                {
                    // This is reached only when the rule is entered on a token other than CDis or
                    // CSpl, and the catch below handles it like any other mismatch.
                    NoViableAltException nvae_d77s0 =
                        new NoViableAltException("", 153, 0, input);

                    throw nvae_d77s0;
                }
            }
            finally 
            {
            }

            // Each case matches one keyword and replaces it with a node of a distinct type, so the
            // parent tree shows which flag was given.
            switch (alt77) 
            {
                case 1 :
                    // CDis
                    {
                    	// The CDis token is matched and stored, but the rewrite never reads
                    	// stream_CDis, so the keyword itself does not appear in the tree.
                    	CDis95=(IToken)Match(input,CDis,Follow._CDis_in_splBlendingFlag7955);  
                    	stream_CDis.Add(CDis95);
                    	


                    	// AST REWRITE
                    	retval.Tree = root_0;
                    	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> BlendingParameterFirstCDis
                    	{
                    	    object root_1 = (object)adaptor.Nil();
                    	    // The result is a single childless node of type
                    	    // BlendingParameterFirstCDis, created from the type and text alone.
                    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BlendingParameterFirstCDis, "BlendingParameterFirstCDis"), root_1);

                    	    adaptor.AddChild(root_0, root_1);
                    	}

                    	retval.Tree = root_0;
                    }
                    break;
                case 2 :
                    // CSpl
                    {
                    	// CSpl is handled the same way as CDis, with its own node type.
                    	CSpl96=(IToken)Match(input,CSpl,Follow._CSpl_in_splBlendingFlag7965);  
                    	stream_CSpl.Add(CSpl96);
                    	


                    	// AST REWRITE
                    	retval.Tree = root_0;
                    	var stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> BlendingParameterFirstCSpl
                    	{
                    	    object root_1 = (object)adaptor.Nil();
                    	    // For input CSpl the rule returns one BlendingParameterFirstCSpl node,
                    	    // which splineStmt adds as a child of the statement root.
                    	    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(BlendingParameterFirstCSpl, "BlendingParameterFirstCSpl"), root_1);

                    	    adaptor.AddChild(root_0, root_1);
                    	}

                    	retval.Tree = root_0;
                    }
                    break;

            }
            // Start and Stop are the same token here, because exactly one token is consumed.
            retval.Stop = input.LT(-1);

            // root_0 holds one child, so post-processing can hand back that node rather than the
            // nil list.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }

        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// On failure the caller receives an error node instead of a flag node and adds it to its
    	// tree the same way.
    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        
        }
        // The caller takes .Tree from this scope and adds it to its own splBlendingFlag stream.
        return retval;
    }
    // $ANTLR end "splBlendingFlag"
}

}
