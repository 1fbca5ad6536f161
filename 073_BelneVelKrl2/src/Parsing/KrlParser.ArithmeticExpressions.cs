/*
 * Parses logical and arithmetic expressions from the token stream into an AST through three levels
 * of precedence: logicalExpression calls addition, addition calls multiplication, and
 * multiplication calls unary. At each level, the first operand is parsed, and then a loop runs
 * while the lookahead is one of that level's operators. Each pass of the loop calls a "following"
 * rule that matches one operator token and the next operand. The operand and every
 * operator/operand pair are then attached as flat, ordered children of a single imaginary node
 * (LogicalExpression, Addition or Multiplication), not nested binary nodes. A RecognitionException
 * in any rule is reported and recovered from, and the rule returns an error node in place of its
 * tree.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing {
    public partial class KrlParser : Antlr.Runtime.Parser {

        /// <summary>
        /// Top level of the expression chain. It parses one addition, then any number of logical or
        /// bitwise operator/addition pairs, and always returns a LogicalExpression node. For a lone
        /// operand x, the result is LogicalExpression(Addition(Multiplication(unary x))); no level
        /// collapses even when it has a single child. For "a AND b OR c", the children are
        /// Addition(a), And, Addition(b), Or, Addition(c), all at one level. Evaluation order among
        /// these operators is therefore left to whoever walks the tree.
        /// </summary>
        [Antlr.Runtime.GrammarRule("logicalExpression")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> logicalExpression() {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            // Remembers the first token of the rule so the finished tree, or the error node on
            // failure, can be given its token span.
            retval.Start = input.LT(1);
            object root_0 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> addition18 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> followingAddition19 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            // These streams collect the subtrees returned by the sub-rules so the rewrite step
            // below can reassemble them under a new root.
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_followingAddition = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule followingAddition");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_addition = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule addition");
            try {
                {
                    // The follow set is pushed before each sub-rule call and popped after it.
                    // Error recovery inside addition uses it to decide which tokens it may
                    // resynchronise on, so each PushFollow must be paired with a PopFollow.
                    PushFollow(Follow._addition_in_logicalExpression6402);
                    addition18 = addition();
                    PopFollow();
                    // The returned tree is buffered rather than added directly, because the final
                    // shape is built only after all operands are parsed. If addition failed, this
                    // is its error node, and parsing still continues here.
                    stream_addition.Add(addition18.Tree);
                    try {
                        while (true) {
                            int alt21 = 2;
                            try {
                                int LA21_0 = input.LA(1);
                                // The single-token lookahead decides whether another operator pair
                                // follows. The BAnd..BExOr term is a numeric range test over token
                                // type values. Any token that matches none of these tests ends the
                                // loop, so "a" followed by ")" yields one child only.
                                if (LA21_0 == And || (LA21_0 >= BAnd && LA21_0 <= BExOr) || LA21_0 == BOr || LA21_0 == ExOr || LA21_0 == Or) {
                                    alt21 = 1;
                                }
                            } finally {
                            }
                            if (alt21 != 1) {
                                break;
                            }
                            PushFollow(Follow._followingAddition_in_logicalExpression6404);
                            // followingAddition returns a nil-rooted list of the operator node and
                            // the addition tree. When that list is added as a child, it
                            // contributes both elements directly, which is what keeps the
                            // LogicalExpression flat.
                            followingAddition19 = followingAddition();
                            PopFollow();
                            stream_followingAddition.Add(followingAddition19.Tree);
                        }
                    } finally {
                    }
                    // From here the rewrite replaces whatever was built during matching. root_0
                    // starts as a nil list that will hold the single new LogicalExpression node.
                    retval.Tree = root_0;
                    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                    root_0 = (object)adaptor.Nil();
                    object root_1 = (object)adaptor.Nil();
                    // Turns an imaginary LogicalExpression token into the root. The node has no
                    // source text of its own; its span is set from Start and Stop below.
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(LogicalExpression, "LogicalExpression"), root_1);
                    // NextTree is called exactly once because the rule always parses exactly one
                    // leading addition.
                    adaptor.AddChild(root_1, stream_addition.NextTree());
                    // Drains every buffered operator/addition pair in parse order, so the children
                    // alternate operand, operator, operand.
                    while (stream_followingAddition.HasNext) {
                        adaptor.AddChild(root_1, stream_followingAddition.NextTree());
                    }
                    // Rewinds the stream cursor after draining; each buffered tree here is emitted
                    // once.
                    stream_followingAddition.Reset();
                    adaptor.AddChild(root_0, root_1);
                    retval.Tree = root_0;
                    // LT(-1) is the last token actually consumed. Together with Start, it bounds
                    // the source range this expression covers.
                    retval.Stop = input.LT(-1);
                    // RulePostProcessing on a nil root with one child returns that child, so
                    // callers receive the LogicalExpression node itself rather than a nil wrapper.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            } catch (Antlr.Runtime.RecognitionException re) {
                // The error is reported and the parser then resynchronises using the pushed follow
                // sets, so the caller can keep parsing after a malformed expression.
                ReportError(re);
                Recover(input, re);
                // The error node spans from the rule's first token to the last token consumed,
                // including any tokens skipped during recovery. It is returned normally, so
                // callers embed it like any other subtree.
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            } finally {
            }
            return retval;
        }

        /// <summary>
        /// Matches exactly one of And, Or, ExOr, BAnd, BOr or BExOr, followed by one addition
        /// operand. It returns both as a nil-rooted list, so the operator becomes a sibling of its
        /// right operand rather than its parent. logicalExpression calls this only after its own
        /// lookahead test has passed.
        /// </summary>
        [Antlr.Runtime.GrammarRule("followingAddition")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> followingAddition() {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            Antlr.Runtime.IToken And20 = null;
            Antlr.Runtime.IToken Or21 = null;
            Antlr.Runtime.IToken ExOr22 = null;
            Antlr.Runtime.IToken BAnd23 = null;
            Antlr.Runtime.IToken BOr24 = null;
            Antlr.Runtime.IToken BExOr25 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> addition26 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Or = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Or");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BOr = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BOr");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_And = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token And");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_ExOr = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token ExOr");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BAnd = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BAnd");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_BExOr = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token BExOr");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_addition = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule addition");
            try {
                {
                    // Picks the alternative from the single lookahead token. The default value is
                    // always overwritten or replaced by the throw below.
                    int alt22 = 6;
                    try {
                        switch (input.LA(1)) {
                            case And:
                                {
                                    alt22 = 1;
                                }
                                break;
                            case Or:
                                {
                                    alt22 = 2;
                                }
                                break;
                            case ExOr:
                                {
                                    alt22 = 3;
                                }
                                break;
                            case BAnd:
                                {
                                    alt22 = 4;
                                }
                                break;
                            case BOr:
                                {
                                    alt22 = 5;
                                }
                                break;
                            case BExOr:
                                {
                                    alt22 = 6;
                                }
                                break;
                            default:
                                // Thrown when the lookahead is none of the six operators. It is
                                // caught by this method's own handler, so the caller receives an
                                // error node rather than an exception.
                                throw new Antlr.Runtime.NoViableAltException("", 72, 0, input);
                        }

                    } finally {
                    }
                    switch (alt22) {
                        case 1:
                            {
                                // Match consumes the operator token that the switch above has
                                // already verified, and buffers it for the rewrite.
                                And20 = (Antlr.Runtime.IToken)Match(input, And, Follow._And_in_followingAddition6446);
                                stream_And.Add(And20);
                            }
                            break;
                        case 2:
                            {
                                Or21 = (Antlr.Runtime.IToken)Match(input, Or, Follow._Or_in_followingAddition6450);
                                stream_Or.Add(Or21);
                            }
                            break;
                        case 3:
                            {
                                ExOr22 = (Antlr.Runtime.IToken)Match(input, ExOr, Follow._ExOr_in_followingAddition6454);
                                stream_ExOr.Add(ExOr22);
                            }
                            break;
                        case 4:
                            {
                                BAnd23 = (Antlr.Runtime.IToken)Match(input, BAnd, Follow._BAnd_in_followingAddition6458);
                                stream_BAnd.Add(BAnd23);
                            }
                            break;
                        case 5:
                            {
                                BOr24 = (Antlr.Runtime.IToken)Match(input, BOr, Follow._BOr_in_followingAddition6462);
                                stream_BOr.Add(BOr24);
                            }
                            break;
                        case 6:
                            {
                                BExOr25 = (Antlr.Runtime.IToken)Match(input, BExOr, Follow._BExOr_in_followingAddition6466);
                                stream_BExOr.Add(BExOr25);
                            }
                            break;
                    }
                    // The right operand of a logical operator is a full addition, so "a AND b + c"
                    // groups b + c into one Addition child.
                    PushFollow(Follow._addition_in_followingAddition6469);
                    addition26 = addition();
                    PopFollow();
                    stream_addition.Add(addition26.Tree);
                    retval.Tree = root_0;
                    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                    // Builds a nil list instead of a rooted node. Only the stream of the matched
                    // operator holds a token, so the six loops below together emit exactly one
                    // operator node, followed by the addition tree.
                    root_0 = (object)adaptor.Nil();
                    {
                        // Each operator stream is drained and then rewound. The emission order of
                        // these loops is fixed, but because only one stream is non-empty, the
                        // order does not affect the output.
                        while (stream_And.HasNext) {
                            adaptor.AddChild(root_0, stream_And.NextNode());
                        }
                        stream_And.Reset();
                        while (stream_Or.HasNext) {
                            adaptor.AddChild(root_0, stream_Or.NextNode());
                        }
                        stream_Or.Reset();
                        while (stream_ExOr.HasNext) {
                            adaptor.AddChild(root_0, stream_ExOr.NextNode());
                        }
                        stream_ExOr.Reset();
                        while (stream_BAnd.HasNext) {
                            adaptor.AddChild(root_0, stream_BAnd.NextNode());
                        }
                        stream_BAnd.Reset();
                        while (stream_BOr.HasNext) {
                            adaptor.AddChild(root_0, stream_BOr.NextNode());
                        }
                        stream_BOr.Reset();
                        while (stream_BExOr.HasNext) {
                            adaptor.AddChild(root_0, stream_BExOr.NextNode());
                        }
                        stream_BExOr.Reset();
                        // The addition subtree always comes after the operator node, giving the
                        // list [operator, operand] that logicalExpression splices into its
                        // children.
                        adaptor.AddChild(root_0, stream_addition.NextTree());
                    }
                    retval.Tree = root_0;
                    retval.Stop = input.LT(-1);
                    // With two elements in the nil list, post-processing leaves it as a list,
                    // which is what lets the parent flatten it.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            } catch (Antlr.Runtime.RecognitionException re) {
                ReportError(re);
                Recover(input, re);
                // On failure, this error node replaces the operator/operand pair in the parent's
                // child list.
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            } finally {
            }
            return retval;
        }

        /// <summary>
        /// Middle level of the expression chain. It parses one multiplication, then any number of
        /// Plus or Minus pairs, and always returns an Addition node. For example, "a - b * c + d"
        /// gives Addition(Multiplication(a), Minus, Multiplication(b, Mult, c), Plus,
        /// Multiplication(d)), so multiplicative operators bind tighter than additive ones.
        /// </summary>
        [Antlr.Runtime.GrammarRule("addition")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> addition() {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> multiplication27 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> followingMultiplications28 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_multiplication = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule multiplication");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_followingMultiplications = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule followingMultiplications");
            try {
                {
                    // The first operand is always required. If it fails, its error node is still
                    // buffered as the first child.
                    PushFollow(Follow._multiplication_in_addition6513);
                    multiplication27 = multiplication();
                    PopFollow();
                    stream_multiplication.Add(multiplication27.Tree);
                    try {
                        while (true) {
                            int alt23 = 2;
                            try {
                                int LA23_0 = input.LA(1);
                                // Only Plus or Minus continues the additive chain. Any other
                                // token, including logical operators, returns control to
                                // logicalExpression, which handles them one level up.
                                if (LA23_0 == Minus || LA23_0 == Plus) {
                                    alt23 = 1;
                                }
                            } finally {
                            }
                            if (alt23 != 1) {
                                break;
                            }
                            PushFollow(Follow._followingMultiplications_in_addition6515);
                            followingMultiplications28 = followingMultiplications();
                            PopFollow();
                            // Each buffered tree is a nil list of one sign token and one
                            // multiplication.
                            stream_followingMultiplications.Add(followingMultiplications28.Tree);
                        }
                    } finally {
                    }
                    retval.Tree = root_0;
                    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                    root_0 = (object)adaptor.Nil();
                    object root_1 = (object)adaptor.Nil();
                    // An Addition root is created even when no Plus or Minus follows, so consumers
                    // can rely on every operand of a logical expression being an Addition node.
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Addition, "Addition"), root_1);
                    // Exactly one leading multiplication exists, so NextTree is called once.
                    adaptor.AddChild(root_1, stream_multiplication.NextTree());
                    // Appends the sign/operand pairs in source order, giving alternating children
                    // after the first.
                    while (stream_followingMultiplications.HasNext) {
                        adaptor.AddChild(root_1, stream_followingMultiplications.NextTree());
                    }
                    stream_followingMultiplications.Reset();
                    adaptor.AddChild(root_0, root_1);
                    retval.Tree = root_0;
                    retval.Stop = input.LT(-1);
                    // Unwraps the nil root so the caller receives the Addition node directly.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            } catch (Antlr.Runtime.RecognitionException re) {
                ReportError(re);
                Recover(input, re);
                // An error node replaces the Addition node. logicalExpression still attaches it as
                // an operand.
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            } finally {
            }
            return retval;
        }

        /// <summary>
        /// Matches one Plus or Minus and then one multiplication, returning them as a two-element
        /// nil list that addition splices into its children.
        /// </summary>
        [Antlr.Runtime.GrammarRule("followingMultiplications")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> followingMultiplications() {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            Antlr.Runtime.IToken Plus30 = null;
            Antlr.Runtime.IToken Minus31 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> multiplication32 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Plus = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Plus");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Minus = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Minus");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_multiplication = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule multiplication");
            try {
                {
                    int alt24 = 2;
                    try {
                        int LA24_0 = input.LA(1);
                        // Chooses between the two sign tokens from the lookahead alone. Anything
                        // else raises NoViableAltException, which is handled in this method.
                        if ((LA24_0 == Plus)) {
                            alt24 = 1;
                        } else if ((LA24_0 == Minus)) {
                            alt24 = 2;
                        } else {
                            throw new Antlr.Runtime.NoViableAltException("", 74, 0, input);
                        }

                    } finally {
                    }
                    switch (alt24) {
                        case 1:
                            {
                                // Consumes the sign that was just checked and buffers it for the
                                // rewrite.
                                Plus30 = (Antlr.Runtime.IToken)Match(input, Plus, Follow._Plus_in_followingMultiplications6561);
                                stream_Plus.Add(Plus30);
                            }
                            break;
                        case 2:
                            {
                                Minus31 = (Antlr.Runtime.IToken)Match(input, Minus, Follow._Minus_in_followingMultiplications6565);
                                stream_Minus.Add(Minus31);
                            }
                            break;
                    }
                    PushFollow(Follow._multiplication_in_followingMultiplications6568);
                    // The operand after a sign is a whole multiplication, so "a + b / c" keeps b /
                    // c together as one child.
                    multiplication32 = multiplication();
                    PopFollow();
                    stream_multiplication.Add(multiplication32.Tree);
                    retval.Tree = root_0;
                    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                    // Nil list of [sign, multiplication]; only one of the two sign streams is
                    // non-empty.
                    root_0 = (object)adaptor.Nil();
                    {
                        while (stream_Plus.HasNext) {
                            adaptor.AddChild(root_0, stream_Plus.NextNode());
                        }
                        stream_Plus.Reset();
                        while (stream_Minus.HasNext) {
                            adaptor.AddChild(root_0, stream_Minus.NextNode());
                        }
                        stream_Minus.Reset();
                        // The operand follows its operator, matching the layout produced by
                        // followingAddition.
                        adaptor.AddChild(root_0, stream_multiplication.NextTree());
                    }
                    retval.Tree = root_0;
                    retval.Stop = input.LT(-1);
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            } catch (Antlr.Runtime.RecognitionException re) {
                ReportError(re);
                Recover(input, re);
                // On a parse error, this error node takes the place of the sign/operand pair.
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            } finally {
            }
            return retval;
        }

        /// <summary>
        /// Lowest level shown. It parses one unary operand, then any number of Mult, Div or Colon
        /// pairs, and always returns a Multiplication node. For "x * y : z", the children are unary
        /// x, Mult, unary y, Colon, unary z, so Colon sits at the same precedence as multiplication
        /// and division.
        /// </summary>
        [Antlr.Runtime.GrammarRule("multiplication")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> multiplication() {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> unary33 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> followingUnaries34 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_unary = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule unary");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_followingUnaries = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule followingUnaries");
            try {
                {
                    // The leading unary is required. Its subtree, or its error node, becomes the
                    // first child.
                    PushFollow(Follow._unary_in_multiplication6616);
                    unary33 = unary();
                    PopFollow();
                    stream_unary.Add(unary33.Tree);
                    try {
                        while (true) {
                            int alt25 = 2;
                            try {
                                int LA25_0 = input.LA(1);
                                // Mult, Div and Colon continue the chain. Plus or Minus here stop
                                // the loop so that addition can consume them.
                                if (LA25_0 == Colon || LA25_0 == Div || LA25_0 == Mult) {
                                    alt25 = 1;
                                }
                            } finally {
                            }
                            if (alt25 != 1) {
                                break;
                            }
                            PushFollow(Follow._followingUnaries_in_multiplication6618);
                            followingUnaries34 = followingUnaries();
                            PopFollow();
                            // Each pass buffers a nil list of one operator token and one unary
                            // tree.
                            stream_followingUnaries.Add(followingUnaries34.Tree);
                        }
                    } finally {
                    }
                    retval.Tree = root_0;
                    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                    root_0 = (object)adaptor.Nil();
                    object root_1 = (object)adaptor.Nil();
                    // A Multiplication root wraps even a single operand, keeping every Addition
                    // operand the same node kind.
                    root_1 = (object)adaptor.BecomeRoot((object)adaptor.Create(Multiplication, "Multiplication"), root_1);
                    adaptor.AddChild(root_1, stream_unary.NextTree());
                    // Drains the operator/operand pairs in parse order after the single leading
                    // unary.
                    while (stream_followingUnaries.HasNext) {
                        adaptor.AddChild(root_1, stream_followingUnaries.NextTree());
                    }
                    stream_followingUnaries.Reset();
                    adaptor.AddChild(root_0, root_1);
                    retval.Tree = root_0;
                    retval.Stop = input.LT(-1);
                    // Returns the Multiplication node itself instead of the nil wrapper.
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            } catch (Antlr.Runtime.RecognitionException re) {
                ReportError(re);
                Recover(input, re);
                // The error node stands in for the whole multiplication in the enclosing Addition.
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            } finally {
            }
            return retval;
        }

        /// <summary>
        /// Matches one Mult, Div or Colon and then one unary operand. It returns them as a nil list
        /// of [operator, unary] for multiplication to flatten into its children.
        /// </summary>
        [Antlr.Runtime.GrammarRule("followingUnaries")]
        private Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> followingUnaries() {
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            Antlr.Runtime.IToken Mult36 = null;
            Antlr.Runtime.IToken Div37 = null;
            Antlr.Runtime.IToken Colon38 = null;
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> unary39 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Div = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Div");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Mult = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Mult");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Colon = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token Colon");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_unary = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule unary");
            try {
                {
                    int alt26 = 3;
                    try {
                        // Single-token dispatch. Any token other than the three operators throws
                        // NoViableAltException, which is handled in this method.
                        switch (input.LA(1)) {
                            case Mult:
                                {
                                    alt26 = 1;
                                }
                                break;
                            case Div:
                                {
                                    alt26 = 2;
                                }
                                break;
                            case Colon:
                                {
                                    alt26 = 3;
                                }
                                break;
                            default:
                                throw new Antlr.Runtime.NoViableAltException("", 76, 0, input);
                        }

                    } finally {
                    }
                    switch (alt26) {
                        case 1:
                            {
                                // Consumes the operator that the lookahead switch has already
                                // confirmed.
                                Mult36 = (Antlr.Runtime.IToken)Match(input, Mult, Follow._Mult_in_followingUnaries6657);
                                stream_Mult.Add(Mult36);
                            }
                            break;
                        case 2:
                            {
                                Div37 = (Antlr.Runtime.IToken)Match(input, Div, Follow._Div_in_followingUnaries6661);
                                stream_Div.Add(Div37);
                            }
                            break;
                        case 3:
                            {
                                Colon38 = (Antlr.Runtime.IToken)Match(input, Colon, Follow._Colon_in_followingUnaries6665);
                                stream_Colon.Add(Colon38);
                            }
                            break;
                    }
                    PushFollow(Follow._unary_in_followingUnaries6668);
                    // Only a unary may follow a multiplicative operator, so the right operand
                    // binds as tightly as possible.
                    unary39 = unary();
                    PopFollow();
                    stream_unary.Add(unary39.Tree);
                    retval.Tree = root_0;
                    Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", retval != null ? retval.Tree : null);
                    // Only one of the three operator streams holds a token, so exactly one
                    // operator node is emitted ahead of the unary tree.
                    root_0 = (object)adaptor.Nil();
                    {
                        while (stream_Mult.HasNext) {
                            adaptor.AddChild(root_0, stream_Mult.NextNode());
                        }
                        stream_Mult.Reset();
                        while (stream_Div.HasNext) {
                            adaptor.AddChild(root_0, stream_Div.NextNode());
                        }
                        stream_Div.Reset();
                        while (stream_Colon.HasNext) {
                            adaptor.AddChild(root_0, stream_Colon.NextNode());
                        }
                        stream_Colon.Reset();
                        // The unary subtree goes last, completing the [operator, operand] pair.
                        adaptor.AddChild(root_0, stream_unary.NextTree());
                    }
                    retval.Tree = root_0;
                    retval.Stop = input.LT(-1);
                    retval.Tree = (object)adaptor.RulePostProcessing(root_0);
                    adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
                }
            } catch (Antlr.Runtime.RecognitionException re) {
                ReportError(re);
                Recover(input, re);
                // On failure, the error node replaces the operator/operand pair in the parent
                // Multiplication.
                retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
            } finally {
            }
            return retval;
        }
    }

}
