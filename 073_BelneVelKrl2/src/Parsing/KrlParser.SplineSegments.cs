/*
 * Parses four statement forms from the token stream into ANTLR 3 abstract syntax trees, as part of
 * the partial KrlParser class. Each rule method records its first token, then matches tokens and
 * calls sub-rules in grammar order. Matched tokens and sub-trees go into per-element rewrite
 * streams, which are read back out to build one tree rooted at the statement's leading keyword.
 * The three spline-style rules share one shape: two tokens of lookahead choose between a
 * geometricExpression body and a noPoint body, and an optional withStmt and a required Newline
 * follow. When a RecognitionException is thrown, the rule reports it, recovers, and returns an
 * error node instead of propagating the exception.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing {
public partial class KrlParser : Parser
{
    // $ANTLR start "stopWhenStmt"
    // stopWhenStmt : Stop When Id Equal addition ( OnStart )? If expression Newline -> ^( Stop addition ( OnStart )? expression Newline ) ;
    [GrammarRule("stopWhenStmt")]
    public AstParserRuleReturnScope<object, IToken> stopWhenStmt()
    {
        // The return scope carries the built tree and the first and last tokens the rule covered.
        // Start is captured before anything is consumed, so it points at the Stop keyword even
        // when matching fails later and the error node needs a starting token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null until the rewrite below replaces it with a nil list node that holds
        // the finished Stop tree.
        object root_0 = null;

        // These locals receive each matched token or sub-rule result. Their only use is to feed
        // the rewrite streams declared next; the tree is built from the streams, not from these
        // variables.
        IToken Stop556 = null;
        IToken When557 = null;
        IToken Id558 = null;
        IToken Equal559 = null;
        IToken OnStart561 = null;
        IToken If562 = null;
        IToken Newline564 = null;
        AstParserRuleReturnScope<object, IToken> addition560 = null;
        AstParserRuleReturnScope<object, IToken> expression563 = null;

        // There is one rewrite stream per token type or sub-rule named in the grammar. Matching
        // fills them in input order and the rewrite reads them in tree order. The When, Id, Equal
        // and If streams are filled but never read by the rewrite, so those four tokens are absent
        // from the result tree.
        RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor,"token When");
        RewriteRuleTokenStream stream_Stop = new RewriteRuleTokenStream(adaptor,"token Stop");
        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor,"token Equal");
        RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor,"token OnStart");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor,"token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_If = new RewriteRuleTokenStream(adaptor,"token If");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor,"rule expression");
        RewriteRuleSubtreeStream stream_addition = new RewriteRuleSubtreeStream(adaptor,"rule addition");
        try 
    	{
            // Stop When Id Equal addition ( OnStart )? If expression Newline
            {
            	// Match checks that the lookahead token has the expected type and consumes it.
            	// When it cannot match, it throws a RecognitionException, which is handled by the
            	// catch at the end of the method. The Follow set passed with it tells recovery
            	// which tokens may legitimately come next.
            	Stop556=(IToken)Match(input,Stop,Follow._Stop_in_stopWhenStmt10068); 
            	stream_Stop.Add(Stop556);

            	When557=(IToken)Match(input,When,Follow._When_in_stopWhenStmt10070); 
            	stream_When.Add(When557);

            	// The Id token is required by the syntax, but the rewrite below drops it, so tree
            	// consumers cannot read it from this statement's node.
            	Id558=(IToken)Match(input,Id,Follow._Id_in_stopWhenStmt10072); 
            	stream_Id.Add(Id558);

            	Equal559=(IToken)Match(input,Equal,Follow._Equal_in_stopWhenStmt10074); 
            	stream_Equal.Add(Equal559);

            	// PushFollow and PopFollow bracket the sub-rule call so that error recovery inside
            	// addition knows what this rule expects after it. They must stay paired, or the
            	// follow stack is left unbalanced for every later rule.
            	PushFollow(Follow._addition_in_stopWhenStmt10076);
            	addition560 = addition();
            	PopFollow();

            	// Only the sub-rule's tree is kept for the rewrite; its own start and stop tokens
            	// are not used here.
            	stream_addition.Add(addition560.Tree);
            	// ( OnStart )?
            	int alt99 = 2;
            	// alt99 starts at 2, meaning the option is skipped, and becomes 1 only when the
            	// very next token is OnStart. One token of lookahead therefore decides the
            	// optional keyword. Example: after the addition, input beginning with OnStart
            	// takes case 1, while input beginning with If leaves alt99 at 2 and the switch
            	// does nothing.
            	try 
            	{
            	    DebugEnterSubRule(99);
            	    try 
            	    {
            	    	// LA(1) only peeks at the next token's type; nothing is consumed until
            	    	// Match runs in case 1.
            	    	int LA99_0 = input.LA(1);

            	    	if ( (LA99_0 == OnStart) )
            	    	{
            	    	    alt99 = 1;
            	    	}
            	    }
            	    finally 
            	    {
            	    	DebugExitSubRule(99);
            	    }
            	    switch (alt99) 
            	    {
            	        case 1 :
            	            DebugEnterAlt(1);
            	            // OnStart
            	            {
            	            	// This is the only place stream_OnStart receives a token, so the
            	            	// rewrite's HasNext test on that stream is true exactly when
            	            	// OnStart appeared in the input.
            	            	OnStart561=(IToken)Match(input,OnStart,Follow._OnStart_in_stopWhenStmt10078); 
            	            	stream_OnStart.Add(OnStart561);


            	            }
            	            break;

            	    }
            	}
            	finally 
            	{
            	    DebugExitSubRule(99);
            	}

            	// If must come right after the addition or the optional OnStart. Any other token
            	// here makes Match throw, and control passes to the catch.
            	If562=(IToken)Match(input,If,Follow._If_in_stopWhenStmt10081); 
            	stream_If.Add(If562);

            	// The condition expression is parsed as its own sub-tree, with the Newline follow
            	// set pushed for recovery inside it.
            	PushFollow(Follow._expression_in_stopWhenStmt10083);
            	expression563 = expression();
            	PopFollow();

            	stream_expression.Add(expression563.Tree);
            	// Newline ends the statement. Unlike When, Id, Equal and If, it is kept, as the
            	// last child of the tree.
            	Newline564=(IToken)Match(input,Newline,Follow._Newline_in_stopWhenStmt10085); 
            	stream_Newline.Add(Newline564);



            	// AST REWRITE
            	// elements:          Newline, OnStart, addition, Stop, expression
            	// rule labels:       retval
            	{
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// This fresh nil node serves as a list container. It ends up with exactly one
            	// child, the Stop tree, which lets RulePostProcessing unwrap it below.
            	root_0 = (object)adaptor.Nil();
            	// -> ^( Stop addition ( OnStart )? expression Newline )
            	{
            	    // ^( Stop addition ( OnStart )? expression Newline )
            	    {
            	    object root_1 = (object)adaptor.Nil();
            	    // BecomeRoot turns the Stop token into a node and makes it the parent of the
            	    // nil root_1, so every AddChild that follows hangs under Stop.
            	    root_1 = (object)adaptor.BecomeRoot(stream_Stop.NextNode(), root_1);

            	    // Children are added in a fixed order: addition, optional OnStart, expression,
            	    // Newline. With OnStart, Stop has four children; without it, three. Tree
            	    // consumers therefore cannot rely on fixed child positions after the first.
            	    adaptor.AddChild(root_1, stream_addition.NextTree());
            	    // ( OnStart )?
            	    if ( stream_OnStart.HasNext )
            	    {
            	        // This runs only when OnStart was matched earlier, because that is the
            	        // single place the stream was filled.
            	        adaptor.AddChild(root_1, stream_OnStart.NextNode());

            	    }
            	    // Reset rewinds the stream's read cursor; it does not remove the token from
            	    // the stream.
            	    stream_OnStart.Reset();
            	    adaptor.AddChild(root_1, stream_expression.NextTree());
            	    adaptor.AddChild(root_1, stream_Newline.NextNode());

            	    // The Stop-rooted tree becomes the single child of the nil list root_0.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;}
            }

            // LT(-1) is the last token consumed. On this success path that is the Newline, which
            // makes it the rule's end token.
            retval.Stop = input.LT(-1);

            {
            	// RulePostProcessing collapses a nil list with one child into that child, so the
            	// returned tree is rooted at the Stop node. SetTokenBoundaries then stamps it with
            	// the token range from Start to Stop.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

        catch (RecognitionException e) 
    	{
            // ReportError reports the failure, and Recover skips input tokens until one fits the
            // current follow set. The error node stands in for the whole statement, spanning from
            // the rule's first token to the last token consumed. retval.Stop is not assigned on
            // this path.
            ReportError(e);
            Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, (IToken) input.LT(-1), e);
        }
        finally 
    	{
        }
        // The caller always receives a return scope whose Tree holds either the Stop tree or the
        // error node.
        return retval;
    }

    // $ANTLR start "splStatement"
    // splStatement : ( SPl geometricExpression ( withStmt )? Newline -> ^( SPl geometricExpression ( withStmt )? Newline ) | SPl noPoint ( withStmt )? Newline -> ^( SPl noPoint ( withStmt )? Newline ) );
    [GrammarRule("splStatement")]
    public AstParserRuleReturnScope<object, IToken> splStatement()
    {
        // This rule follows the same return-scope pattern as stopWhenStmt. Start records the SPl
        // token before the decision below looks ahead.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // Each alternative has its own locals, but both feed the same rewrite streams. Only one
        // alternative runs per call, so the streams hold the elements of a single statement.
        IToken SPl565 = null;
        IToken Newline567 = null;
        IToken SPl568 = null;
        IToken Newline570 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression566 = null;
        AstParserRuleReturnScope<object, IToken> withStmt569 = null;
        AstParserRuleReturnScope<object, IToken> noPoint571 = null;
        AstParserRuleReturnScope<object, IToken> withStmt572 = null;

        // The streams are shared by both alternatives. stream_geometricExpression is read only in
        // alternative 1 and stream_noPoint only in alternative 2.
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_SPl = new RewriteRuleTokenStream(adaptor,"token SPl");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor,"rule withStmt");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor,"rule noPoint");
        try 
    	{
            // ( SPl geometricExpression ( withStmt )? Newline -> ^( SPl geometricExpression ( withStmt )? Newline ) | SPl noPoint ( withStmt )? Newline -> ^( SPl noPoint ( withStmt )? Newline ) )
            int alt186 = 2;
            // Decision 186 needs two tokens. The first must be SPl, and the second picks the body:
            // BracketCurlyLeft or Id selects alternative 1 (geometricExpression), and
            // ExclamationMark selects alternative 2 (noPoint). Example: SPl followed by Id gives
            // alt186 = 1, and SPl followed by ExclamationMark gives 2.
            try 
            	{
            	DebugEnterDecision(186, decisionCanBacktrack[186]);
            	// Both lookaheads only peek, so no token is consumed if neither alternative fits
            	// and the exception below is thrown.
            	int LA186_0 = input.LA(1);

            	if ( (LA186_0 == SPl) )
            	{
            	    // LA(2) reads the token after SPl; this second token is the only thing that
            	    // tells the two alternatives apart.
            	    int LA186_1 = input.LA(2);

            	    if ( (LA186_1 == BracketCurlyLeft || LA186_1 == Id) )
            	    {
            	        alt186 = 1;
            	    }
            	    else if ( (LA186_1 == ExclamationMark) )
            	    {
            	        alt186 = 2;
            	    }
            	    else 
            	    {
            	        // Any other second token, such as a Newline right after SPl, has no viable
            	        // alternative. The exception is thrown inside the try, so
            	        // DebugExitDecision still runs, and the method-level catch then turns the
            	        // failure into an error node.
            	        NoViableAltException nvae_d186s1 =
            	            new NoViableAltException("", 186, 1, input);

            	        DebugRecognitionException(nvae_d186s1);
            	        throw nvae_d186s1;
            	    }
            	}
            	else 
            	{
            	    // This branch is reached only when the rule is called while the next token is
            	    // not SPl.
            	    NoViableAltException nvae_d186s0 =
            	        new NoViableAltException("", 186, 0, input);

            	    DebugRecognitionException(nvae_d186s0);
            	    throw nvae_d186s0;
            	}
            }
            finally 
            {
            	DebugExitDecision(186);
            }
            switch (alt186) 
            {
                case 1 :
                    DebugEnterAlt(1);
                    // SPl geometricExpression ( withStmt )? Newline
                    {
                    	// Lookahead has already confirmed that the next token is SPl, so this
                    	// Match consumes it directly.
                    	SPl565=(IToken)Match(input,SPl,Follow._SPl_in_splStatement10129); 
                    	stream_SPl.Add(SPl565);

                    	// The geometric body starts at the BracketCurlyLeft or Id token that the
                    	// decision saw as the second token.
                    	PushFollow(Follow._geometricExpression_in_splStatement10131);
                    	geometricExpression566 = geometricExpression();
                    	PopFollow();

                    	stream_geometricExpression.Add(geometricExpression566.Tree);
                    	// ( withStmt )?
                    	int alt100 = 2;
                    	// withStmt is entered only when the next token is Id. A Newline skips it.
                    	// Any other token also skips it, but then fails the Newline match below
                    	// and ends in the catch.
                    	try 
                    	{
                    	    DebugEnterSubRule(100);
                    	    try 
                    	    {
                    	    	int LA100_0 = input.LA(1);

                    	    	if ( (LA100_0 == Id) )
                    	    	{
                    	    	    alt100 = 1;
                    	    	}
                    	    }
                    	    finally 
                    	    {
                    	    	DebugExitSubRule(100);
                    	    }
                    	    switch (alt100) 
                    	    {
                    	        case 1 :
                    	            DebugEnterAlt(1);
                    	            // withStmt
                    	            {
                    	            	// The Newline follow set is pushed so that recovery inside
                    	            	// withStmt knows the statement must end next.
                    	            	PushFollow(Follow._withStmt_in_splStatement10133);
                    	            	withStmt569 = withStmt();
                    	            	PopFollow();

                    	            	stream_withStmt.Add(withStmt569.Tree);

                    	            }
                    	            break;

                    	    }
                    	}
                    	finally 
                    	{
                    	    DebugExitSubRule(100);
                    	}

                    	// Newline is required in both alternatives and becomes the last child of
                    	// the SPl node.
                    	Newline567=(IToken)Match(input,Newline,Follow._Newline_in_splStatement10136); 
                    	stream_Newline.Add(Newline567);



                    	// AST REWRITE
                    	// elements:          Newline, SPl, withStmt, geometricExpression
                    	// rule labels:       retval
                    	{
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	// As in stopWhenStmt, a nil list node wraps the single statement tree
                    	// until RulePostProcessing unwraps it.
                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SPl geometricExpression ( withStmt )? Newline )
                    	{
                    	    // ^( SPl geometricExpression ( withStmt )? Newline )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // The SPl token becomes the root, with geometricExpression, the
                    	    // optional withStmt and Newline as its children in that order. That
                    	    // gives three children without withStmt and four with it.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SPl.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
                    	    // ( withStmt )?
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        // HasNext is true only when withStmt was parsed in this
                    	        // alternative, because the stream starts empty on each call.
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    // Reset rewinds the stream's cursor without changing its contents.
                    	    stream_withStmt.Reset();
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    // The SPl tree becomes the only child of root_0.
                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;}
                    }
                    break;
                case 2 :
                    // The layout matches alternative 1 with noPoint in place of
                    // geometricExpression, so the two tree shapes differ only in the first child.
                    DebugEnterAlt(2);
                    // SPl noPoint ( withStmt )? Newline
                    {
                    	// The decision has already seen SPl followed by ExclamationMark, so this
                    	// Match consumes SPl directly.
                    	SPl568=(IToken)Match(input,SPl,Follow._SPl_in_splStatement10156); 
                    	stream_SPl.Add(SPl568);

                    	// noPoint starts at the ExclamationMark token that lookahead found in
                    	// second position.
                    	PushFollow(Follow._noPoint_in_splStatement10158);
                    	noPoint571 = noPoint();
                    	PopFollow();

                    	stream_noPoint.Add(noPoint571.Tree);
                    	// ( withStmt )?
                    	int alt101 = 2;
                    	// This optional withStmt works the same way as decision 100: only an Id
                    	// token enters it.
                    	try 
                    	{
                    	    DebugEnterSubRule(101);
                    	    try 
                    	    {
                    	    	int LA101_0 = input.LA(1);

                    	    	if ( (LA101_0 == Id) )
                    	    	{
                    	    	    alt101 = 1;
                    	    	}
                    	    }
                    	    finally 
                    	    {
                    	    	DebugExitSubRule(101);
                    	    }
                    	    switch (alt101) 
                    	    {
                    	        case 1 :
                    	            DebugEnterAlt(1);
                    	            // withStmt
                    	            {
                    	            	PushFollow(Follow._withStmt_in_splStatement10160);
                    	            	withStmt572 = withStmt();
                    	            	PopFollow();

                    	            	stream_withStmt.Add(withStmt572.Tree);

                    	            }
                    	            break;

                    	    }
                    	}
                    	finally 
                    	{
                    	    DebugExitSubRule(101);
                    	}

                    	// The statement must end here; a missing Newline makes Match throw and
                    	// sends control to the catch.
                    	Newline570=(IToken)Match(input,Newline,Follow._Newline_in_splStatement10163); 
                    	stream_Newline.Add(Newline570);



                    	// AST REWRITE
                    	// elements:          withStmt, SPl, Newline, noPoint
                    	// rule labels:       retval
                    	{
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SPl noPoint ( withStmt )? Newline )
                    	{
                    	    // ^( SPl noPoint ( withStmt )? Newline )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // SPl becomes the root, with noPoint, the optional withStmt and
                    	    // Newline as children in that order.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SPl.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_noPoint.NextTree());
                    	    // ( withStmt )?
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;}
                    }
                    break;

            }
            // The end token is set only after either alternative's rewrite has finished.
            retval.Stop = input.LT(-1);

            {
            	// The nil wrapper is removed here, so the caller sees an SPl-rooted tree from
            	// either alternative.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

        catch (RecognitionException e) 
    	{
            // Failures in the lookahead decision and failures in the matching steps both arrive
            // here and produce the same kind of error node.
            ReportError(e);
            Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, (IToken) input.LT(-1), e);
        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "sLinStatement"
    // sLinStatement : ( SLin geometricExpression ( withStmt )? Newline -> ^( SLin geometricExpression ( withStmt )? Newline ) | SLin noPoint ( withStmt )? Newline -> ^( SLin noPoint ( withStmt )? Newline ) );
    [GrammarRule("sLinStatement")]
    public AstParserRuleReturnScope<object, IToken> sLinStatement()
    {
        // The SLin rule has the same structure as splStatement, with SLin as the leading keyword
        // and decision 189 in place of 186.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        // The locals mirror those in splStatement, one set per alternative, and feed the shared
        // streams below.
        IToken SLin573 = null;
        IToken Newline575 = null;
        IToken SLin576 = null;
        IToken Newline578 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression574 = null;
        AstParserRuleReturnScope<object, IToken> withStmt577 = null;
        AstParserRuleReturnScope<object, IToken> noPoint579 = null;
        AstParserRuleReturnScope<object, IToken> withStmt580 = null;

        // Only one alternative runs per call, so each stream holds at most one element when the
        // rewrite begins.
        RewriteRuleTokenStream stream_SLin = new RewriteRuleTokenStream(adaptor,"token SLin");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor,"rule withStmt");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor,"rule noPoint");
        try 
    	{
            // ( SLin geometricExpression ( withStmt )? Newline -> ^( SLin geometricExpression ( withStmt )? Newline ) | SLin noPoint ( withStmt )? Newline -> ^( SLin noPoint ( withStmt )? Newline ) )
            int alt189 = 2;
            // Decision 189 uses the same two-token test: SLin and then BracketCurlyLeft or Id
            // selects the geometricExpression body, while SLin and then ExclamationMark selects
            // the noPoint body.
            try 
            	{
            	DebugEnterDecision(189, decisionCanBacktrack[189]);
            	int LA189_0 = input.LA(1);

            	if ( (LA189_0 == SLin) )
            	{
            	    // The second token alone chooses the alternative; no token has been consumed
            	    // yet.
            	    int LA189_1 = input.LA(2);

            	    if ( (LA189_1 == BracketCurlyLeft || LA189_1 == Id) )
            	    {
            	        alt189 = 1;
            	    }
            	    else if ( (LA189_1 == ExclamationMark) )
            	    {
            	        alt189 = 2;
            	    }
            	    else 
            	    {
            	        // A second token outside the three accepted types, for example a Newline,
            	        // raises NoViableAltException without consuming anything.
            	        NoViableAltException nvae_d189s1 =
            	            new NoViableAltException("", 189, 1, input);

            	        DebugRecognitionException(nvae_d189s1);
            	        throw nvae_d189s1;
            	    }
            	}
            	else 
            	{
            	    // This branch is hit only when the rule is entered while the next token is not
            	    // SLin.
            	    NoViableAltException nvae_d189s0 =
            	        new NoViableAltException("", 189, 0, input);

            	    DebugRecognitionException(nvae_d189s0);
            	    throw nvae_d189s0;
            	}
            }
            finally 
            {
            	DebugExitDecision(189);
            }
            switch (alt189) 
            {
                case 1 :
                    DebugEnterAlt(1);
                    // SLin geometricExpression ( withStmt )? Newline
                    {
                    	// The decision has already verified SLin as the next token, so this Match
                    	// succeeds.
                    	SLin573=(IToken)Match(input,SLin,Follow._SLin_in_sLinStatement10191); 
                    	stream_SLin.Add(SLin573);

                    	PushFollow(Follow._geometricExpression_in_sLinStatement10193);
                    	geometricExpression574 = geometricExpression();
                    	PopFollow();

                    	stream_geometricExpression.Add(geometricExpression574.Tree);
                    	// ( withStmt )?
                    	int alt103 = 2;
                    	// withStmt is entered only if the next token is Id; otherwise the rule
                    	// goes straight to the Newline match.
                    	try 
                    	{
                    	    DebugEnterSubRule(103);
                    	    try 
                    	    {
                    	    	int LA103_0 = input.LA(1);

                    	    	if ( (LA103_0 == Id) )
                    	    	{
                    	    	    alt103 = 1;
                    	    	}
                    	    }
                    	    finally 
                    	    {
                    	    	DebugExitSubRule(103);
                    	    }
                    	    switch (alt103) 
                    	    {
                    	        case 1 :
                    	            DebugEnterAlt(1);
                    	            // withStmt
                    	            {
                    	            	PushFollow(Follow._withStmt_in_sLinStatement10195);
                    	            	withStmt577 = withStmt();
                    	            	PopFollow();

                    	            	stream_withStmt.Add(withStmt577.Tree);

                    	            }
                    	            break;

                    	    }
                    	}
                    	finally 
                    	{
                    	    DebugExitSubRule(103);
                    	}

                    	// Newline closes the statement and is kept as the last child.
                    	Newline575=(IToken)Match(input,Newline,Follow._Newline_in_sLinStatement10198); 
                    	stream_Newline.Add(Newline575);



                    	// AST REWRITE
                    	// elements:          Newline, geometricExpression, SLin, withStmt
                    	// rule labels:       retval
                    	{
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SLin geometricExpression ( withStmt )? Newline )
                    	{
                    	    // ^( SLin geometricExpression ( withStmt )? Newline )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // SLin becomes the root, with geometricExpression, the optional
                    	    // withStmt and Newline as children; there are three or four children
                    	    // depending on whether withStmt is present.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SLin.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
                    	    // ( withStmt )?
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        // This runs only when withStmt was parsed above.
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;}
                    }
                    break;
                case 2 :
                    DebugEnterAlt(2);
                    // SLin noPoint ( withStmt )? Newline
                    {
                    	SLin576=(IToken)Match(input,SLin,Follow._SLin_in_sLinStatement10216); 
                    	// The noPoint alternative starts here; the lookahead saw ExclamationMark
                    	// right after SLin.
                    	stream_SLin.Add(SLin576);

                    	PushFollow(Follow._noPoint_in_sLinStatement10218);
                    	noPoint579 = noPoint();
                    	PopFollow();

                    	stream_noPoint.Add(noPoint579.Tree);
                    	// ( withStmt )?
                    	int alt104 = 2;
                    	// Decision 104 repeats the optional-withStmt test: only an Id token enters
                    	// it.
                    	try 
                    	{
                    	    DebugEnterSubRule(104);
                    	    try 
                    	    {
                    	    	int LA104_0 = input.LA(1);

                    	    	if ( (LA104_0 == Id) )
                    	    	{
                    	    	    alt104 = 1;
                    	    	}
                    	    }
                    	    finally 
                    	    {
                    	    	DebugExitSubRule(104);
                    	    }
                    	    switch (alt104) 
                    	    {
                    	        case 1 :
                    	            DebugEnterAlt(1);
                    	            // withStmt
                    	            {
                    	            	PushFollow(Follow._withStmt_in_sLinStatement10220);
                    	            	withStmt580 = withStmt();
                    	            	PopFollow();

                    	            	stream_withStmt.Add(withStmt580.Tree);

                    	            }
                    	            break;

                    	    }
                    	}
                    	finally 
                    	{
                    	    DebugExitSubRule(104);
                    	}

                    	Newline578=(IToken)Match(input,Newline,Follow._Newline_in_sLinStatement10223); 
                    	stream_Newline.Add(Newline578);



                    	// AST REWRITE
                    	// elements:          noPoint, withStmt, SLin, Newline
                    	// rule labels:       retval
                    	{
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SLin noPoint ( withStmt )? Newline )
                    	{
                    	    // ^( SLin noPoint ( withStmt )? Newline )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // The tree shape matches alternative 1 except that noPoint is the
                    	    // first child.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SLin.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_noPoint.NextTree());
                    	    // ( withStmt )?
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;}
                    }
                    break;

            }
            // LT(-1) gives the Newline consumed by whichever alternative ran.
            retval.Stop = input.LT(-1);

            {
            	// Post-processing unwraps the nil list, so the SLin node is the returned root.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

        catch (RecognitionException e) 
    	{
            // The error node covers the tokens from the rule's start up to the last consumed
            // token, and recovery resumes at a token in the follow set.
            ReportError(e);
            Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, (IToken) input.LT(-1), e);
        }
        finally 
    	{
        }
        return retval;
    }

    // $ANTLR start "sPtpStatement"
    // sPtpStatement : ( SPtp geometricExpression ( withStmt )? Newline -> ^( SPtp geometricExpression ( withStmt )? Newline ) | SPtp noPoint ( withStmt )? Newline -> ^( SPtp noPoint ( withStmt )? Newline ) );
    [GrammarRule("sPtpStatement")]
    public AstParserRuleReturnScope<object, IToken> sPtpStatement()
    {
        // The SPtp rule repeats the same pattern with SPtp as the keyword and decision 192.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken SPtp581 = null;
        IToken Newline583 = null;
        IToken SPtp584 = null;
        IToken Newline586 = null;
        AstParserRuleReturnScope<object, IToken> geometricExpression582 = null;
        AstParserRuleReturnScope<object, IToken> withStmt585 = null;
        AstParserRuleReturnScope<object, IToken> noPoint587 = null;
        AstParserRuleReturnScope<object, IToken> withStmt588 = null;

        // As in the other spline rules, both alternatives share these streams and each call fills
        // them for a single statement.
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor,"token Newline");
        RewriteRuleTokenStream stream_SPtp = new RewriteRuleTokenStream(adaptor,"token SPtp");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor,"rule withStmt");
        RewriteRuleSubtreeStream stream_geometricExpression = new RewriteRuleSubtreeStream(adaptor,"rule geometricExpression");
        RewriteRuleSubtreeStream stream_noPoint = new RewriteRuleSubtreeStream(adaptor,"rule noPoint");
        try 
    	{
            // ( SPtp geometricExpression ( withStmt )? Newline -> ^( SPtp geometricExpression ( withStmt )? Newline ) | SPtp noPoint ( withStmt )? Newline -> ^( SPtp noPoint ( withStmt )? Newline ) )
            int alt192 = 2;
            // Decision 192: SPtp followed by BracketCurlyLeft or Id chooses alternative 1, and
            // SPtp followed by ExclamationMark chooses alternative 2. Any other pair of tokens
            // throws NoViableAltException before anything is consumed.
            try 
            	{
            	DebugEnterDecision(192, decisionCanBacktrack[192]);
            	int LA192_0 = input.LA(1);

            	if ( (LA192_0 == SPtp) )
            	{
            	    int LA192_1 = input.LA(2);

            	    if ( (LA192_1 == BracketCurlyLeft || LA192_1 == Id) )
            	    {
            	        alt192 = 1;
            	    }
            	    else if ( (LA192_1 == ExclamationMark) )
            	    {
            	        alt192 = 2;
            	    }
            	    else 
            	    {
            	        // This is state 1 of the decision: SPtp was seen, but the token after it
            	        // fits neither body.
            	        NoViableAltException nvae_d192s1 =
            	            new NoViableAltException("", 192, 1, input);

            	        DebugRecognitionException(nvae_d192s1);
            	        throw nvae_d192s1;
            	    }
            	}
            	else 
            	{
            	    // This is state 0 of the decision: the first token is not SPtp at all.
            	    NoViableAltException nvae_d192s0 =
            	        new NoViableAltException("", 192, 0, input);

            	    DebugRecognitionException(nvae_d192s0);
            	    throw nvae_d192s0;
            	}
            }
            finally 
            {
            	DebugExitDecision(192);
            }
            switch (alt192) 
            {
                case 1 :
                    DebugEnterAlt(1);
                    // SPtp geometricExpression ( withStmt )? Newline
                    {
                    	// The lookahead has already confirmed SPtp, so this Match consumes it.
                    	SPtp581=(IToken)Match(input,SPtp,Follow._SPtp_in_sPtpStatement10258); 
                    	stream_SPtp.Add(SPtp581);

                    	PushFollow(Follow._geometricExpression_in_sPtpStatement10260);
                    	geometricExpression582 = geometricExpression();
                    	PopFollow();

                    	stream_geometricExpression.Add(geometricExpression582.Tree);
                    	// ( withStmt )?
                    	int alt106 = 2;
                    	// The optional withStmt is entered only on an Id token.
                    	try 
                    	{
                    	    DebugEnterSubRule(106);
                    	    try 
                    	    {
                    	    	int LA106_0 = input.LA(1);

                    	    	if ( (LA106_0 == Id) )
                    	    	{
                    	    	    alt106 = 1;
                    	    	}
                    	    }
                    	    finally 
                    	    {
                    	    	DebugExitSubRule(106);
                    	    }
                    	    switch (alt106) 
                    	    {
                    	        case 1 :
                    	            DebugEnterAlt(1);
                    	            // withStmt
                    	            {
                    	            	PushFollow(Follow._withStmt_in_sPtpStatement10262);
                    	            	withStmt585 = withStmt();
                    	            	PopFollow();

                    	            	stream_withStmt.Add(withStmt585.Tree);

                    	            }
                    	            break;

                    	    }
                    	}
                    	finally 
                    	{
                    	    DebugExitSubRule(106);
                    	}

                    	// Newline is required to end the statement.
                    	Newline583=(IToken)Match(input,Newline,Follow._Newline_in_sPtpStatement10265); 
                    	stream_Newline.Add(Newline583);



                    	// AST REWRITE
                    	// elements:          geometricExpression, SPtp, Newline, withStmt
                    	// rule labels:       retval
                    	{
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SPtp geometricExpression ( withStmt )? Newline )
                    	{
                    	    // ^( SPtp geometricExpression ( withStmt )? Newline )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // SPtp becomes the root, with geometricExpression, the optional
                    	    // withStmt and Newline as children in that order.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SPtp.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
                    	    // ( withStmt )?
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;}
                    }
                    break;
                case 2 :
                    DebugEnterAlt(2);
                    // SPtp noPoint ( withStmt )? Newline
                    {
                    	// This is the noPoint alternative, chosen because ExclamationMark followed
                    	// SPtp.
                    	SPtp584=(IToken)Match(input,SPtp,Follow._SPtp_in_sPtpStatement10286); 
                    	stream_SPtp.Add(SPtp584);

                    	PushFollow(Follow._noPoint_in_sPtpStatement10288);
                    	noPoint587 = noPoint();
                    	PopFollow();

                    	stream_noPoint.Add(noPoint587.Tree);
                    	// ( withStmt )?
                    	int alt107 = 2;
                    	// Decision 107 repeats the optional-withStmt test: only an Id token enters
                    	// it.
                    	try 
                    	{
                    	    DebugEnterSubRule(107);
                    	    try 
                    	    {
                    	    	int LA107_0 = input.LA(1);

                    	    	if ( (LA107_0 == Id) )
                    	    	{
                    	    	    alt107 = 1;
                    	    	}
                    	    }
                    	    finally 
                    	    {
                    	    	DebugExitSubRule(107);
                    	    }
                    	    switch (alt107) 
                    	    {
                    	        case 1 :
                    	            DebugEnterAlt(1);
                    	            // withStmt
                    	            {
                    	            	PushFollow(Follow._withStmt_in_sPtpStatement10290);
                    	            	withStmt588 = withStmt();
                    	            	PopFollow();

                    	            	stream_withStmt.Add(withStmt588.Tree);

                    	            }
                    	            break;

                    	    }
                    	}
                    	finally 
                    	{
                    	    DebugExitSubRule(107);
                    	}

                    	// Newline closes the statement and is kept as the last child.
                    	Newline586=(IToken)Match(input,Newline,Follow._Newline_in_sPtpStatement10293); 
                    	stream_Newline.Add(Newline586);



                    	// AST REWRITE
                    	// elements:          Newline, SPtp, noPoint, withStmt
                    	// rule labels:       retval
                    	{
                    	retval.Tree = root_0;
                    	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    	root_0 = (object)adaptor.Nil();
                    	// -> ^( SPtp noPoint ( withStmt )? Newline )
                    	{
                    	    // ^( SPtp noPoint ( withStmt )? Newline )
                    	    {
                    	    object root_1 = (object)adaptor.Nil();
                    	    // The tree shape matches alternative 1 except that noPoint is the
                    	    // first child.
                    	    root_1 = (object)adaptor.BecomeRoot(stream_SPtp.NextNode(), root_1);

                    	    adaptor.AddChild(root_1, stream_noPoint.NextTree());
                    	    // ( withStmt )?
                    	    if ( stream_withStmt.HasNext )
                    	    {
                    	        adaptor.AddChild(root_1, stream_withStmt.NextTree());

                    	    }
                    	    stream_withStmt.Reset();
                    	    adaptor.AddChild(root_1, stream_Newline.NextNode());

                    	    adaptor.AddChild(root_0, root_1);
                    	    }

                    	}

                    	retval.Tree = root_0;}
                    }
                    break;

            }
            // LT(-1) is the Newline just consumed and becomes the rule's stop token.
            retval.Stop = input.LT(-1);

            {
            	// RulePostProcessing unwraps the nil list so the SPtp node is the root, and
            	// SetTokenBoundaries records its token range.
            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);}
        }

        catch (RecognitionException e) 
    	{
            // As in the other rules, a RecognitionException is reported, recovered from and
            // replaced by an error node, so callers receive a tree rather than an exception.
            ReportError(e);
            Recover(input, e);
    	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, (IToken) input.LT(-1), e);
        }
        finally 
    	{
        }
        return retval;
    }
}
}
