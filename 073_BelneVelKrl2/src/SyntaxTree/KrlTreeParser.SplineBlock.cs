/*
 * Parses one spline motion statement and builds its syntax tree, picking one of four forms from
 * the first token: a Spline block closed by EndSpline, or a single SPl, SLin or SCirc segment.
 * Each form matches tokens and calls sub-rules in a fixed order, collecting their results in
 * rewrite streams, then rebuilds them into a tree rooted at the leading keyword token. The private
 * splBlendingFlag rule turns a CDis or CSpl token into a childless imaginary node; every form here
 * calls it for its optional blending flag. Both rules share the parser's token input, tree adaptor
 * and follow-set stack. On a recognition error they report it, resynchronise and return an error
 * node instead of throwing.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Hashtable = System.Collections.Hashtable;

using IndexOutOfRangeException = System.IndexOutOfRangeException;


	using System.Runtime.CompilerServices;



namespace  BelneVel.Krl2.SyntaxTree 
{
public partial class KrlTreeParser : Parser
{
    /// <summary>
    /// Entry rule for spline statements; the returned scope's Tree holds the rewritten subtree, and
    /// Start and Stop bracket the consumed tokens. One token of lookahead picks the form, so any
    /// token other than Spline, SPl, SLin or SCirc yields an error node rather than an exception.
    /// </summary>
    [GrammarRule("splineBlockStatement")]
    public AstParserRuleReturnScope<object, IToken> splineBlockStatement()
    {
        // Start is read before anything is consumed, so both the error node and the token
        // boundaries begin at the statement's first token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // Stays null until a rewrite runs; if matching fails before that, the catch block supplies
        // the tree instead.
        object root_0 = null;

        // Hold the matched tokens of each alternative; only the ones belonging to the alternative
        // taken get values.
        IToken c = null;
        IToken d = null;
        IToken e = null;
        IToken f = null;
        IToken i = null;
        IToken j = null;
        IToken l = null;
        IToken m = null;
        // Hold the sub-rule results; each alternative reads only its own, and the rewrite takes
        // their Tree parts through the streams below.
        AstParserRuleReturnScope<object, IToken> n = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> o = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> p = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> r = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> s = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> t = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> v = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> x = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> y = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> z = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> ai = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> ap = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> @as = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> by = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> cd = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> cm = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> @do = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> fs = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> id = default(AstParserRuleReturnScope<object, IToken>);

        // Rewrite streams collect matched tokens and sub-rule trees while parsing, then hand them
        // out in tree order during the rewrite. Reading an empty stream throws, and so does
        // reading past the end of a stream that holds more than one element.
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
        RewriteRuleTokenStream stream_SLin = new RewriteRuleTokenStream(adaptor, "token SLin");
        RewriteRuleTokenStream stream_SCirc = new RewriteRuleTokenStream(adaptor, "token SCirc");
        RewriteRuleTokenStream stream_EndSpline = new RewriteRuleTokenStream(adaptor, "token EndSpline");
        RewriteRuleTokenStream stream_Spline = new RewriteRuleTokenStream(adaptor, "token Spline");
        RewriteRuleTokenStream stream_SPl = new RewriteRuleTokenStream(adaptor, "token SPl");
        RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor, "token Ca");
        RewriteRuleSubtreeStream stream_newline = new RewriteRuleSubtreeStream(adaptor, "rule newline");
        RewriteRuleSubtreeStream stream_splineBlockElements = new RewriteRuleSubtreeStream(adaptor, "rule splineBlockElements");
        RewriteRuleSubtreeStream stream_splBlendingFlag = new RewriteRuleSubtreeStream(adaptor, "rule splBlendingFlag");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor, "rule geometricExpression");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor, "rule addition");
        try
        {
        	// Starts at the last alternative, but the branch below always assigns a value or
        	// throws, so this default never decides anything.
        	int alt4 = 4;
        	try 
        	{
        	    // LA(1) is the type of the next unconsumed token, so the form is fixed before any
        	    // token is matched.
        	    int LA4_0 = input.LA(1);

        	    if ((LA4_0 == Spline))
        	    {
        	        alt4 = 1;
        	    }
        	    else if ((LA4_0 == SPl))
        	    {
        	        alt4 = 2;
        	    }
        	    else if ((LA4_0 == SLin))
        	    {
        	        alt4 = 3;
        	    }
        	    else if ((LA4_0 == SCirc))
        	    {
        	        alt4 = 4;
        	    }
        	    else 
        	    {
        	        // Decision 176, state 0 identifies this choice point in the error; the
        	        // exception is caught by the rule's own handler and becomes an error node.
        	        NoViableAltException nvae_d4s0 =
        	            new NoViableAltException("", 176, 0, input);

        	        throw nvae_d4s0;
        	    }
        	}
        	finally 
        	{
            }

        	switch (alt4) 
        	{
        	    case 1:
        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:254:4: Spline ( withStmt )? newline ( splineBlockElements )* EndSpline ( splBlendingFlag )? newline
        	        {
        	        	// Match consumes the Spline token or throws a RecognitionException; the
        	        	// follow set passed with it guides recovery.
        	        	c=(IToken)Match(input,Spline,Follow._Spline_in_splineBlockStatement9934); 
        	        	stream_Spline.Add(c);

        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:254:11: ( withStmt )?
        	        	int alt1 = 2;
        	        	try 
        	        	{
        	        	    int LA1_0 = input.LA(1);

        	        	    // withStmt is optional and is entered only when the next token is an
        	        	    // Id; any other token skips it.
        	        	    if ((LA1_0 == Id))
        	        	    {
        	        	        alt1 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt1) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:254:11: withStmt
        	        	        {
        	        	        	// PushFollow and PopFollow must bracket each sub-rule call so
        	        	        	// that error recovery inside it knows which tokens may follow
        	        	        	// at this point.
        	        	        	PushFollow(Follow._withStmt_in_splineBlockStatement9936);
        	        	        	s = withStmt();
        	        	        	PopFollow();

        	        	        	stream_withStmt.Add(s.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// The newline after the header is kept in n so the rewrite can place it by
        	        	// label, apart from the newline that closes the block.
        	        	PushFollow(Follow._newline_in_splineBlockStatement9941);
        	        	n = newline();
        	        	PopFollow();

        	        	stream_newline.Add(n.Tree);
        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:254:24: ( splineBlockElements )*
        	        	try 
        	        	{
        	        	    // Zero or more block elements; an empty block, where EndSpline
        	        	    // directly follows the header line, is accepted.
        	        	    while (true)
        	        	    {
        	        	        int alt2 = 2;
        	        	        try 
        	        	        {
        	        	            int LA2_0 = input.LA(1);

        	        	            // The loop goes on only while the next token can start a block
        	        	            // element. Range tests such as ConstVelEnd through
        	        	            // ConstVelStart rely on the numeric order of the token type
        	        	            // constants, so reordering the token vocabulary changes which
        	        	            // tokens are accepted here.
        	        	            if ((LA2_0 == Comment || (LA2_0 >= ConstVelEnd && LA2_0 <= ConstVelStart) || LA2_0 == Newline || (LA2_0 >= SCirc && LA2_0 <= SPlRel) || LA2_0 == 254 || LA2_0 == Stop || (LA2_0 >= TimeBlockEnd && LA2_0 <= TimeBlockStart) || LA2_0 == Trigger))
        	        	            {
        	        	                alt2 = 1;
        	        	            }
        	        	        }
        	        	        finally 
        	        	        {
        	        	        }

        	        	        // Any other token ends the loop, EndSpline included; an unexpected
        	        	        // token then fails at the EndSpline match below.
        	        	        if (alt2 != 1)
        	        	        {
        	        	            break;
        	        	        }

        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:254:24: splineBlockElements
        	        	        PushFollow(Follow._splineBlockElements_in_splineBlockStatement9944);
        	        	        t = splineBlockElements();
        	        	        PopFollow();

        	        	        stream_splineBlockElements.Add(t.Tree);
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	        	}

        	        	// EndSpline is required; if it is missing, the mismatch goes to the catch
        	        	// block and the whole statement becomes an error node.
        	        	d=(IToken)Match(input,EndSpline,Follow._EndSpline_in_splineBlockStatement9947); 
        	        	stream_EndSpline.Add(d);

        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:255:13: ( splBlendingFlag )?
        	        	int alt3 = 2;
        	        	try 
        	        	{
        	        	    int LA3_0 = input.LA(1);

        	        	    // The blending flag is optional and is parsed only for CDis or CSpl,
        	        	    // the two tokens splBlendingFlag accepts.
        	        	    if ((LA3_0 == CDis || LA3_0 == CSpl))
        	        	    {
        	        	        alt3 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt3) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:255:13: splBlendingFlag
        	        	        {
        	        	        	PushFollow(Follow._splBlendingFlag_in_splineBlockStatement9949);
        	        	        	v = splBlendingFlag();
        	        	        	PopFollow();

        	        	        	stream_splBlendingFlag.Add(v.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// The closing newline is kept in o for the same reason as n: it belongs
        	        	// inside the EndSpline subtree.
        	        	PushFollow(Follow._newline_in_splineBlockStatement9954);
        	        	o = newline();
        	        	PopFollow();

        	        	stream_newline.Add(o.Tree);


        	        	// AST REWRITE
        	        	// elements:          Spline, EndSpline, splBlendingFlag, newline, withStmt, splineBlockElements, newline
        	        	// rule labels:       retval
        	        	retval.Tree = root_0;
        	        	// Each label stream wraps one tree: behindSpline the header newline and
        	        	// behindEndSpline the closing one. Each newline therefore lands in its own
        	        	// place, even though stream_newline holds both.
        	        	RewriteRuleSubtreeStream stream_behindSpline = new RewriteRuleSubtreeStream(adaptor, "rule behindSpline", n!=null?n.Tree:null);
        	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);
        	        	RewriteRuleSubtreeStream stream_behindEndSpline = new RewriteRuleSubtreeStream(adaptor, "rule behindEndSpline", o!=null?o.Tree:null);

        	        	// Nil makes a flat list root; RulePostProcessing later collapses it to its
        	        	// single child.
        	        	root_0 = (object)adaptor.Nil();
        	        	// 258:11: -> ^( Spline ( withStmt )? behindSpline ( splineBlockElements )* ^( EndSpline ( splBlendingFlag )? behindEndSpline ) )
        	        	{
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:258:14: ^( Spline ( withStmt )? behindSpline ( splineBlockElements )* ^( EndSpline ( splBlendingFlag )? behindEndSpline ) )
        	        	    {
        	        	    object root_1 = (object)adaptor.Nil();
        	        	    // The Spline token node becomes the parent. For Spline, Id…, newline,
        	        	    // one element, EndSpline, CSpl, newline the result is ^(Spline
        	        	    // withStmt newline element ^(EndSpline ^(BlendingParameterFirstCSpl)
        	        	    // newline)).
        	        	    root_1 = (object)adaptor.BecomeRoot(
        	        	    stream_Spline.NextNode()
        	        	    , root_1);

        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:258:23: ( withStmt )?
        	        	    if ( stream_withStmt.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

        	        	    }
        	        	    stream_withStmt.Reset();
        	        	    // The header newline always follows the optional withStmt, so it is
        	        	    // the first child when withStmt is absent and the second when it is
        	        	    // present.
        	        	    adaptor.AddChild(root_1, stream_behindSpline.NextTree());
        	        	    // Elements are added in parse order. With withStmt present, three
        	        	    // elements become the Spline node's third to fifth children; without
        	        	    // it, its second to fourth.
        	        	    while ( stream_splineBlockElements.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_splineBlockElements.NextTree());

        	        	    }
        	        	    stream_splineBlockElements.Reset();
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:259:31: ^( EndSpline ( splBlendingFlag )? behindEndSpline )
        	        	    {
        	        	    // The EndSpline token becomes a nested root holding the optional flag
        	        	    // and the closing newline, and this subtree is always the Spline
        	        	    // node's last child.
        	        	    object root_2 = (object)adaptor.Nil();
        	        	    root_2 = (object)adaptor.BecomeRoot(
        	        	    stream_EndSpline.NextNode()
        	        	    , root_2);

        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:259:43: ( splBlendingFlag )?
        	        	    if ( stream_splBlendingFlag.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_2, stream_splBlendingFlag.NextTree());

        	        	    }
        	        	    stream_splBlendingFlag.Reset();
        	        	    adaptor.AddChild(root_2, stream_behindEndSpline.NextTree());

        	        	    adaptor.AddChild(root_1, root_2);
        	        	    }

        	        	    adaptor.AddChild(root_0, root_1);
        	        	    }

        	        	}

        	        	// Replaces the placeholder set before the rewrite, so the caller sees the
        	        	// rebuilt tree.
        	        	retval.Tree = root_0;


        	        }
        	        break;
        	    case 2:
        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:263:3: SPl geometricExpression ( withStmt )? ( splBlendingFlag )? newline
        	        {
        	        	// SPl segment: the target expression first, then the optional withStmt and
        	        	// blending flag in that fixed order, then a required newline.
        	        	e=(IToken)Match(input,SPl,Follow._SPl_in_splineBlockStatement10004); 
        	        	stream_SPl.Add(e);

        	        	PushFollow(Follow._geometricExpression_in_splineBlockStatement10006);
        	        	x = geometricExpression();
        	        	PopFollow();

        	        	// In this alternative the stream holds one tree, which the rewrite reads
        	        	// once.
        	        	stream_geometricExpression.Add(x.Tree);
        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:263:27: ( withStmt )?
        	        	int alt5 = 2;
        	        	try 
        	        	{
        	        	    int LA5_0 = input.LA(1);

        	        	    if ((LA5_0 == Id))
        	        	    {
        	        	        alt5 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt5) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:263:27: withStmt
        	        	        {
        	        	        	PushFollow(Follow._withStmt_in_splineBlockStatement10008);
        	        	        	y = withStmt();
        	        	        	PopFollow();

        	        	        	stream_withStmt.Add(y.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:263:37: ( splBlendingFlag )?
        	        	int alt6 = 2;
        	        	try 
        	        	{
        	        	    int LA6_0 = input.LA(1);

        	        	    // withStmt is checked only before the flag, so the two optional parts
        	        	    // are recognised only in that order.
        	        	    if ((LA6_0 == CDis || LA6_0 == CSpl))
        	        	    {
        	        	        alt6 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt6) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:263:37: splBlendingFlag
        	        	        {
        	        	        	PushFollow(Follow._splBlendingFlag_in_splineBlockStatement10011);
        	        	        	z = splBlendingFlag();
        	        	        	PopFollow();

        	        	        	stream_splBlendingFlag.Add(z.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// This newline is unlabelled; stream_newline holds only this tree here, so
        	        	// the rewrite reads it directly.
        	        	PushFollow(Follow._newline_in_splineBlockStatement10014);
        	        	ai = newline();
        	        	PopFollow();

        	        	stream_newline.Add(ai.Tree);


        	        	// AST REWRITE
        	        	// elements:          splBlendingFlag, withStmt, SPl, newline, geometricExpression
        	        	// rule labels:       retval
        	        	retval.Tree = root_0;
        	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);

        	        	root_0 = (object)adaptor.Nil();
        	        	// 264:5: -> ^( SPl geometricExpression ( withStmt )? ( splBlendingFlag )? newline )
        	        	{
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:264:8: ^( SPl geometricExpression ( withStmt )? ( splBlendingFlag )? newline )
        	        	    {
        	        	    object root_1 = (object)adaptor.Nil();
        	        	    root_1 = (object)adaptor.BecomeRoot(
        	        	    stream_SPl.NextNode()
        	        	    , root_1);

        	        	    // The SPl node gets the expression, then whichever of withStmt and the
        	        	    // flag were parsed, then the newline. SPl expr CDis newline gives
        	        	    // ^(SPl expr ^(BlendingParameterFirstCDis) newline).
        	        	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:264:35: ( withStmt )?
        	        	    if ( stream_withStmt.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

        	        	    }
        	        	    stream_withStmt.Reset();
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:264:45: ( splBlendingFlag )?
        	        	    if ( stream_splBlendingFlag.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

        	        	    }
        	        	    stream_splBlendingFlag.Reset();
        	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

        	        	    adaptor.AddChild(root_0, root_1);
        	        	    }

        	        	}

        	        	retval.Tree = root_0;


        	        }
        	        break;
        	    case 3:
        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:268:3: SLin geometricExpression ( withStmt )? ( splBlendingFlag )? newline
        	        {
        	        	// SLin takes the same parts in the same order as SPl and differs only in
        	        	// the root token.
        	        	f=(IToken)Match(input,SLin,Follow._SLin_in_splineBlockStatement10047); 
        	        	stream_SLin.Add(f);

        	        	PushFollow(Follow._geometricExpression_in_splineBlockStatement10049);
        	        	ap = geometricExpression();
        	        	PopFollow();

        	        	stream_geometricExpression.Add(ap.Tree);
        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:268:28: ( withStmt )?
        	        	int alt7 = 2;
        	        	try 
        	        	{
        	        	    int LA7_0 = input.LA(1);

        	        	    if ((LA7_0 == Id))
        	        	    {
        	        	        alt7 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt7) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:268:28: withStmt
        	        	        {
        	        	        	PushFollow(Follow._withStmt_in_splineBlockStatement10051);
        	        	        	@as = withStmt();
        	        	        	PopFollow();

        	        	        	stream_withStmt.Add(@as.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:268:38: ( splBlendingFlag )?
        	        	int alt8 = 2;
        	        	try 
        	        	{
        	        	    int LA8_0 = input.LA(1);

        	        	    if ((LA8_0 == CDis || LA8_0 == CSpl))
        	        	    {
        	        	        alt8 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt8) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:268:38: splBlendingFlag
        	        	        {
        	        	        	PushFollow(Follow._splBlendingFlag_in_splineBlockStatement10054);
        	        	        	by = splBlendingFlag();
        	        	        	PopFollow();

        	        	        	stream_splBlendingFlag.Add(by.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	PushFollow(Follow._newline_in_splineBlockStatement10057);
        	        	cd = newline();
        	        	PopFollow();

        	        	stream_newline.Add(cd.Tree);


        	        	// AST REWRITE
        	        	// elements:          SLin, withStmt, geometricExpression, newline, splBlendingFlag
        	        	// rule labels:       retval
        	        	retval.Tree = root_0;
        	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);

        	        	root_0 = (object)adaptor.Nil();
        	        	// 269:5: -> ^( SLin geometricExpression ( withStmt )? ( splBlendingFlag )? newline )
        	        	{
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:269:8: ^( SLin geometricExpression ( withStmt )? ( splBlendingFlag )? newline )
        	        	    {
        	        	    object root_1 = (object)adaptor.Nil();
        	        	    root_1 = (object)adaptor.BecomeRoot(
        	        	    stream_SLin.NextNode()
        	        	    , root_1);

        	        	    // Same child order as the SPl form: expression, optional withStmt,
        	        	    // optional flag, newline.
        	        	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:269:36: ( withStmt )?
        	        	    if ( stream_withStmt.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

        	        	    }
        	        	    stream_withStmt.Reset();
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:269:46: ( splBlendingFlag )?
        	        	    if ( stream_splBlendingFlag.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

        	        	    }
        	        	    stream_splBlendingFlag.Reset();
        	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

        	        	    adaptor.AddChild(root_0, root_1);
        	        	    }

        	        	}

        	        	retval.Tree = root_0;


        	        }
        	        break;
        	    case 4:
        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:273:3: SCirc geometricExpression Comma geometricExpression ( Comma addition )? ( withStmt )? ( splBlendingFlag )? newline
        	        {
        	        	// SCirc takes two expressions separated by a Comma. The first is kept in p
        	        	// and the second in r so the rewrite can place them by role.
        	        	i=(IToken)Match(input,SCirc,Follow._SCirc_in_splineBlockStatement10093); 
        	        	stream_SCirc.Add(i);

        	        	PushFollow(Follow._geometricExpression_in_splineBlockStatement10097);
        	        	p = geometricExpression();
        	        	PopFollow();

        	        	stream_geometricExpression.Add(p.Tree);
        	        	// This comma is required; without it the mismatch is caught and the
        	        	// statement becomes an error node.
        	        	j=(IToken)Match(input,Comma,Follow._Comma_in_splineBlockStatement10099); 
        	        	stream_Comma.Add(j);

        	        	PushFollow(Follow._geometricExpression_in_splineBlockStatement10103);
        	        	r = geometricExpression();
        	        	PopFollow();

        	        	stream_geometricExpression.Add(r.Tree);
        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:273:55: ( Comma addition )?
        	        	int alt9 = 2;
        	        	try 
        	        	{
        	        	    int LA9_0 = input.LA(1);

        	        	    // A second Comma after the end point selects the optional trailing
        	        	    // part; otherwise parsing moves on to withStmt.
        	        	    if ((LA9_0 == Comma))
        	        	    {
        	        	        alt9 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt9) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:273:56: Comma addition
        	        	        {
        	        	        	l=(IToken)Match(input,Comma,Follow._Comma_in_splineBlockStatement10106); 
        	        	        	stream_Comma.Add(l);

        	        	        	// After that comma a Ca token must come before addition is
        	        	        	// parsed; a comma followed by any other token fails here.
        	        	        	m=(IToken)Match(input,Ca,Follow._Ca_in_splineBlockStatement10108); 
        	        	        	stream_Ca.Add(m);

        	        	        	PushFollow(Follow._addition_in_splineBlockStatement10110);
        	        	        	cm = addition();
        	        	        	PopFollow();

        	        	        	stream_addition.Add(cm.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:273:72: ( withStmt )?
        	        	int alt10 = 2;
        	        	try 
        	        	{
        	        	    int LA10_0 = input.LA(1);

        	        	    // The withStmt and flag checks come after the optional comma part, so
        	        	    // in SCirc they always follow the end point and any addition.
        	        	    if ((LA10_0 == Id))
        	        	    {
        	        	        alt10 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt10) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:273:72: withStmt
        	        	        {
        	        	        	PushFollow(Follow._withStmt_in_splineBlockStatement10114);
        	        	        	@do = withStmt();
        	        	        	PopFollow();

        	        	        	stream_withStmt.Add(@do.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// src/BelneVel.Krl2/SyntaxTree/TreeParser.g:273:82: ( splBlendingFlag )?
        	        	int alt11 = 2;
        	        	try 
        	        	{
        	        	    int LA11_0 = input.LA(1);

        	        	    if ((LA11_0 == CDis || LA11_0 == CSpl))
        	        	    {
        	        	        alt11 = 1;
        	        	    }
        	        	}
        	        	finally 
        	        	{
        	            }

        	        	switch (alt11) 
        	        	{
        	        	    case 1:
        	        	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:273:82: splBlendingFlag
        	        	        {
        	        	        	PushFollow(Follow._splBlendingFlag_in_splineBlockStatement10117);
        	        	        	fs = splBlendingFlag();
        	        	        	PopFollow();

        	        	        	stream_splBlendingFlag.Add(fs.Tree);

        	        	        }
        	        	        break;

        	        	}

        	        	// The closing newline is required in every form; here its tree becomes the
        	        	// SCirc node's last child.
        	        	PushFollow(Follow._newline_in_splineBlockStatement10120);
        	        	id = newline();
        	        	PopFollow();

        	        	stream_newline.Add(id.Tree);


        	        	// AST REWRITE
        	        	// elements:          splBlendingFlag, addition, withStmt, geometricExpression, newline, SCirc, geometricExpression, Comma
        	        	// rule labels:       retval
        	        	retval.Tree = root_0;
        	        	// helpPoint wraps the first expression and point the second, so each is
        	        	// placed by role and not by the order stream_geometricExpression holds
        	        	// them in.
        	        	RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", p!=null?p.Tree:null);
        	        	RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", r!=null?r.Tree:null);
        	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);

        	        	root_0 = (object)adaptor.Nil();
        	        	// 274:5: -> ^( SCirc ^( CircHelpPoint helpPoint ) Comma point ( addition )? ( withStmt )? ( splBlendingFlag )? newline )
        	        	{
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:274:8: ^( SCirc ^( CircHelpPoint helpPoint ) Comma point ( addition )? ( withStmt )? ( splBlendingFlag )? newline )
        	        	    {
        	        	    object root_1 = (object)adaptor.Nil();
        	        	    root_1 = (object)adaptor.BecomeRoot(
        	        	    stream_SCirc.NextNode()
        	        	    , root_1);

        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:274:16: ^( CircHelpPoint helpPoint )
        	        	    {
        	        	    object root_2 = (object)adaptor.Nil();
        	        	    // CircHelpPoint is an imaginary node created here, not taken from the
        	        	    // input; it wraps the first expression so it can be told apart from
        	        	    // the end point.
        	        	    root_2 = (object)adaptor.BecomeRoot(
        	        	    (object)adaptor.Create(CircHelpPoint, "CircHelpPoint")
        	        	    , root_2);

        	        	    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

        	        	    adaptor.AddChild(root_1, root_2);
        	        	    }
        	        	    // Only the first Comma token read from stream_Comma goes into the
        	        	    // tree; when the optional part was parsed, the second comma stays in
        	        	    // the stream.
        	        	    adaptor.AddChild(root_1, 
        	        	    stream_Comma.NextNode()
        	        	    );
        	        	    // Children of SCirc in order: the CircHelpPoint subtree, the comma,
        	        	    // the end point, then addition, withStmt and the flag when present,
        	        	    // then the newline. SCirc a, b, Ca c newline gives ^(SCirc
        	        	    // ^(CircHelpPoint a) Comma b c newline).
        	        	    adaptor.AddChild(root_1, stream_point.NextTree());
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:274:54: ( addition )?
        	        	    if ( stream_addition.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_addition.NextTree());

        	        	    }
        	        	    stream_addition.Reset();
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:274:64: ( withStmt )?
        	        	    if ( stream_withStmt.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

        	        	    }
        	        	    stream_withStmt.Reset();
        	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:274:74: ( splBlendingFlag )?
        	        	    if ( stream_splBlendingFlag.HasNext )
        	        	    {
        	        	        adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

        	        	    }
        	        	    stream_splBlendingFlag.Reset();
        	        	    adaptor.AddChild(root_1, stream_newline.NextTree());

        	        	    adaptor.AddChild(root_0, root_1);
        	        	    }

        	        	}

        	        	retval.Tree = root_0;


        	        }
        	        break;

        	}

        	// LT(-1) is the last consumed token, so Start and Stop span the whole statement in
        	// whichever form was taken.
        	retval.Stop = input.LT(-1);

        	// RulePostProcessing turns the nil list root into its single child, so the caller
        	// receives the keyword-rooted subtree itself.
        	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
        	// Records the Start to Stop token range on the result tree.
        	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }

        	catch (RecognitionException  re)
        	{
        	// ReportError reports the problem and Recover skips input using the follow sets. The
        	// error node spans from Start to the last consumed token, and no exception leaves the
        	// rule.
        	ReportError(re);
        	Recover(input, re);
        	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        	}
        	finally 
        	{
        	}
        	// Either the rewritten tree or an error node; the returned scope itself is never null.
        	return retval;
        }
    	/// <summary>
    	/// Maps one blending-flag token to a childless imaginary node: CDis to
    	/// BlendingParameterFirstCDis and CSpl to BlendingParameterFirstCSpl. Only the token's type
    	/// decides which node is created.
    	/// </summary>
    	[GrammarRule("splBlendingFlag")]
    	private AstParserRuleReturnScope<object, IToken> splBlendingFlag()
    	{
    	    AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
    	    retval.Start = input.LT(1);

    	    object root_0 = null;

    	    IToken c = null;
    	    IToken d = null;
    	    RewriteRuleTokenStream stream_CSpl = new RewriteRuleTokenStream(adaptor, "token CSpl");
    	    RewriteRuleTokenStream stream_CDis = new RewriteRuleTokenStream(adaptor, "token CDis");
    	    try 
    	    {
    	    	// Like the outer rule, one token of lookahead chooses; the branch below always
    	    	// assigns or throws.
    	    	int alt12 = 2;
    	    	try 
    	    	{
    	    	    int LA12_0 = input.LA(1);

    	    	    if ((LA12_0 == CDis))
    	    	    {
    	    	        alt12 = 1;
    	    	    }
    	    	    else if ((LA12_0 == CSpl))
    	    	    {
    	    	        alt12 = 2;
    	    	    }
    	    	    else 
    	    	    {
    	    	        // Any token other than CDis or CSpl reaches this exception, which the
    	    	        // catch block turns into an error node.
    	    	        NoViableAltException nvae_d12s0 =
    	    	            new NoViableAltException("", 177, 0, input);

    	    	        throw nvae_d12s0;
    	    	    }
    	    	}
    	    	finally 
    	    	{
    	        }

    	    	switch (alt12) 
    	    	{
    	    	    case 1:
    	    	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:278:5: CDis
    	    	        {
    	    	        	// Match consumes the CDis token; the rewrite below does not reuse that
    	    	        	// token but creates a new node.
    	    	        	c=(IToken)Match(input,CDis,Follow._CDis_in_splBlendingFlag10169); 
    	    	        	stream_CDis.Add(c);



    	    	        	// AST REWRITE
    	    	        	// rule labels:       retval
    	    	        	retval.Tree = root_0;
    	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);

    	    	        	root_0 = (object)adaptor.Nil();
    	    	        	// 279:5: -> ^( BlendingParameterFirstCDis )
    	    	        	{
    	    	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:279:8: ^( BlendingParameterFirstCDis )
    	    	        	    {
    	    	        	    object root_1 = (object)adaptor.Nil();
    	    	        	    // Create builds a node of the BlendingParameterFirstCDis type with
    	    	        	    // its name as text, so every CDis flag yields the same text.
    	    	        	    root_1 = (object)adaptor.BecomeRoot(
    	    	        	    (object)adaptor.Create(BlendingParameterFirstCDis, "BlendingParameterFirstCDis")
    	    	        	    , root_1);

    	    	        	    adaptor.AddChild(root_0, root_1);
    	    	        	    }

    	    	        	}

    	    	        	retval.Tree = root_0;

    	    	        }
    	    	        break;
    	    	    case 2:
    	    	        // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:281:5: CSpl
    	    	        {
    	    	        	d=(IToken)Match(input,CSpl,Follow._CSpl_in_splBlendingFlag10179); 
    	    	        	stream_CSpl.Add(d);



    	    	        	// AST REWRITE
    	    	        	// rule labels:       retval
    	    	        	retval.Tree = root_0;
    	    	        	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null?retval.Tree:null);

    	    	        	root_0 = (object)adaptor.Nil();
    	    	        	// 282:5: -> ^( BlendingParameterFirstCSpl )
    	    	        	{
    	    	        	    // src/BelneVel.Krl2/SyntaxTree/TreeParser.g:282:7: ^( BlendingParameterFirstCSpl )
    	    	        	    {
    	    	        	    object root_1 = (object)adaptor.Nil();
    	    	        	    // Same pattern as the CDis branch, with the
    	    	        	    // BlendingParameterFirstCSpl type and text.
    	    	        	    root_1 = (object)adaptor.BecomeRoot(
    	    	        	    (object)adaptor.Create(BlendingParameterFirstCSpl, "BlendingParameterFirstCSpl")
    	    	        	    , root_1);

    	    	        	    adaptor.AddChild(root_0, root_1);
    	    	        	    }

    	    	        	}

    	    	        	retval.Tree = root_0;

    	    	        }
    	    	        break;

    	    	}

    	    	// The single consumed flag token is both Start and Stop when matching succeeds.
    	    	retval.Stop = input.LT(-1);

    	    	// Collapses the nil root, so the caller gets the imaginary node itself, which the
    	    	// spline rule then adds as one child.
    	    	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
    	    	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
    	    }

    	    	catch (RecognitionException  e)
    	    	{
    	    	// Same recovery as the outer rule: report, resynchronise and return an error node
    	    	// covering the tokens from Start onward.
    	    	ReportError(e);
    	    	Recover(input, e);
    	    	retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);

    	    	}
    	    	finally 
    	    	{
    	    	}
    	    	return retval;
    	    }
}
}
