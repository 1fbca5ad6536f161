/*
 * Builds syntax trees for the arithmetic layer of expressions. followingAddition reads one logical
 * or bitwise operator token and then an addition. addition reads a multiplication and then any run
 * of Plus/Minus-led terms; multiplication reads a unary and then any run of Mult/Div/Colon-led
 * factors. Control descends addition → multiplication → unary, and each loop peeks one token to
 * decide whether another operator-led piece follows. addition and multiplication wrap their pieces
 * under one Addition or Multiplication node, while the following* rules return their operator
 * token and operand as a flat pair under a nil root, so operators end up as siblings between
 * operands.
 */
using Antlr.Runtime;

#pragma warning disable 168, 219
#pragma warning disable 162

namespace BelneVel.Krl2.SyntaxTree
{
    public partial class KrlTreeParser : Parser
    {
        // $ANTLR start "followingAddition"
        [GrammarRule("followingAddition")]
        private AstParserRuleReturnScope<object, IToken> followingAddition()
        {
            // retval carries the built tree plus the first and last tokens the rule covered; Start
            // is taken from lookahead before anything is consumed, so it is the operator token
            // when parsing succeeds.
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            // Stays null until the rewrite step replaces it with a nil root; on the error path it
            // is never used.
            object root_0 = null;

            // One local per possible operator; only the one whose alternative is taken gets
            // assigned on a given call, and the rest stay null.
            IToken And2 = null;
            IToken Or3 = null;
            IToken ExOr4 = null;
            IToken BAnd5 = null;
            IToken BOr6 = null;
            IToken BExOr7 = null;
            AstParserRuleReturnScope<object, IToken> addition8 = null;

            // Matched elements go into these per-kind streams rather than straight into the tree,
            // because the rewrite below builds the output by pulling from them.
            var stream_And = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token And");
            var stream_Or = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Or");
            var stream_BOr = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BOr");
            var stream_ExOr = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token ExOr");
            var stream_BAnd = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BAnd");
            var stream_BExOr = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BExOr");
            var stream_addition = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule addition");
            try
            {
                // Grammars/KrlTreeParser.g:97:7: ( ( And | Or | ExOr | BAnd | BOr | BExOr ) addition -> ( And )? ( Or )? ( ExOr )? ( BAnd )? ( BOr )? ( BExOr )? addition )
                // Grammars/KrlTreeParser.g:97:13: ( And | Or | ExOr | BAnd | BOr | BExOr ) addition
                {
                    // The initial value is overwritten by every case of the lookahead switch, and
                    // the default case throws, so it never survives.
                    int alt6 = 6;
                    // A single token of lookahead picks the operator; for example, a next token of
                    // BOr sets alt6 to 5 and BExOr sets it to 6.
                    switch (input.LA(1))
                    {
                        case And:
                            {
                                alt6 = 1;
                            }
                            break;
                        case Or:
                            {
                                alt6 = 2;
                            }
                            break;
                        case ExOr:
                            {
                                alt6 = 3;
                            }
                            break;
                        case BAnd:
                            {
                                alt6 = 4;
                            }
                            break;
                        case BOr:
                            {
                                alt6 = 5;
                            }
                            break;
                        case BExOr:
                            {
                                alt6 = 6;
                            }
                            break;
                        default:
                            {
                                // No other token can start this rule. The throw is caught by this
                                // method's own catch, so the caller receives an error node rather
                                // than the exception.
                                NoViableAltException nvae = new NoViableAltException("", DeclarationList, 0, input);
                                throw nvae;
                            }
                    }
                    // The chosen alternative is consumed here. Match rechecks the token type and
                    // advances; on a mismatch ANTLR tries single-token recovery using the follow
                    // set or throws a RecognitionException.
                    switch (alt6)
                    {
                        case 1:
                            // Grammars/KrlTreeParser.g:97:13: And
                            {
                                And2 = (IToken)Match(input, And, Follow._And_in_followingAddition7174);
                                stream_And.Add(And2);
                            }
                            break;
                        case 2:
                            // Grammars/KrlTreeParser.g:97:20: Or
                            {
                                Or3 = (IToken)Match(input, Or, Follow._Or_in_followingAddition7178);
                                stream_Or.Add(Or3);
                            }
                            break;
                        case 3:
                            // Grammars/KrlTreeParser.g:97:27: ExOr
                            {
                                ExOr4 = (IToken)Match(input, ExOr, Follow._ExOr_in_followingAddition7182);
                                stream_ExOr.Add(ExOr4);
                            }
                            break;
                        case 4:
                            // Grammars/KrlTreeParser.g:97:34: BAnd
                            {
                                BAnd5 = (IToken)Match(input, BAnd, Follow._BAnd_in_followingAddition7186);
                                stream_BAnd.Add(BAnd5);
                            }
                            break;
                        case 5:
                            // Grammars/KrlTreeParser.g:97:41: BOr
                            {
                                BOr6 = (IToken)Match(input, BOr, Follow._BOr_in_followingAddition7190);
                                stream_BOr.Add(BOr6);
                            }
                            break;
                        case 6:
                            // Grammars/KrlTreeParser.g:97:47: BExOr
                            {
                                BExOr7 = (IToken)Match(input, BExOr, Follow._BExOr_in_followingAddition7194);
                                stream_BExOr.Add(BExOr7);
                            }
                            break;
                    }
                    // The follow set is pushed before descending so that error recovery inside
                    // addition knows which tokens may legally come next; every PushFollow must be
                    // paired with the PopFollow right after the call.
                    PushFollow(Follow._addition_in_followingAddition7197);
                    addition8 = addition();
                    PopFollow();
                    // If addition hit an error and recovered, its Tree is an error node, and that
                    // node is still collected and ends up in this rule's output.
                    stream_addition.Add(addition8.Tree);

                    // AST REWRITE
                    // elements:          addition, And, Or, ExOr, BAnd, BOr, BExOr
                    // token labels:
                    // rule labels:       retval
                    // token list labels:
                    // rule list labels:
                    // wildcard labels:
                    retval.Tree = root_0;
                    var stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    // A nil root lets this rule return two sibling nodes, the operator and the
                    // operand, without inventing a parent node for them.
                    root_0 = (object)adaptor.Nil();
                    // 98:9: -> ( And )? ( Or )? ( ExOr )? ( BAnd )? ( BOr )? ( BExOr )? addition
                    {
                        // Only the stream of the matched operator holds an element, so exactly one
                        // of the six checks adds a node; for input "Or x" the output is the Or
                        // token node followed by the Addition tree for x. Each Reset rewinds the
                        // stream's cursor.
                        if (stream_And.HasNext)
                            adaptor.AddChild(root_0, stream_And.NextNode());
                        stream_And.Reset();
                        if (stream_Or.HasNext)
                            adaptor.AddChild(root_0, stream_Or.NextNode());
                        stream_Or.Reset();
                        if (stream_ExOr.HasNext)
                            adaptor.AddChild(root_0, stream_ExOr.NextNode());
                        stream_ExOr.Reset();
                        if (stream_BAnd.HasNext)
                            adaptor.AddChild(root_0, stream_BAnd.NextNode());
                        stream_BAnd.Reset();
                        if (stream_BOr.HasNext)
                            adaptor.AddChild(root_0, stream_BOr.NextNode());
                        stream_BOr.Reset();
                        if (stream_BExOr.HasNext)
                            adaptor.AddChild(root_0, stream_BExOr.NextNode());
                        stream_BExOr.Reset();
                        // The operand subtree is always added last, after whichever operator token
                        // was emitted above.
                        adaptor.AddChild(root_0, stream_addition.NextTree());
                    }

                    retval.Tree = root_0;
                }

                // LT(-1) is the last token consumed by the rule, which marks the end of the span.
                retval.Stop = input.LT(-1);

                // With two children the nil root is kept as a list. When a caller adds it as a
                // child, the ANTLR adaptor splices both children in as siblings rather than
                // nesting them.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException re)
            {
                // Reports the error, skips input until a token in the current follow set, then
                // returns an error node spanning from the start token to the last token consumed.
                // No exception escapes to the caller.
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            // Returned on both the success and the error path; callers can always read Tree,
            // though it may be an error node.
            return retval;
        }

        // $ANTLR end "followingAddition"

        // $ANTLR start "addition"
        // Grammars/KrlTreeParser.g:101:1: addition : multiplication ( followingMultiplications )* -> ^( Addition multiplication ( followingMultiplications )* ) ;
        [GrammarRule("addition")]
        public AstParserRuleReturnScope<object, IToken> addition()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            AstParserRuleReturnScope<object, IToken> multiplication9 = null;

            AstParserRuleReturnScope<object, IToken> followingMultiplications10 = null;

            // The rewrite holds exactly one multiplication, and the second stream collects each
            // operator/operand pair in input order.
            var stream_multiplication = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule multiplication");
            var stream_followingMultiplications = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule followingMultiplications");
            try
            {
                // Grammars/KrlTreeParser.g:102:9: ( multiplication ( followingMultiplications )* -> ^( Addition multiplication ( followingMultiplications )* ) )
                // Grammars/KrlTreeParser.g:102:15: multiplication ( followingMultiplications )*
                {
                    // The leading multiplication is required; the loop for further terms is only
                    // entered after it has been parsed.
                    PushFollow(Follow._multiplication_in_addition7241);
                    multiplication9 = multiplication();
                    PopFollow();
                    stream_multiplication.Add(multiplication9.Tree);
                    // Grammars/KrlTreeParser.g:102:30: ( followingMultiplications )*
                    try
                    {
                        // Repeats while the next token is Plus or Minus. Any other token ends the
                        // loop without being consumed, so it is left for the calling rule.
                        while (true)
                        {
                            int alt7 = 2;
                            try
                            {
                                int LA7_0 = input.LA(1);

                                // For "a + b - c", the lookahead after a is Plus, after b it is
                                // Minus, and after c it is neither, so the loop runs twice.
                                if (LA7_0 == Minus || LA7_0 == Plus)
                                {
                                    alt7 = 1;
                                }


                            }
                            finally
                            {
                            }

                            if (alt7 != 1)
                                break;

                            // Grammars/KrlTreeParser.g:0:0: followingMultiplications
                            {
                                // Each iteration's result is a nil-rooted operator/operand pair,
                                // and it is queued whole for the rewrite.
                                PushFollow(Follow._followingMultiplications_in_addition7243);
                                followingMultiplications10 = followingMultiplications();
                                PopFollow();
                                stream_followingMultiplications.Add(followingMultiplications10.Tree);
                            }
                        }
                    }
                    finally
                    {
                    }



                    // AST REWRITE
                    // elements:          multiplication, followingMultiplications
                    // token labels:
                    // rule labels:       retval
                    // token list labels:
                    // rule list labels:
                    // wildcard labels:
                    retval.Tree = root_0;
                    var stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    // root_0 gets exactly one child here, the Addition node, so post-processing
                    // below collapses it to that node.
                    root_0 = (object)adaptor.Nil();
                    // 103:13: -> ^( Addition multiplication ( followingMultiplications )* )
                    {
                        // Grammars/KrlTreeParser.g:103:16: ^( Addition multiplication ( followingMultiplications )* )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // Making the new Addition node root of the empty nil tree turns root_1
                            // into that Addition node itself.
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Addition, "Addition"), root_1);

                            // The first multiplication becomes the first child, and each queued
                            // pair is spliced in as two siblings. "a + b - c" yields ^(Addition
                            // ^(Multiplication a) Plus ^(Multiplication b) Minus ^(Multiplication
                            // c)), and a lone "a" still yields ^(Addition ^(Multiplication a)).
                            adaptor.AddChild(root_1, stream_multiplication.NextTree());
                            // Grammars/KrlTreeParser.g:103:43: ( followingMultiplications )*
                            while (stream_followingMultiplications.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_followingMultiplications.NextTree());

                            }
                            // Rewinds the stream after it has been drained by the loop.
                            stream_followingMultiplications.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;
                }

                retval.Stop = input.LT(-1);

                // A nil root with a single child is replaced by that child, so callers receive the
                // Addition node directly rather than a list.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException re)
            {
                // On failure the partial Addition tree is discarded, and an error node spanning
                // the consumed tokens is returned instead.
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        // $ANTLR end "addition"

        // $ANTLR start "followingMultiplications"
        // Grammars/KrlTreeParser.g:106:1: followingMultiplications : ( Plus | Minus ) multiplication -> ( Plus )? ( Minus )? multiplication ;
        [GrammarRule("followingMultiplications")]
        private AstParserRuleReturnScope<object, IToken> followingMultiplications()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Plus11 = null;
            IToken Minus12 = null;
            AstParserRuleReturnScope<object, IToken> multiplication13 = null;

            var stream_Plus = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Plus");
            var stream_Minus = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Minus");
            var stream_multiplication = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule multiplication");
            try
            {
                // Grammars/KrlTreeParser.g:107:9: ( ( Plus | Minus ) multiplication -> ( Plus )? ( Minus )? multiplication )
                // Grammars/KrlTreeParser.g:107:15: ( Plus | Minus ) multiplication
                {
                    // The initial value is replaced by either branch below, and the else branch
                    // throws.
                    int alt8 = 2;
                    try
                    {
                        // One token decides between the two signs; when this rule is entered from
                        // addition's loop, the token is already known to be Plus or Minus.
                        int LA8_0 = input.LA(1);

                        if (LA8_0 == Plus)
                        {
                            alt8 = 1;
                        }
                        else if (LA8_0 == Minus)
                        {
                            alt8 = 2;
                        }
                        else
                        {
                            // On the path from addition's loop this branch is not taken. If it is
                            // taken, the throw is caught by this method's catch and becomes an
                            // error node.
                            NoViableAltException nvae = new NoViableAltException("", DeclarationStatement, 0, input);
                            throw nvae;
                        }
                    }
                    finally
                    {
                    }

                    // Consumes the sign chosen above; the choice also determines which token
                    // stream receives an element.
                    switch (alt8)
                    {
                        case 1:
                            // Grammars/KrlTreeParser.g:107:15: Plus
                            {
                                Plus11 = (IToken)Match(input, Plus, Follow._Plus_in_followingMultiplications7289);
                                stream_Plus.Add(Plus11);
                            }
                            break;
                        case 2:
                            // Grammars/KrlTreeParser.g:107:22: Minus
                            {
                                Minus12 = (IToken)Match(input, Minus, Follow._Minus_in_followingMultiplications7293);
                                stream_Minus.Add(Minus12);
                            }
                            break;
                    }
                    // The operand of a sign is a whole multiplication, so in "a + b * c" the Mult
                    // binds inside b * c before the Plus pairs it with a.
                    PushFollow(Follow._multiplication_in_followingMultiplications7296);
                    multiplication13 = multiplication();
                    PopFollow();
                    stream_multiplication.Add(multiplication13.Tree);

                    // AST REWRITE
                    // elements:          multiplication, Minus, Plus
                    // token labels:
                    // rule labels:       retval
                    // token list labels:
                    // rule list labels:
                    // wildcard labels:
                    retval.Tree = root_0;
                    var stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    // Nil root so the sign token and its operand come back as two siblings for
                    // addition to splice in.
                    root_0 = (object)adaptor.Nil();
                    // 108:9: -> ( Plus )? ( Minus )? multiplication
                    {
                        // Grammars/KrlTreeParser.g:108:12: ( Plus )?
                        if (stream_Plus.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Plus.NextNode());

                        }
                        stream_Plus.Reset();
                        // Grammars/KrlTreeParser.g:108:18: ( Minus )?
                        if (stream_Minus.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Minus.NextNode());

                        }
                        stream_Minus.Reset();
                        // The operand is always placed after the sign token.
                        adaptor.AddChild(root_0, stream_multiplication.NextTree());

                    }

                    retval.Tree = root_0;
                }

                retval.Stop = input.LT(-1);

                // The two-child nil root is kept as a list so that addition's AddChild can flatten
                // it.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException re)
            {
                // On error an error node replaces the pair, and addition adds it in the pair's
                // place.
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        // $ANTLR end "followingMultiplications"

        // $ANTLR start "multiplication"
        // Grammars/KrlTreeParser.g:111:1: multiplication : unary ( followingUnaries )* -> ^( Multiplication unary ( followingUnaries )* ) ;
        [GrammarRule("multiplication")]
        public AstParserRuleReturnScope<object, IToken> multiplication()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            AstParserRuleReturnScope<object, IToken> unary14 = null;

            AstParserRuleReturnScope<object, IToken> followingUnaries15 = null;

            // The rewrite holds exactly one unary, and the second stream collects each
            // operator/operand pair in input order.
            var stream_unary = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule unary");
            var stream_followingUnaries = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule followingUnaries");
            try
            {
                // Grammars/KrlTreeParser.g:112:9: ( unary ( followingUnaries )* -> ^( Multiplication unary ( followingUnaries )* ) )
                // Grammars/KrlTreeParser.g:112:15: unary ( followingUnaries )*
                {
                    // The leading unary is required before any Mult, Div or Colon can be looked
                    // for.
                    PushFollow(Follow._unary_in_multiplication7344);
                    unary14 = unary();
                    PopFollow();
                    stream_unary.Add(unary14.Tree);
                    // Grammars/KrlTreeParser.g:112:21: ( followingUnaries )*
                    try
                    {
                        // Repeats while the next token is Colon, Div or Mult; any other token,
                        // Plus included, ends the loop unconsumed so addition's loop can see it.
                        while (true)
                        {
                            int alt9 = 2;
                            try
                            {
                                // This switch has no default case: an unlisted token leaves alt9
                                // at 2, which ends the loop instead of raising an error.
                                switch (input.LA(1))
                                {
                                    case Colon:
                                    case Div:
                                    case Mult:
                                        {
                                            alt9 = 1;
                                        }
                                        break;


                                }

                            }
                            finally
                            {
                            }

                            if (alt9 != 1)
                                break;

                            // Grammars/KrlTreeParser.g:0:0: followingUnaries
                            {
                                // Each iteration's result is a nil-rooted operator/operand pair,
                                // and it is queued for the rewrite below.
                                PushFollow(Follow._followingUnaries_in_multiplication7346);
                                followingUnaries15 = followingUnaries();
                                PopFollow();
                                stream_followingUnaries.Add(followingUnaries15.Tree);
                            }
                        }
                    }
                    finally
                    {
                    }



                    // AST REWRITE
                    // elements:          followingUnaries, unary
                    // token labels:
                    // rule labels:       retval
                    // token list labels:
                    // rule list labels:
                    // wildcard labels:
                    retval.Tree = root_0;
                    var stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    // root_0 receives one child, the Multiplication node, which post-processing
                    // then returns directly.
                    root_0 = (object)adaptor.Nil();
                    // 113:13: -> ^( Multiplication unary ( followingUnaries )* )
                    {
                        // Grammars/KrlTreeParser.g:113:16: ^( Multiplication unary ( followingUnaries )* )
                        {
                            object root_1 = (object)adaptor.Nil();
                            // BecomeRoot on the empty nil tree makes root_1 the new Multiplication
                            // node.
                            root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Multiplication, "Multiplication"), root_1);

                            // The first unary is the first child, and each operator/operand pair
                            // follows as siblings. For example, "x * y : z" gives ^(Multiplication
                            // x Mult y Colon z), with each operand being a unary tree.
                            adaptor.AddChild(root_1, stream_unary.NextTree());
                            // Grammars/KrlTreeParser.g:113:39: ( followingUnaries )*
                            while (stream_followingUnaries.HasNext)
                            {
                                adaptor.AddChild(root_1, stream_followingUnaries.NextTree());

                            }
                            // Rewinds the stream after the loop has drained it.
                            stream_followingUnaries.Reset();

                            adaptor.AddChild(root_0, root_1);
                        }

                    }

                    retval.Tree = root_0;
                }

                retval.Stop = input.LT(-1);

                // Collapses the single-child nil root so that the caller gets the Multiplication
                // node itself.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException re)
            {
                // A failure anywhere in the factor chain replaces the whole Multiplication tree
                // with one error node.
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            return retval;
        }

        // $ANTLR end "multiplication"

        // $ANTLR start "followingUnaries"
        // Grammars/KrlTreeParser.g:116:1: followingUnaries : ( Mult | Div | Colon ) unary -> ( Mult )? ( Div )? ( Colon )? unary ;
        [GrammarRule("followingUnaries")]
        private AstParserRuleReturnScope<object, IToken> followingUnaries()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);

            object root_0 = null;

            IToken Mult16 = null;
            IToken Div17 = null;
            IToken Colon18 = null;
            AstParserRuleReturnScope<object, IToken> unary19 = null;

            var stream_Div = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Div");
            var stream_Mult = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Mult");
            var stream_Colon = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Colon");
            var stream_unary = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule unary");
            try
            {
                // Grammars/KrlTreeParser.g:117:9: ( ( Mult | Div | Colon ) unary -> ( Mult )? ( Div )? ( Colon )? unary )
                // Grammars/KrlTreeParser.g:117:15: ( Mult | Div | Colon ) unary
                {
                    // The initial value is overwritten by each case of the switch below, and the
                    // default case throws.
                    int alt10 = 3;
                    try
                    {
                        // One token of lookahead picks among the three operators; Colon, for
                        // instance, sets alt10 to 3.
                        switch (input.LA(1))
                        {
                            case Mult:
                                {
                                    alt10 = 1;
                                }
                                break;
                            case Div:
                                {
                                    alt10 = 2;
                                }
                                break;
                            case Colon:
                                {
                                    alt10 = 3;
                                }
                                break;
                            default:
                                {
                                    // Not taken on the path from multiplication's loop, which only
                                    // enters on these three tokens; if it is taken, this method's
                                    // own catch turns it into an error node.
                                    NoViableAltException nvae = new NoViableAltException("", DefFct, 0, input);
                                    throw nvae;
                                }
                        }

                    }
                    finally
                    {
                    }

                    // Consumes the chosen operator and records it in the matching token stream.
                    switch (alt10)
                    {
                        case 1:
                            // Grammars/KrlTreeParser.g:117:15: Mult
                            {
                                Mult16 = (IToken)Match(input, Mult, Follow._Mult_in_followingUnaries7385);
                                stream_Mult.Add(Mult16);
                            }
                            break;
                        case 2:
                            // Grammars/KrlTreeParser.g:117:22: Div
                            {
                                Div17 = (IToken)Match(input, Div, Follow._Div_in_followingUnaries7389);
                                stream_Div.Add(Div17);
                            }
                            break;
                        case 3:
                            // Grammars/KrlTreeParser.g:117:28: Colon
                            {
                                Colon18 = (IToken)Match(input, Colon, Follow._Colon_in_followingUnaries7393);
                                stream_Colon.Add(Colon18);
                            }
                            break;
                    }
                    // The right operand is a single unary, so chains such as "a * b * c" are
                    // handled by repeating multiplication's loop, not by recursing here.
                    PushFollow(Follow._unary_in_followingUnaries7396);
                    unary19 = unary();
                    PopFollow();
                    stream_unary.Add(unary19.Tree);

                    // AST REWRITE
                    // elements:          Div, Colon, unary, Mult
                    // token labels:
                    // rule labels:       retval
                    // token list labels:
                    // rule list labels:
                    // wildcard labels:
                    retval.Tree = root_0;
                    var stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);

                    // Nil root so the operator and its operand return as two siblings for
                    // multiplication to splice in.
                    root_0 = (object)adaptor.Nil();
                    // 118:9: -> ( Mult )? ( Div )? ( Colon )? unary
                    {
                        // Grammars/KrlTreeParser.g:118:12: ( Mult )?
                        if (stream_Mult.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Mult.NextNode());

                        }
                        stream_Mult.Reset();
                        // Grammars/KrlTreeParser.g:118:18: ( Div )?
                        if (stream_Div.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Div.NextNode());

                        }
                        stream_Div.Reset();
                        // Grammars/KrlTreeParser.g:118:23: ( Colon )?
                        if (stream_Colon.HasNext)
                        {
                            adaptor.AddChild(root_0, stream_Colon.NextNode());

                        }
                        stream_Colon.Reset();
                        // The unary operand always comes last in the pair.
                        adaptor.AddChild(root_0, stream_unary.NextTree());

                    }

                    retval.Tree = root_0;
                }

                retval.Stop = input.LT(-1);

                // Two children keep the nil root as a list, which the caller's AddChild flattens
                // into the Multiplication node.
                retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

            }
            catch (RecognitionException re)
            {
                // Recovery skips input to a token in the follow set and returns an error node in
                // place of the pair.
                ReportError(re);
                Recover(input, re);
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            }
            finally
            {
            }
            // Returned on both the success and the error path, so multiplication always has a Tree
            // to queue.
            return retval;
        }

        // $ANTLR end "followingUnaries"
    }
}
