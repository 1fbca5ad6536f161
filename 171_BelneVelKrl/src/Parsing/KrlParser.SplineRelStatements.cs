/*
 * Parses one splineRelStmt statement and rebuilds it as an AST subtree through the Antlr.Runtime
 * tree adaptor. A single lookahead token chooses one of four forms, keyed by SPlRel, SPtpRel,
 * SLinRel or SCircRel. Each form matches its tokens and calls sibling rule methods such as
 * expressionGeometric, withStmt, splBlendingFlag and litEnum, collecting their results in rewrite
 * streams. After the closing Newline, those parts are reassembled into a tree rooted at the
 * leading keyword token, and optional parts are added only when they were parsed. Recognition
 * errors are reported and recovered inside the method, so such an error yields a return scope
 * whose tree is an error node rather than an exception.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using ParserRuleReturnScope = Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>;

namespace BelneVel.Krl.Parsing
{
    using System.CodeDom.Compiler;

public partial class KrlParser : Parser
{
    /// <summary>
    /// Returns the tree for one statement. retval.Start is the statement's first token and
    /// retval.Stop is the last token consumed, normally the closing Newline, so the recorded token
    /// range covers the whole line including its terminator.
    /// </summary>
    [GrammarRule("splineRelStmt")]
    private AstParserRuleReturnScope<object, IToken> splineRelStmt()
    {
        // The return scope carries Start, Stop and Tree back to the calling rule, which adds Tree
        // to its own result.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Start is read before anything is consumed, so both the error node and the token
        // boundaries begin at the statement's first token, the keyword that selects the form.
        retval.Start = input.LT(1);
        // root_0 stays null until the chosen form's rewrite replaces it with a nil list node
        // holding the finished subtree.
        object root_0 = null;
        // Token and subrule locals come in one set per form. Only the set for the form chosen
        // below is filled; the others stay null for the whole call.
        IToken SPlRel88 = null;
        IToken SPtpRel89 = null;
        IToken SLinRel90 = null;
        IToken SCircRel91 = null;
        // Comma token of the SCircRel form that separates the help point from the point.
        IToken char_literal94 = null;
        IToken char_literal98 = null;
        // Ca and the second comma are set only when the SCircRel form has its optional CA clause.
        IToken Ca100 = null;
        // Each form has its own Newline local, and exactly one of them is matched per successful
        // call.
        IToken Newline96 = null;
        IToken Newline101 = null;
        IToken Newline106 = null;
        IToken Newline116 = null;
        // Subrule results are kept as return scopes; only their Tree property is passed to the
        // rewrite streams.
        AstParserRuleReturnScope<object, IToken> expressionGeometric92 = null;
        AstParserRuleReturnScope<object, IToken> withStmt93 = null;
        // Optional parts stay null when their lookahead check below does not select them.
        AstParserRuleReturnScope<object, IToken> splBlendingFlag94 = null;
        AstParserRuleReturnScope<object, IToken> litEnum95 = null;
        AstParserRuleReturnScope<object, IToken> expressionGeometric97 = null;
        AstParserRuleReturnScope<object, IToken> withStmt98 = null;
        AstParserRuleReturnScope<object, IToken> splBlendingFlag99 = null;
        AstParserRuleReturnScope<object, IToken> litEnum100 = null;
        AstParserRuleReturnScope<object, IToken> expressionGeometric102 = null;
        AstParserRuleReturnScope<object, IToken> withStmt103 = null;
        AstParserRuleReturnScope<object, IToken> splBlendingFlag104 = null;
        AstParserRuleReturnScope<object, IToken> litEnum105 = null;
        AstParserRuleReturnScope<object, IToken> expressionGeometric107 = null;
        AstParserRuleReturnScope<object, IToken> expressionGeometric108 = null;
        AstParserRuleReturnScope<object, IToken> expressionArithmetic112 = null;
        AstParserRuleReturnScope<object, IToken> withStmt113 = null;
        AstParserRuleReturnScope<object, IToken> splBlendingFlag114 = null;
        AstParserRuleReturnScope<object, IToken> litEnum115 = null;

        // Rewrite streams collect matched tokens and subtrees in match order, so the rewrite step
        // can take them back out by kind. The description string names the stream in the runtime's
        // rewrite error messages.
        RewriteRuleTokenStream stream_SPlRel = new RewriteRuleTokenStream(adaptor, "token SPlRel");
        // Commas are collected, but the rewrite for the SCircRel form does not place them in the
        // tree.
        RewriteRuleTokenStream stream_Comma = new RewriteRuleTokenStream(adaptor, "token Comma");
        RewriteRuleTokenStream stream_Newline = new RewriteRuleTokenStream(adaptor, "token Newline");
        RewriteRuleTokenStream stream_SLinRel = new RewriteRuleTokenStream(adaptor, "token SLinRel");
        RewriteRuleTokenStream stream_SCircRel = new RewriteRuleTokenStream(adaptor, "token SCircRel");
        RewriteRuleTokenStream stream_Ca = new RewriteRuleTokenStream(adaptor, "token Ca");
        RewriteRuleTokenStream stream_SPtpRel = new RewriteRuleTokenStream(adaptor, "token SPtpRel");
        // Subtree streams are shared by all four forms. A call runs exactly one form, so each
        // stream holds only that form's results, and expressionGeometric receives two entries in
        // the SCircRel case.
        RewriteRuleSubtreeStream stream_splBlendingFlag = new RewriteRuleSubtreeStream(adaptor, "rule splBlendingFlag");
        RewriteRuleSubtreeStream stream_withStmt = new RewriteRuleSubtreeStream(adaptor, "rule withStmt");
        // Filled once in the first three forms and twice in the SCircRel form.
        RewriteRuleSubtreeStream stream_expressionGeometric = new RewriteRuleSubtreeStream(adaptor, "rule expressionGeometric");
        RewriteRuleSubtreeStream stream_litEnum = new RewriteRuleSubtreeStream(adaptor, "rule litEnum");
        // Receives an entry only from the optional CA clause of the SCircRel form.
        RewriteRuleSubtreeStream stream_expressionArithmetic = new RewriteRuleSubtreeStream(adaptor, "rule expressionArithmetic");
        // Any RecognitionException raised by Match, by the called rule methods, or by the
        // NoViableAltException below ends up in the catch at the end of this try.
        try
        {
            // Krl.g:661:3: ( SPlRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline -> ^( SPlRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline ) | SPtpRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline -> ^( SPtpRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline ) | SLinRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline -> ^( SLinRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline ) | SCircRel helpPoint= expressionGeometric ',' point= expressionGeometric ( ',' 'CA' expressionArithmetic )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline -> ^( SCircRel ^( CircHelpPoint $helpPoint) $point ( expressionArithmetic )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline ) )
            int alt84 = 4;
            // One token of lookahead is enough. Each form starts with a distinct keyword token, so
            // LA(1) selects the form without consuming anything.
            switch (input.LA(1))
            {
                // Each case only records the chosen form; the tokens are matched in the second
                // switch.
                case SPlRel:
                    {
                        alt84 = 1;
                    }
                    break;
                case SPtpRel:
                    {
                        alt84 = 2;
                    }
                    break;
                case SLinRel:
                    {
                        alt84 = 3;
                    }
                    break;
                case SCircRel:
                    {
                        alt84 = 4;
                    }
                    break;
                // Any other first token means no form applies.
                default:
                    // The exception carries the input stream so the error report can point at the
                    // offending token.
                    NoViableAltException nvae_d84s0 =
                        new NoViableAltException("", 141, 0, input);

                    // The throw is caught by the catch below, which reports it and returns an
                    // error node, so callers do not see the exception.
                    throw nvae_d84s0;
            }

            // Runs the single form chosen by the prediction above.
            switch (alt84)
            {
                case 1:
                    // Krl.g:662:4: SPlRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline
                    {
                        // Match consumes the keyword when its type agrees with LA(1), which the
                        // prediction has already ensured. It returns the token so that it can
                        // become the subtree root.
                        SPlRel88 = (IToken)Match(input, SPlRel, Follow._SPlRel_in_splineRelStmt7543);
                        stream_SPlRel.Add(SPlRel88);

                        // PushFollow records which tokens may follow this subrule, so error
                        // recovery inside expressionGeometric knows where to resynchronise.
                        // PopFollow must run after the call returns to keep the follow stack
                        // balanced for the enclosing rules.
                        PushFollow(Follow._expressionGeometric_in_splineRelStmt7545);
                        // The geometric expression is required in every form; a failure inside it
                        // propagates as a RecognitionException to the catch below.
                        expressionGeometric92 = expressionGeometric();
                        PopFollow();

                        // Only the subtree is kept. The rewrite places it as the first child after
                        // the keyword.
                        stream_expressionGeometric.Add(expressionGeometric92.Tree);
                        // Krl.g:663:4: ( withStmt )?
                        int alt73 = 2;
                        try
                        {
                            // withStmt is optional and is entered only when the next token is Id.
                            // Any other token skips it without an error and moves on to the next
                            // optional check.
                            int LA73_0 = input.LA(1);

                            // Id is the only token that selects withStmt here.
                            if ((LA73_0 == Id))
                            {
                                alt73 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt73)
                        {
                            case 1:
                                // Krl.g:663:4: withStmt
                                {
                                    PushFollow(Follow._withStmt_in_splineRelStmt7547);
                                    withStmt93 = withStmt();
                                    PopFollow();

                                    stream_withStmt.Add(withStmt93.Tree);

                                }
                                break;

                        }

                        // Krl.g:664:4: ( splBlendingFlag )?
                        int alt74 = 2;
                        try
                        {
                            // splBlendingFlag is entered only when the next token is CDis or CSpl.
                            int LA74_0 = input.LA(1);

                            // Either token type selects the same subrule, and splBlendingFlag
                            // itself decides between them.
                            if ((LA74_0 == CDis || LA74_0 == CSpl))
                            {
                                alt74 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt74)
                        {
                            case 1:
                                // Krl.g:664:4: splBlendingFlag
                                {
                                    PushFollow(Follow._splBlendingFlag_in_splineRelStmt7550);
                                    splBlendingFlag94 = splBlendingFlag();
                                    PopFollow();

                                    stream_splBlendingFlag.Add(splBlendingFlag94.Tree);

                                }
                                break;

                        }

                        // Krl.g:665:4: ( litEnum )?
                        int alt75 = 2;
                        try
                        {
                            // litEnum is entered only on NrSign. The checks run in a fixed order:
                            // withStmt, then splBlendingFlag, then litEnum. A CDis or CSpl token
                            // that is still pending after litEnum returns is no longer tested for
                            // and reaches the Newline Match instead.
                            int LA75_0 = input.LA(1);

                            // NrSign is the only token that selects litEnum.
                            if ((LA75_0 == NrSign))
                            {
                                alt75 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt75)
                        {
                            case 1:
                                // Krl.g:665:4: litEnum
                                {
                                    PushFollow(Follow._litEnum_in_splineRelStmt7553);
                                    litEnum95 = litEnum();
                                    PopFollow();

                                    stream_litEnum.Add(litEnum95.Tree);

                                }
                                break;

                        }

                        // The statement must end in Newline. The Newline token is kept and becomes
                        // the last child of the subtree, so the line terminator is part of the
                        // tree.
                        Newline96 = (IToken)Match(input, Newline, Follow._Newline_in_splineRelStmt7556);
                        stream_Newline.Add(Newline96);



                        // AST REWRITE
                        // elements:          expressionGeometric, Newline, litEnum, splBlendingFlag, withStmt, SPlRel
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        // wildcard labels: 
                        retval.Tree = root_0;
                        // Built from retval.Tree, which was just set to root_0 and is still null
                        // at this point.
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                        // Nil creates an empty list node that holds the rewritten subtree.
                        // RulePostProcessing at the end collapses that list to its single child.
                        root_0 = (object)adaptor.Nil();
                        // 666:8: -> ^( SPlRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                        {
                            // Krl.g:666:11: ^( SPlRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                            {
                                // root_1 starts as a nil node so that BecomeRoot can turn the
                                // keyword node into the parent of the children added next.
                                object root_1 = (object)adaptor.Nil();
                                // For input SPlRel P Newline the result is SPlRel with children P
                                // and Newline. With all optional parts present, the children are
                                // P, the with part, the flag, the enum and then Newline.
                                root_1 = (object)adaptor.BecomeRoot(stream_SPlRel.NextNode(), root_1);

                                // The expression was always added above, so NextTree has an
                                // element to return.
                                adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
                                // Krl.g:666:41: ( withStmt )?
                                if (stream_withStmt.HasNext)
                                {
                                    // Added only when withStmt was parsed, so a missing optional
                                    // part leaves no placeholder child.
                                    adaptor.AddChild(root_1, stream_withStmt.NextTree());

                                }
                                // Reset rewinds the stream's cursor after the optional read. Each
                                // stream is read at most once in this rewrite.
                                stream_withStmt.Reset();
                                // Krl.g:666:51: ( splBlendingFlag )?
                                if (stream_splBlendingFlag.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                                }
                                stream_splBlendingFlag.Reset();
                                // Krl.g:666:69: ( litEnum )?
                                if (stream_litEnum.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_litEnum.NextTree());

                                }
                                stream_litEnum.Reset();
                                // Newline is added after all optional parts, so it is always the
                                // final child however many optional parts were present.
                                adaptor.AddChild(root_1, stream_Newline.NextNode());

                                // The finished subtree is attached to the nil list.
                                adaptor.AddChild(root_0, root_1);
                            }

                        }


                        // retval.Tree now holds the nil list with the SPlRel subtree as its one
                        // child.
                        retval.Tree = root_0;

                    }
                    break;
                // Same shape as the first form, with SPtpRel as the matched keyword.
                case 2:
                    // Krl.g:668:4: SPtpRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline
                    {
                        // SPtpRel is consumed here and later becomes the subtree root.
                        SPtpRel89 = (IToken)Match(input, SPtpRel, Follow._SPtpRel_in_splineRelStmt7585);
                        stream_SPtpRel.Add(SPtpRel89);

                        PushFollow(Follow._expressionGeometric_in_splineRelStmt7587);
                        expressionGeometric97 = expressionGeometric();
                        PopFollow();

                        // The geometric expression becomes the first child after SPtpRel.
                        stream_expressionGeometric.Add(expressionGeometric97.Tree);
                        // Krl.g:669:4: ( withStmt )?
                        int alt76 = 2;
                        try
                        {
                            // The optional parts use the same lookahead tokens as in the first
                            // form: Id, then CDis or CSpl, then NrSign.
                            int LA76_0 = input.LA(1);

                            if ((LA76_0 == Id))
                            {
                                alt76 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt76)
                        {
                            case 1:
                                // Krl.g:669:4: withStmt
                                {
                                    PushFollow(Follow._withStmt_in_splineRelStmt7589);
                                    withStmt98 = withStmt();
                                    PopFollow();

                                    stream_withStmt.Add(withStmt98.Tree);

                                }
                                break;

                        }

                        // Krl.g:670:4: ( splBlendingFlag )?
                        int alt77 = 2;
                        try
                        {
                            // CDis or CSpl selects splBlendingFlag for this form too.
                            int LA77_0 = input.LA(1);

                            if ((LA77_0 == CDis || LA77_0 == CSpl))
                            {
                                alt77 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt77)
                        {
                            case 1:
                                // Krl.g:670:4: splBlendingFlag
                                {
                                    PushFollow(Follow._splBlendingFlag_in_splineRelStmt7592);
                                    splBlendingFlag99 = splBlendingFlag();
                                    PopFollow();

                                    stream_splBlendingFlag.Add(splBlendingFlag99.Tree);

                                }
                                break;

                        }

                        // Krl.g:671:4: ( litEnum )?
                        int alt78 = 2;
                        try
                        {
                            // NrSign selects litEnum; without it the parser goes straight to the
                            // Newline Match.
                            int LA78_0 = input.LA(1);

                            if ((LA78_0 == NrSign))
                            {
                                alt78 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt78)
                        {
                            case 1:
                                // Krl.g:671:4: litEnum
                                {
                                    PushFollow(Follow._litEnum_in_splineRelStmt7595);
                                    litEnum100 = litEnum();
                                    PopFollow();

                                    stream_litEnum.Add(litEnum100.Tree);

                                }
                                break;

                        }

                        // The closing Newline is required and kept as the last child.
                        Newline101 = (IToken)Match(input, Newline, Follow._Newline_in_splineRelStmt7598);
                        stream_Newline.Add(Newline101);



                        // AST REWRITE
                        // elements:          expressionGeometric, Newline, splBlendingFlag, SPtpRel, litEnum, withStmt
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        // wildcard labels: 
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                        // A fresh nil list replaces the null root for this form's rewrite.
                        root_0 = (object)adaptor.Nil();
                        // 672:8: -> ^( SPtpRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                        {
                            // Krl.g:672:11: ^( SPtpRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                            {
                                object root_1 = (object)adaptor.Nil();
                                // SPtpRel becomes the root. The children follow the same order as
                                // in the first form: expression, optional withStmt,
                                // splBlendingFlag and litEnum, then Newline.
                                root_1 = (object)adaptor.BecomeRoot(stream_SPtpRel.NextNode(), root_1);

                                // The required expression is always present in the stream at this
                                // point.
                                adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
                                // Krl.g:672:42: ( withStmt )?
                                if (stream_withStmt.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_withStmt.NextTree());

                                }
                                stream_withStmt.Reset();
                                // Krl.g:672:52: ( splBlendingFlag )?
                                if (stream_splBlendingFlag.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                                }
                                stream_splBlendingFlag.Reset();
                                // Krl.g:672:70: ( litEnum )?
                                if (stream_litEnum.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_litEnum.NextTree());

                                }
                                stream_litEnum.Reset();
                                // Newline is appended last, after any optional children.
                                adaptor.AddChild(root_1, stream_Newline.NextNode());

                                adaptor.AddChild(root_0, root_1);
                            }

                        }


                        // The nil list with the SPtpRel subtree becomes the result before
                        // post-processing.
                        retval.Tree = root_0;

                    }
                    break;
                // Third form, with the same structure and SLinRel as its keyword.
                case 3:
                    // Krl.g:674:4: SLinRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline
                    {
                        // SLinRel is consumed here and later becomes the subtree root.
                        SLinRel90 = (IToken)Match(input, SLinRel, Follow._SLinRel_in_splineRelStmt7628);
                        stream_SLinRel.Add(SLinRel90);

                        PushFollow(Follow._expressionGeometric_in_splineRelStmt7630);
                        expressionGeometric102 = expressionGeometric();
                        PopFollow();

                        // The geometric expression becomes the first child after SLinRel.
                        stream_expressionGeometric.Add(expressionGeometric102.Tree);
                        // Krl.g:675:4: ( withStmt )?
                        int alt79 = 2;
                        try
                        {
                            // withStmt is entered only on Id, exactly as in the other forms.
                            int LA79_0 = input.LA(1);

                            if ((LA79_0 == Id))
                            {
                                alt79 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt79)
                        {
                            case 1:
                                // Krl.g:675:4: withStmt
                                {
                                    PushFollow(Follow._withStmt_in_splineRelStmt7632);
                                    withStmt103 = withStmt();
                                    PopFollow();

                                    stream_withStmt.Add(withStmt103.Tree);

                                }
                                break;

                        }

                        // Krl.g:676:4: ( splBlendingFlag )?
                        int alt80 = 2;
                        try
                        {
                            // CDis or CSpl selects splBlendingFlag.
                            int LA80_0 = input.LA(1);

                            if ((LA80_0 == CDis || LA80_0 == CSpl))
                            {
                                alt80 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt80)
                        {
                            case 1:
                                // Krl.g:676:4: splBlendingFlag
                                {
                                    PushFollow(Follow._splBlendingFlag_in_splineRelStmt7635);
                                    splBlendingFlag104 = splBlendingFlag();
                                    PopFollow();

                                    stream_splBlendingFlag.Add(splBlendingFlag104.Tree);

                                }
                                break;

                        }

                        // Krl.g:677:4: ( litEnum )?
                        int alt81 = 2;
                        try
                        {
                            // NrSign selects litEnum.
                            int LA81_0 = input.LA(1);

                            if ((LA81_0 == NrSign))
                            {
                                alt81 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt81)
                        {
                            case 1:
                                // Krl.g:677:4: litEnum
                                {
                                    PushFollow(Follow._litEnum_in_splineRelStmt7638);
                                    litEnum105 = litEnum();
                                    PopFollow();

                                    stream_litEnum.Add(litEnum105.Tree);

                                }
                                break;

                        }

                        // The closing Newline is required and becomes the last child.
                        Newline106 = (IToken)Match(input, Newline, Follow._Newline_in_splineRelStmt7641);
                        stream_Newline.Add(Newline106);



                        // AST REWRITE
                        // elements:          SLinRel, splBlendingFlag, expressionGeometric, Newline, withStmt, litEnum
                        // token labels:      
                        // rule labels:       retval
                        // token list labels: 
                        // rule list labels:  
                        // wildcard labels: 
                        retval.Tree = root_0;
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                        root_0 = (object)adaptor.Nil();
                        // 678:8: -> ^( SLinRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                        {
                            // Krl.g:678:11: ^( SLinRel expressionGeometric ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                            {
                                object root_1 = (object)adaptor.Nil();
                                // SLinRel becomes the root, with the same child order as the first
                                // two forms.
                                root_1 = (object)adaptor.BecomeRoot(stream_SLinRel.NextNode(), root_1);

                                adaptor.AddChild(root_1, stream_expressionGeometric.NextTree());
                                // Krl.g:678:42: ( withStmt )?
                                if (stream_withStmt.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_withStmt.NextTree());

                                }
                                stream_withStmt.Reset();
                                // Krl.g:678:52: ( splBlendingFlag )?
                                if (stream_splBlendingFlag.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                                }
                                stream_splBlendingFlag.Reset();
                                // Krl.g:678:70: ( litEnum )?
                                if (stream_litEnum.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_litEnum.NextTree());

                                }
                                stream_litEnum.Reset();
                                // Newline is placed after all optional children.
                                adaptor.AddChild(root_1, stream_Newline.NextNode());

                                adaptor.AddChild(root_0, root_1);
                            }

                        }


                        // The nil list with the SLinRel subtree becomes the result before
                        // post-processing.
                        retval.Tree = root_0;

                    }
                    break;
                // The SCircRel form takes two geometric expressions, an optional CA clause, and
                // then the same optional tail as the other forms.
                case 4:
                    // Krl.g:680:4: SCircRel helpPoint= expressionGeometric ',' point= expressionGeometric ( ',' 'CA' expressionArithmetic )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline
                    {
                        // SCircRel is consumed here and later becomes the subtree root.
                        SCircRel91 = (IToken)Match(input, SCircRel, Follow._SCircRel_in_splineRelStmt7671);
                        stream_SCircRel.Add(SCircRel91);

                        PushFollow(Follow._expressionGeometric_in_splineRelStmt7675);
                        // The first expression is labelled helpPoint.
                        expressionGeometric107 = expressionGeometric();
                        PopFollow();

                        // The result is also added to the shared expression stream, while the
                        // rewrite reads it through the labelled stream built further down.
                        stream_expressionGeometric.Add(expressionGeometric107.Tree);
                        // The comma between the two expressions is required. Without it, Match's
                        // mismatch handling applies and can end in the catch below.
                        char_literal94 = (IToken)Match(input, Comma, Follow._Comma_in_splineRelStmt7677);
                        stream_Comma.Add(char_literal94);

                        // The second expression is labelled point.
                        PushFollow(Follow._expressionGeometric_in_splineRelStmt7681);
                        expressionGeometric108 = expressionGeometric();
                        PopFollow();

                        // Second entry in the expression stream for this form.
                        stream_expressionGeometric.Add(expressionGeometric108.Tree);
                        // Krl.g:681:3: ( ',' 'CA' expressionArithmetic )?
                        int alt82 = 2;
                        try
                        {
                            // A comma after the second point commits the parser to the CA clause.
                            // Because withStmt starts with Id and the other optional parts start
                            // with other tokens, no other part can begin with a comma.
                            int LA82_0 = input.LA(1);

                            // Once the comma is taken, a Ca token and an arithmetic expression are
                            // both required, so a comma followed by anything else is a recognition
                            // error.
                            if ((LA82_0 == Comma))
                            {
                                alt82 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt82)
                        {
                            case 1:
                                // Krl.g:682:3: ',' 'CA' expressionArithmetic
                                {
                                    // The second comma is consumed but, like the first, it does
                                    // not appear in the tree.
                                    char_literal98 = (IToken)Match(input, Comma, Follow._Comma_in_splineRelStmt7684);
                                    stream_Comma.Add(char_literal98);

                                    // Ca is matched as a keyword only; just the expression after
                                    // it enters the tree.
                                    Ca100 = (IToken)Match(input, Ca, Follow._Ca_in_splineRelStmt7686);
                                    stream_Ca.Add(Ca100);

                                    // Follow set pushed so recovery inside expressionArithmetic
                                    // can resynchronise.
                                    PushFollow(Follow._expressionArithmetic_in_splineRelStmt7688);
                                    expressionArithmetic112 = expressionArithmetic();
                                    PopFollow();

                                    // The arithmetic expression becomes the only trace of the CA
                                    // clause in the tree.
                                    stream_expressionArithmetic.Add(expressionArithmetic112.Tree);

                                }
                                break;

                        }

                        // Krl.g:684:4: ( withStmt )?
                        int alt83 = 2;
                        try
                        {
                            // After the optional CA clause, the same three optional parts follow
                            // in the same fixed order, starting with withStmt on Id.
                            int LA83_0 = input.LA(1);

                            if ((LA83_0 == Id))
                            {
                                alt83 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt83)
                        {
                            case 1:
                                // Krl.g:684:4: withStmt
                                {
                                    PushFollow(Follow._withStmt_in_splineRelStmt7693);
                                    withStmt113 = withStmt();
                                    PopFollow();

                                    stream_withStmt.Add(withStmt113.Tree);

                                }
                                break;

                        }

                        // Krl.g:685:4: ( splBlendingFlag )?
                        int alt85 = 2;
                        try
                        {
                            // CDis or CSpl selects splBlendingFlag.
                            int LA85_0 = input.LA(1);

                            if ((LA85_0 == CDis || LA85_0 == CSpl))
                            {
                                alt85 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt85)
                        {
                            case 1:
                                // Krl.g:685:4: splBlendingFlag
                                {
                                    PushFollow(Follow._splBlendingFlag_in_splineRelStmt7696);
                                    splBlendingFlag114 = splBlendingFlag();
                                    PopFollow();

                                    stream_splBlendingFlag.Add(splBlendingFlag114.Tree);

                                }
                                break;

                        }

                        // Krl.g:686:4: ( litEnum )?
                        int alt86 = 2;
                        try
                        {
                            // NrSign selects litEnum.
                            int LA86_0 = input.LA(1);

                            if ((LA86_0 == NrSign))
                            {
                                alt86 = 1;
                            }
                        }
                        finally
                        {
                        }
                        switch (alt86)
                        {
                            case 1:
                                // Krl.g:686:4: litEnum
                                {
                                    PushFollow(Follow._litEnum_in_splineRelStmt7699);
                                    litEnum115 = litEnum();
                                    PopFollow();

                                    stream_litEnum.Add(litEnum115.Tree);

                                }
                                break;

                        }

                        // The closing Newline is required and is kept as the last child.
                        Newline116 = (IToken)Match(input, Newline, Follow._Newline_in_splineRelStmt7702);
                        stream_Newline.Add(Newline116);



                        // AST REWRITE
                        // elements:          point, SCircRel, withStmt, helpPoint, expressionArithmetic, splBlendingFlag, litEnum, Newline
                        // token labels:      
                        // rule labels:       helpPoint, point, retval
                        // token list labels: 
                        // rule list labels:  
                        // wildcard labels: 
                        retval.Tree = root_0;
                        // Streams built from the labelled results fix which expression is the help
                        // point and which is the point, independent of their position in the
                        // shared expression stream.
                        RewriteRuleSubtreeStream stream_helpPoint = new RewriteRuleSubtreeStream(adaptor, "rule helpPoint", expressionGeometric107 != null ? expressionGeometric107.Tree : null);
                        // point is the second expression, parsed after the first comma.
                        RewriteRuleSubtreeStream stream_point = new RewriteRuleSubtreeStream(adaptor, "rule point", expressionGeometric108 != null ? expressionGeometric108.Tree : null);
                        RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                        // A fresh nil list replaces the null root for this form's rewrite.
                        root_0 = (object)adaptor.Nil();
                        // 687:8: -> ^( SCircRel ^( CircHelpPoint $helpPoint) $point ( expressionArithmetic )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                        {
                            // Krl.g:687:11: ^( SCircRel ^( CircHelpPoint $helpPoint) $point ( expressionArithmetic )? ( withStmt )? ( splBlendingFlag )? ( litEnum )? Newline )
                            {
                                object root_1 = (object)adaptor.Nil();
                                // For SCircRel A , B , CA R Newline the tree becomes SCircRel with
                                // children: a CircHelpPoint node wrapping A, then B, then R, then
                                // Newline. Without the CA clause, R is simply absent.
                                root_1 = (object)adaptor.BecomeRoot(stream_SCircRel.NextNode(), root_1);

                                // Krl.g:687:23: ^( CircHelpPoint $helpPoint)
                                {
                                    // root_2 builds the nested subtree that marks the help point.
                                    object root_2 = (object)adaptor.Nil();
                                    // Create makes a new CircHelpPoint node that is not taken from
                                    // the input, so the first child of SCircRel is always this
                                    // marker node.
                                    root_2 = (object)adaptor.BecomeRoot((object)adaptor.Create(CircHelpPoint, "CircHelpPoint"), root_2);

                                    // The help point is the marker's only child.
                                    adaptor.AddChild(root_2, stream_helpPoint.NextTree());

                                    // The marker subtree is attached before the point, which keeps
                                    // the help point first among the children.
                                    adaptor.AddChild(root_1, root_2);
                                }
                                // The point is added directly as the second child.
                                adaptor.AddChild(root_1, stream_point.NextTree());
                                // Krl.g:687:60: ( expressionArithmetic )?
                                if (stream_expressionArithmetic.HasNext)
                                {
                                    // When present, the CA expression follows the point; the Comma
                                    // and Ca tokens themselves are not placed in the tree.
                                    adaptor.AddChild(root_1, stream_expressionArithmetic.NextTree());

                                }
                                // Rewinds the arithmetic stream after its single optional read.
                                stream_expressionArithmetic.Reset();
                                // Krl.g:687:83: ( withStmt )?
                                if (stream_withStmt.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_withStmt.NextTree());

                                }
                                stream_withStmt.Reset();
                                // Krl.g:687:93: ( splBlendingFlag )?
                                if (stream_splBlendingFlag.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_splBlendingFlag.NextTree());

                                }
                                stream_splBlendingFlag.Reset();
                                // Krl.g:687:127: ( litEnum )?
                                if (stream_litEnum.HasNext)
                                {
                                    adaptor.AddChild(root_1, stream_litEnum.NextTree());

                                }
                                stream_litEnum.Reset();
                                // Newline is appended last, after all optional children.
                                adaptor.AddChild(root_1, stream_Newline.NextNode());

                                // The SCircRel subtree becomes the single child of the nil list.
                                adaptor.AddChild(root_0, root_1);
                            }

                        }


                        // retval.Tree holds the nil list before post-processing.
                        retval.Tree = root_0;

                    }
                    break;

            }
            // LT(-1) is the last token consumed, the Newline on success, so Stop closes the
            // statement's token range.
            retval.Stop = input.LT(-1);


            // RulePostProcessing collapses a nil list holding one child to that child, so callers
            // receive the keyword-rooted subtree itself.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Token boundaries record the Start to Stop range on the tree, so later stages can map
            // the node back to its tokens.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken)retval.Start, (IToken)retval.Stop);

        }

        catch (RecognitionException re)
        {
            // ReportError records the failure through the parser's error reporting.
            ReportError(re);
            // Recover skips input tokens until one fits the follow sets pushed by the calling
            // rules, so parsing can continue after this statement.
            Recover(input, re);
            // The error node spans from the statement's first token to the last token consumed and
            // replaces any partial tree.
            retval.Tree = (object)adaptor.ErrorNode(input, (IToken)retval.Start, input.LT(-1), re);
        }
        finally
        {
        }
        // On success Tree holds the rewritten subtree; after a recognition error it holds the
        // error node.
        return retval;
    }
}
}
