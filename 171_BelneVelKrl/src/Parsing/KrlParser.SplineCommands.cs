/*
 * Parses the spline-motion statements of a robot-program grammar into AST nodes, using the ANTLR 3
 * C# runtime. splineCommandStmt and splinePtpCommandStmt read one lookahead token to choose a
 * sub-rule and wrap that sub-rule's tree. constVelStmt, stopWhenStmt and splStmt each match a
 * fixed token sequence ending in Newline, then rewrite it into a tree rooted at either an
 * imaginary token or the leading keyword token. Every rule records its first and last token on the
 * result and calls PushFollow/PopFollow around each sub-rule call, so recovery knows what may
 * follow. On a RecognitionException a rule reports it, resynchronises and returns an error node
 * rather than rethrowing.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Hashtable = System.Collections.Hashtable;

namespace BelneVel.Krl.Parsing
{
public partial class KrlParser : Parser {

    #region Rules
    // $ANTLR start "splineCommandStmt"
    [GrammarRule("splineCommandStmt")]
    private AstParserRuleReturnScope<object, IToken> splineCommandStmt()
    {
        // The first token is captured before anything is consumed, so the tree's token span starts
        // at the right place even when an error is hit at once.
        var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        // root_0 stays null until an alternative is chosen; if the decision itself fails, the
        // catch block builds the result from retval.Start instead.
        object root_0 = null;

        // Only the label of the alternative that actually runs is assigned; the others keep their
        // defaults and are never read.
        IToken Newline51 = null;
        AstParserRuleReturnScope<object, IToken> constVelStmt43 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> stopWhenStmt44 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> triggerStmt45 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> splStmt46 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> slinStmt47 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> scircStmt48 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> splineRelStmt49 = default(AstParserRuleReturnScope<object, IToken>);

        object Newline51_tree = default(object);


        try 
    	{
            // KrlParser.g:225:5: ( constVelStmt | stopWhenStmt | triggerStmt | splStmt | slinStmt | scircStmt | splineRelStmt | Newline )
            int alt8 = 8;
            try
            {
                // One token of lookahead is enough because each token type leads to exactly one
                // alternative. LA(1) only peeks, so nothing is consumed if no case matches. For
                // example, a next token of SPl sets alt8 to 4 and splStmt is called below.
                switch (input.LA(1)) 
                {
                case Const_Vel:

                    {
                    alt8 = 1;
                    }
                    break;
                case Stop:

                    {
                    alt8 = 2;
                    }
                    break;
                // Some token types are written as numeric literals; they are compared with LA(1)
                // exactly like the named constants.
                case 262:

                    {
                    alt8 = 3;
                    }
                    break;
                case SPl:

                    {
                    alt8 = 4;
                    }
                    break;
                case 236:

                    {
                    alt8 = 5;
                    }
                    break;
                case 234:

                    {
                    alt8 = 6;
                    }
                    break;
                // Four different token types all go to splineRelStmt, which must tell them apart
                // itself.
                case 235:
                case 237:
                case 239:
                case 241:

                    {
                    alt8 = 7;
                    }
                    break;
                case Newline:

                    {
                    alt8 = 8;
                    }
                    break;
                	// Any other token raises NoViableAltException before anything is consumed; the
                	// outer catch turns it into an error node instead of letting it escape.
                	default:
                	    NoViableAltException nvae_d8s0 =
                	        new NoViableAltException("", Frame, 0, input);

                	    throw nvae_d8s0;
                }

            }
            finally 
            {
            }
            // The second switch runs the alternative chosen above; every branch builds a nil root
            // and adds exactly one child.
            switch (alt8) 
            {
                case 1 :
                    // KrlParser.g:225:7: constVelStmt
                    {
                    // Nil() makes a flat list root; RulePostProcessing later returns the single
                    // child in its place, so the caller sees the sub-rule's tree directly.
                    root_0 = (object)adaptor.Nil();

                    // PushFollow records which tokens may follow constVelStmt here, so recovery
                    // inside it can resynchronise. The sub-rule catches its own recognition errors
                    // and returns, so PopFollow is still reached and the stack stays balanced.
                    PushFollow(Follow._constVelStmt_in_splineCommandStmt7980);
                    constVelStmt43 = constVelStmt();
                    PopFollow();

                    // If the sub-rule failed, its Tree is an error node, so the parent still gets
                    // exactly one child.
                    adaptor.AddChild(root_0, constVelStmt43.Tree);

                    }
                    break;
                case 2 :
                    // KrlParser.g:226:7: stopWhenStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._stopWhenStmt_in_splineCommandStmt7984);
                    stopWhenStmt44 = stopWhenStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, stopWhenStmt44.Tree);

                    }
                    break;
                case 3 :
                    // KrlParser.g:227:7: triggerStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._triggerStmt_in_splineCommandStmt7988);
                    triggerStmt45 = triggerStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, triggerStmt45.Tree);

                    }
                    break;
                case 4 :
                    // KrlParser.g:228:7: splStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._splStmt_in_splineCommandStmt7992);
                    splStmt46 = splStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, splStmt46.Tree);

                    }
                    break;
                case 5 :
                    // KrlParser.g:229:7: slinStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._slinStmt_in_splineCommandStmt7996);
                    slinStmt47 = slinStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, slinStmt47.Tree);

                    }
                    break;
                case 6 :
                    // KrlParser.g:230:7: scircStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._scircStmt_in_splineCommandStmt8000);
                    scircStmt48 = scircStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, scircStmt48.Tree);

                    }
                    break;
                case 7 :
                    // KrlParser.g:231:7: splineRelStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._splineRelStmt_in_splineCommandStmt8004);
                    splineRelStmt49 = splineRelStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, splineRelStmt49.Tree);

                    }
                    break;
                case 8 :
                    // KrlParser.g:233:7: Newline
                    {
                    root_0 = (object)adaptor.Nil();

                    // A bare Newline is matched and kept as its own single-token node instead of
                    // being dropped.
                    Newline51=(IToken)Match(input,Newline,Follow._Newline_in_splineCommandStmt8008); 
                    Newline51_tree = (object)adaptor.Create(Newline51);
                    adaptor.AddChild(root_0, Newline51_tree);


                    }
                    break;

            }
            // LT(-1) is the last consumed token; in the Newline branch that is the Newline itself,
            // so the span is one token long.
            retval.Stop = input.LT(-1);


            // With a nil root holding one child, post-processing returns that child, so no empty
            // wrapper node reaches the caller.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The start and stop tokens are stored on the tree so later consumers can map the node
            // back to its token range.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e)
	    {
	        // The error is reported first; Recover then skips tokens until one that fits the
	        // follow sets pushed by the callers.
	        ReportError(e);
	        Recover(input,e);
	    // The error node stands in for the failed statement and spans from the start token to the
	    // last token consumed, including any skipped during recovery.
	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	    }
        finally 
    	{
        }
        // A tree is returned on both the success and the recognition-error path, so the caller can
        // always attach it.
        return retval;
    }
    // $ANTLR end "splineCommandStmt"

    // $ANTLR start "splinePtpCommandStmt"
    [GrammarRule("splinePtpCommandStmt")]
    private AstParserRuleReturnScope<object, IToken> splinePtpCommandStmt()
    {
        // Same structure as splineCommandStmt, but with a different set of motion alternatives:
        // only token 240 leads to a motion sub-rule, sptpStmt, in place of the three single-motion
        // alternatives there.
        var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Newline58 = null;
        AstParserRuleReturnScope<object, IToken> constVelStmt52 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> stopWhenStmt53 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> triggerStmt54 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> sptpStmt55 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> splineRelStmt56 = default(AstParserRuleReturnScope<object, IToken>);

        object Newline58_tree = default(object);


        try 
    	{
            // KrlParser.g:236:5: ( constVelStmt | stopWhenStmt | triggerStmt | sptpStmt | splineRelStmt | Newline )
            int alt9 = 6;
            try
            {
                // Decision by one token: for example, Const_Vel gives alt9 = 1, Stop gives 2,
                // Newline gives 6, and any token not listed falls into the default case.
                switch (input.LA(1)) 
                {
                case Const_Vel:

                    {
                    alt9 = 1;
                    }
                    break;
                case Stop:

                    {
                    alt9 = 2;
                    }
                    break;
                case 262:

                    {
                    alt9 = 3;
                    }
                    break;
                // This is the only motion alternative here, so an SPl token in this context is not
                // accepted and ends in NoViableAltException.
                case 240:

                    {
                    alt9 = 4;
                    }
                    break;
                // The same four token types as in splineCommandStmt lead to splineRelStmt, so
                // relative spline statements are accepted in both contexts.
                case 235:
                case 237:
                case 239:
                case 241:

                    {
                    alt9 = 5;
                    }
                    break;
                case Newline:

                    {
                    alt9 = 6;
                    }
                    break;
                	// An unlisted token throws before anything is consumed; the catch below turns
                	// it into an error node.
                	default:
                	    NoViableAltException nvae_d9s0 =
                	        new NoViableAltException("", Function, 0, input);

                	    throw nvae_d9s0;
                }

            }
            finally 
            {
            }
            switch (alt9) 
            {
                case 1 :
                    // KrlParser.g:236:7: constVelStmt
                    {
                    // As in splineCommandStmt, a nil root holds the single sub-rule tree until
                    // post-processing collapses it.
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._constVelStmt_in_splinePtpCommandStmt8017);
                    constVelStmt52 = constVelStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, constVelStmt52.Tree);

                    }
                    break;
                case 2 :
                    // KrlParser.g:237:7: stopWhenStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._stopWhenStmt_in_splinePtpCommandStmt8021);
                    stopWhenStmt53 = stopWhenStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, stopWhenStmt53.Tree);

                    }
                    break;
                case 3 :
                    // KrlParser.g:238:7: triggerStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._triggerStmt_in_splinePtpCommandStmt8025);
                    triggerStmt54 = triggerStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, triggerStmt54.Tree);

                    }
                    break;
                case 4 :
                    // KrlParser.g:239:7: sptpStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    // The follow set pushed here lets sptpStmt recover to tokens that may follow
                    // it in this rule.
                    PushFollow(Follow._sptpStmt_in_splinePtpCommandStmt8029);
                    sptpStmt55 = sptpStmt();
                    PopFollow();

                    adaptor.AddChild(root_0, sptpStmt55.Tree);

                    }
                    break;
                case 5 :
                    // KrlParser.g:240:7: splineRelStmt
                    {
                    root_0 = (object)adaptor.Nil();

                    PushFollow(Follow._splineRelStmt_in_splinePtpCommandStmt8033);
                    splineRelStmt56 = splineRelStmt();
                    PopFollow();

                    // A failed sub-rule still returns an error-node tree, which is attached like a
                    // normal child.
                    adaptor.AddChild(root_0, splineRelStmt56.Tree);

                    }
                    break;
                case 6 :
                    // KrlParser.g:242:7: Newline
                    {
                    root_0 = (object)adaptor.Nil();

                    // A bare Newline becomes its own node, matching the Newline alternative of
                    // splineCommandStmt.
                    Newline58=(IToken)Match(input,Newline,Follow._Newline_in_splinePtpCommandStmt8037); 
                    Newline58_tree = (object)adaptor.Create(Newline58);
                    adaptor.AddChild(root_0, Newline58_tree);


                    }
                    break;

            }
            // The stop token is the last one consumed by whichever alternative ran.
            retval.Stop = input.LT(-1);


            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e)
	    {
	        ReportError(e);
	        Recover(input,e);
	    // On a recognition error the returned tree is an error node spanning the tokens consumed
	    // so far.
	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	    }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "splinePtpCommandStmt"

    // $ANTLR start "constVelStmt"
    [GrammarRule("constVelStmt")]
    private AstParserRuleReturnScope<object, IToken> constVelStmt()
    {
        // Both alternatives start with Const_Vel, so this rule needs two tokens of lookahead to
        // choose between the Start and End forms.
        var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Const_Vel59 = null;
        IToken Start60 = null;
        IToken Equal61 = null;
        IToken OnStart63 = null;
        IToken Newline64 = null;
        IToken Const_Vel65 = null;
        IToken End66 = null;
        IToken Equal67 = null;
        IToken OnStart69 = null;
        IToken Newline70 = null;
        AstParserRuleReturnScope<object, IToken> expressionArithmetic62 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> expressionArithmetic68 = default(AstParserRuleReturnScope<object, IToken>);

        // These streams collect the matched tokens and subtrees for the rewrite. The rewrite only
        // takes expressionArithmetic, OnStart and Newline, so Const_Vel, Start, End and Equal do
        // not appear in the resulting tree.
        RewriteRuleTokenStream stream_Const_Vel = new RewriteRuleTokenStream(adaptor, "token Const_Vel");
        RewriteRuleTokenStream stream_Start = new RewriteRuleTokenStream(adaptor, "token Start");
        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
        RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor, "token OnStart");
        RewriteRuleTokenStream stream_End = new RewriteRuleTokenStream(adaptor, "token End");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor, "rule expressionArithmetic");
        try 
    	{
            // KrlParser.g:246:5: ( Const_Vel Start Equal expressionArithmetic ( OnStart )? Newline -> ^( ConstVelStart expressionArithmetic ( OnStart )? Newline ) | Const_Vel End Equal expressionArithmetic ( OnStart )? Newline -> ^( ConstVelEnd expressionArithmetic ( OnStart )? Newline ) )
            int alt12 = 2;
            try
            {
                // LA(1) must be Const_Vel, and LA(2) decides the form. For example, "Const_Vel End
                // Equal ..." gives LA(2) = End and alt12 = 2.
                int LA12_0 = input.LA(1);

                if ( (LA12_0 == Const_Vel) )
                {
                    int LA12_1 = input.LA(2);

                    if ( (LA12_1 == Start) )
                    {
                        alt12 = 1;
                    }
                    else if ( (LA12_1 == End) )
                    {
                        alt12 = 2;
                    }
                    else 
                    {
                        // Const_Vel followed by anything other than Start or End fails here,
                        // before any token is consumed.
                        NoViableAltException nvae_d12s1 =
                            new NoViableAltException("", Goto, 1, input);

                        throw nvae_d12s1;
                    }
                }
                else 
                {
                    // This branch is hit only if the rule is entered without Const_Vel first; both
                    // dispatch rules call it only for that token.
                    NoViableAltException nvae_d12s0 =
                        new NoViableAltException("", Goto, 0, input);

                    throw nvae_d12s0;
                }
            }
            finally 
            {
            }
            switch (alt12) 
            {
                case 1 :
                    // KrlParser.g:246:7: Const_Vel Start Equal expressionArithmetic ( OnStart )? Newline
                    {
                    // Match consumes the token if it has the expected type; otherwise mismatch
                    // recovery runs and may raise a RecognitionException, which the catch at the
                    // end handles.
                    Const_Vel59=(IToken)Match(input,Const_Vel,Follow._Const_Vel_in_constVelStmt8048); 
                    stream_Const_Vel.Add(Const_Vel59);

                    Start60=(IToken)Match(input,Start,Follow._Start_in_constVelStmt8050); 
                    stream_Start.Add(Start60);

                    Equal61=(IToken)Match(input,Equal,Follow._Equal_in_constVelStmt8052); 
                    stream_Equal.Add(Equal61);

                    PushFollow(Follow._expressionArithmetic_in_constVelStmt8054);
                    expressionArithmetic62 = expressionArithmetic();
                    PopFollow();

                    // The expression's subtree is queued so the rewrite can place it as the first
                    // child.
                    stream_expressionArithmetic.Add(expressionArithmetic62.Tree);
                    // KrlParser.g:246:50: ( OnStart )?
                    int alt10 = 2;
                    try
                    {
                        // OnStart is optional: alt10 becomes 1 only when the very next token is
                        // OnStart; otherwise it stays 2 and nothing is consumed.
                        int LA10_0 = input.LA(1);

                        if ( (LA10_0 == OnStart) )
                        {
                            alt10 = 1;
                        }
                    }
                    finally 
                    {
                    }
                    switch (alt10) 
                    {
                        case 1 :
                            // KrlParser.g:0:0: OnStart
                            {
                            OnStart63=(IToken)Match(input,OnStart,Follow._OnStart_in_constVelStmt8056); 
                            stream_OnStart.Add(OnStart63);


                            }
                            break;

                    }

                    // Newline is required, with or without OnStart.
                    Newline64=(IToken)Match(input,Newline,Follow._Newline_in_constVelStmt8059); 
                    stream_Newline.Add(Newline64);



                    // AST REWRITE
                    // elements:          expressionArithmetic, OnStart, Newline
                    // rule labels:       retval
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    // root_0 is replaced with a fresh nil root; the output tree is built only from
                    // the streams, not from the matched sequence.
                    root_0 = (object)adaptor.Nil();
                    // 247:5: -> ^( ConstVelStart expressionArithmetic ( OnStart )? Newline )
                    {
                        // KrlParser.g:248:7: ^( ConstVelStart expressionArithmetic ( OnStart )? Newline )
                        {
                        object root_1 = (object)adaptor.Nil();
                        // An imaginary ConstVelStart node becomes the parent. For an input
                        // "Const_Vel Start Equal e OnStart Newline" the result is ConstVelStart
                        // with children e, OnStart, Newline; without OnStart there are two
                        // children, e and Newline.
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ConstVelStart, "ConstVelStart"), root_1);

                        adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());
                        // KrlParser.g:249:9: ( OnStart )?
                        if ( stream_OnStart.HasNext )
                        {
                            adaptor.AddChild(root_1, stream_OnStart.NextNode());

                        }
                        stream_OnStart.Reset();
                        // Exactly one Newline was added, so NextNode succeeds; an empty stream
                        // would make the rewrite throw.
                        adaptor.AddChild(root_1, stream_Newline.NextNode());

                        // The ConstVelStart subtree is the only child of the nil root, so
                        // post-processing returns it directly.
                        adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;}
                    break;
                case 2 :
                    // KrlParser.g:252:7: Const_Vel End Equal expressionArithmetic ( OnStart )? Newline
                    {
                    // The End form mirrors the Start form token for token; only the second keyword
                    // and the imaginary root differ.
                    Const_Vel65=(IToken)Match(input,Const_Vel,Follow._Const_Vel_in_constVelStmt8082); 
                    stream_Const_Vel.Add(Const_Vel65);

                    End66=(IToken)Match(input,End,Follow._End_in_constVelStmt8084); 
                    stream_End.Add(End66);

                    Equal67=(IToken)Match(input,Equal,Follow._Equal_in_constVelStmt8086); 
                    stream_Equal.Add(Equal67);

                    PushFollow(Follow._expressionArithmetic_in_constVelStmt8088);
                    expressionArithmetic68 = expressionArithmetic();
                    PopFollow();

                    // Queued for the rewrite as the first child of ConstVelEnd.
                    stream_expressionArithmetic.Add(expressionArithmetic68.Tree);
                    // KrlParser.g:252:48: ( OnStart )?
                    int alt11 = 2;
                    try
                    {
                        // The same optional-OnStart check as in the Start form.
                        int LA11_0 = input.LA(1);

                        if ( (LA11_0 == OnStart) )
                        {
                            alt11 = 1;
                        }
                    }
                    finally 
                    {
                    }
                    switch (alt11) 
                    {
                        case 1 :
                            // KrlParser.g:0:0: OnStart
                            {
                            OnStart69=(IToken)Match(input,OnStart,Follow._OnStart_in_constVelStmt8090); 
                            stream_OnStart.Add(OnStart69);


                            }
                            break;

                    }

                    // Newline is still required here.
                    Newline70=(IToken)Match(input,Newline,Follow._Newline_in_constVelStmt8093); 
                    stream_Newline.Add(Newline70);



                    // AST REWRITE
                    // elements:          expressionArithmetic, OnStart, Newline
                    // rule labels:       retval
                    retval.Tree = root_0;
                    RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

                    root_0 = (object)adaptor.Nil();
                    // 253:5: -> ^( ConstVelEnd expressionArithmetic ( OnStart )? Newline )
                    {
                        // KrlParser.g:254:7: ^( ConstVelEnd expressionArithmetic ( OnStart )? Newline )
                        {
                        object root_1 = (object)adaptor.Nil();
                        // An imaginary ConstVelEnd node becomes the root, so consumers tell the
                        // two forms apart by the node type, not by a Start or End token.
                        root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(ConstVelEnd, "ConstVelEnd"), root_1);

                        adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());
                        // KrlParser.g:255:9: ( OnStart )?
                        if ( stream_OnStart.HasNext )
                        {
                            // Present only when OnStart was matched; the stream is rewound right
                            // after.
                            adaptor.AddChild(root_1, stream_OnStart.NextNode());

                        }
                        stream_OnStart.Reset();
                        // Newline is always the last child, so its index is 1 without OnStart and
                        // 2 with it.
                        adaptor.AddChild(root_1, stream_Newline.NextNode());

                        adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;}
                    break;

            }
            // The stop token is the Newline consumed by whichever form matched.
            retval.Stop = input.LT(-1);


            // The single rewritten subtree is returned in place of the nil root.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e)
	    {
	        ReportError(e);
	        Recover(input,e);
	    // On error the ConstVel statement is replaced by an error node spanning the tokens
	    // consumed so far.
	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	    }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "constVelStmt"

    // $ANTLR start "stopWhenStmt"
    [GrammarRule("stopWhenStmt")]
    private AstParserRuleReturnScope<object, IToken> stopWhenStmt()
    {
        // A single alternative, so no lookahead decision is needed before matching begins.
        var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken Stop71 = null;
        IToken When72 = null;
        IToken Id73 = null;
        IToken Equal74 = null;
        IToken OnStart76 = null;
        IToken If77 = null;
        IToken Newline79 = null;
        AstParserRuleReturnScope<object, IToken> expressionArithmetic75 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> expression78 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_When = new RewriteRuleTokenStream(adaptor, "token When");
        RewriteRuleTokenStream stream_Stop = new RewriteRuleTokenStream(adaptor, "token Stop");
        RewriteRuleTokenStream stream_Equal = new RewriteRuleTokenStream(adaptor, "token Equal");
        RewriteRuleTokenStream stream_OnStart = new RewriteRuleTokenStream(adaptor, "token OnStart");
        RewriteRuleTokenStream stream_Id = new RewriteRuleTokenStream(adaptor, "token Id");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_If = new RewriteRuleTokenStream(adaptor, "token If");
        RewriteRuleSubtreeStream stream_expression = new RewriteRuleSubtreeStream(adaptor, "rule expression");
        RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor, "rule expressionArithmetic");
        try 
    	{
            // KrlParser.g:261:5: ( Stop When Id Equal expressionArithmetic ( OnStart )? If expression Newline -> ^( StopWhenPath expressionArithmetic ( OnStart )? expression Newline ) )
            // KrlParser.g:261:7: Stop When Id Equal expressionArithmetic ( OnStart )? If expression Newline
            {
            // Stop, When, Id and Equal must appear in this order. The rewrite keeps none of them,
            // so the identifier's token does not appear in the StopWhenPath tree.
            Stop71=(IToken)Match(input,Stop,Follow._Stop_in_stopWhenStmt8121); 
            stream_Stop.Add(Stop71);

            When72=(IToken)Match(input,When,Follow._When_in_stopWhenStmt8123); 
            stream_When.Add(When72);

            Id73=(IToken)Match(input,Id,Follow._Id_in_stopWhenStmt8125); 
            stream_Id.Add(Id73);

            Equal74=(IToken)Match(input,Equal,Follow._Equal_in_stopWhenStmt8127); 
            stream_Equal.Add(Equal74);

            // The arithmetic value after Equal becomes the first child of the rewritten node.
            PushFollow(Follow._expressionArithmetic_in_stopWhenStmt8129);
            expressionArithmetic75 = expressionArithmetic();
            PopFollow();

            stream_expressionArithmetic.Add(expressionArithmetic75.Tree);
            // KrlParser.g:261:47: ( OnStart )?
            int alt13 = 2;
            try
            {
                // OnStart is optional and taken only when it is the very next token after the
                // arithmetic expression.
                int LA13_0 = input.LA(1);

                if ( (LA13_0 == OnStart) )
                {
                    alt13 = 1;
                }
            }
            finally 
            {
            }
            switch (alt13) 
            {
                case 1 :
                    // KrlParser.g:0:0: OnStart
                    {
                    OnStart76=(IToken)Match(input,OnStart,Follow._OnStart_in_stopWhenStmt8131); 
                    stream_OnStart.Add(OnStart76);


                    }
                    break;

            }

            // If is required after the value and the optional OnStart; it is matched but left out
            // of the rewritten tree.
            If77=(IToken)Match(input,If,Follow._If_in_stopWhenStmt8134); 
            stream_If.Add(If77);

            // The condition uses the general expression rule, not expressionArithmetic like the
            // value before it.
            PushFollow(Follow._expression_in_stopWhenStmt8136);
            expression78 = expression();
            PopFollow();

            stream_expression.Add(expression78.Tree);
            // Newline ends the statement and becomes the last child.
            Newline79=(IToken)Match(input,Newline,Follow._Newline_in_stopWhenStmt8138); 
            stream_Newline.Add(Newline79);



            // AST REWRITE
            // elements:          expression, expressionArithmetic, OnStart, Newline
            // rule labels:       retval
            retval.Tree = root_0;
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            root_0 = (object)adaptor.Nil();
            // 262:5: -> ^( StopWhenPath expressionArithmetic ( OnStart )? expression Newline )
            {
                // KrlParser.g:263:7: ^( StopWhenPath expressionArithmetic ( OnStart )? expression Newline )
                {
                object root_1 = (object)adaptor.Nil();
                // Child order is value, optional OnStart, condition, Newline. The condition's
                // index shifts: it is child 1 without OnStart and child 2 with it, so consumers
                // cannot use a fixed index.
                root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(StopWhenPath, "StopWhenPath"), root_1);

                adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());
                // KrlParser.g:265:15: ( OnStart )?
                if ( stream_OnStart.HasNext )
                {
                    adaptor.AddChild(root_1, stream_OnStart.NextNode());

                }
                // The rewind happens whether or not OnStart was taken.
                stream_OnStart.Reset();
                adaptor.AddChild(root_1, stream_expression.NextTree());
                adaptor.AddChild(root_1, stream_Newline.NextNode());

                // The StopWhenPath subtree is the nil root's only child and replaces it in
                // post-processing.
                adaptor.AddChild(root_0, root_1);
                }

            }

            retval.Tree = root_0;}

            // The stop token is the terminating Newline when matching succeeds.
            retval.Stop = input.LT(-1);


            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e)
	    {
	        ReportError(e);
	        Recover(input,e);
	    // A failed StopWhen statement becomes an error node instead of a StopWhenPath tree.
	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	    }
        finally 
    	{
        }
        return retval;
    }
    // $ANTLR end "stopWhenStmt"

    // $ANTLR start "splStmt"
    [GrammarRule("splStmt")]
    private AstParserRuleReturnScope<object, IToken> splStmt()
    {
        // Unlike the other rules here, the leading keyword token itself, not an imaginary token,
        // becomes the root of the rewritten tree.
        var retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken SPl80 = null;
        IToken Newline82 = null;
        AstParserRuleReturnScope<object, IToken> expressionGeometric81 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> withStmt83 = default(AstParserRuleReturnScope<object, IToken>);

        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_SPl = new RewriteRuleTokenStream(adaptor, "token SPl");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
        RewriteRuleSubtreeStream stream_expressionGeometric = new RewriteRuleSubtreeStream(adaptor, "rule expressionGeometric");
        try 
    	{
            // KrlParser.g:277:5: ( SPl expressionGeometric ( withStmt )? Newline -> ^( SPl expressionGeometric ( withStmt )? Newline ) )
            // KrlParser.g:277:7: SPl expressionGeometric ( withStmt )? Newline
            {
            // SPl is consumed and queued so the rewrite can reuse this same token as the root.
            SPl80=(IToken)Match(input,SPl,Follow._SPl_in_splStmt8167); 
            stream_SPl.Add(SPl80);

            PushFollow(Follow._expressionGeometric_in_splStmt8169);
            expressionGeometric81 = expressionGeometric();
            PopFollow();

            // The geometric expression subtree is queued as the first child.
            stream_expressionGeometric.Add(expressionGeometric81.Tree);
            // KrlParser.g:277:31: ( withStmt )?
            int alt14 = 2;
            try
            {
                int LA14_0 = input.LA(1);

                // withStmt is entered only when the next token is Id; any other token skips it, so
                // Newline must follow directly.
                if ( (LA14_0 == Id) )
                {
                    alt14 = 1;
                }
            }
            finally 
            {
            }
            switch (alt14) 
            {
                case 1 :
                    // KrlParser.g:0:0: withStmt
                    {
                    // The follow set lets withStmt resynchronise on the Newline that comes after
                    // it.
                    PushFollow(Follow._withStmt_in_splStmt8171);
                    withStmt83 = withStmt();
                    PopFollow();

                    stream_withStmt.Add(withStmt83.Tree);

                    }
                    break;

            }

            // Newline is required whether or not a with-clause was present.
            Newline82=(IToken)Match(input,Newline,Follow._Newline_in_splStmt8174); 
            stream_Newline.Add(Newline82);



            // AST REWRITE
            // elements:          expressionGeometric, withStmt, Newline, SPl
            // rule labels:       retval
            retval.Tree = root_0;
            RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            root_0 = (object)adaptor.Nil();
            // 278:5: -> ^( SPl expressionGeometric ( withStmt )? Newline )
            {
                // KrlParser.g:279:7: ^( SPl expressionGeometric ( withStmt )? Newline )
                {
                object root_1 = (object)adaptor.Nil();
                // The SPl node taken from the stream becomes the parent, so the tree keeps the
                // original token's text and position.
                root_1 = (object)adaptor.BecomeRoot(stream_SPl.NextNode(), root_1);

                adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
                // KrlParser.g:279:33: ( withStmt )?
                if ( stream_withStmt.HasNext )
                {
                    // When present, the with-clause sits between the geometry and Newline, giving
                    // three children; without it there are two.
                    adaptor.AddChild(root_1, stream_withStmt.NextTree());

                }
                stream_withStmt.Reset();
                // Newline is always the last child, index 1 or 2 depending on the with-clause.
                adaptor.AddChild(root_1, stream_Newline.NextNode());

                adaptor.AddChild(root_0, root_1);
                }

            }

            retval.Tree = root_0;}

            // LT(-1) is the Newline just matched when the rule succeeds.
            retval.Stop = input.LT(-1);


            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // The recorded span runs from the SPl token to the Newline.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException e)
	    {
	        ReportError(e);
	        Recover(input,e);
	    // On error the SPl statement is replaced by an error node covering the tokens consumed up
	    // to that point.
	    retval.Tree = (object)adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), e);

	    }
        finally 
    	{
        }
        // The caller gets either the SPl-rooted tree or the error node.
        return retval;
    }
    // $ANTLR end "splStmt"
    #endregion Rules

}
}
