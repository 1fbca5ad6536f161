/*
 * Recognizes two statement forms from a token stream and turns each into an abstract syntax tree.
 * The forms are relative circular moves (circRelStatement) and point-to-point spline blocks or
 * single spline steps (ptpSplineBlockStatement). Each rule first picks an alternative with one or
 * two tokens of lookahead. It then matches tokens and calls sub-rules in grammar order, collecting
 * each matched token and subtree in a rewrite stream. Finally it assembles a new tree from those
 * streams. Both rules share the parser's input stream and tree adaptor, and catch every
 * RecognitionException themselves, handing back an error node.
 */
namespace BelneVel.Krl2.Parsing {
    public partial class KrlParser : Antlr.Runtime.Parser {
        /// <summary>
        /// Parses a relative circular move. The full form is CircRel, an auxiliary point, a comma,
        /// a target point, an optional comma-Id-addition group, an optional blending parameter, an
        /// optional literal enum and a Newline. The short form is CircRel, noPoint and a Newline.
        /// It returns a scope whose Tree has a CircRel root and whose Start and Stop tokens mark
        /// the consumed span.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("circRelStatement")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> circRelStatement() {
            // Start is taken before anything is consumed, so it is the CircRel token when the
            // input is well formed. The error path and SetTokenBoundaries both use it.
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            ((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Start = this.input.LT(1);
            // root_0 stays null until a rewrite builds a nil-rooted list. If the decision throws
            // before that, RulePostProcessing is skipped and the catch block supplies the tree
            // instead.
            object root_0 = null;
            // These hold the matched tokens. Only cr, com, com2 and nl are pushed into token
            // streams; ca feeds its own labeled stream in the rewrite.
            Antlr.Runtime.IToken ca = null;
            Antlr.Runtime.IToken cr = null;
            Antlr.Runtime.IToken com = null;
            Antlr.Runtime.IToken com2 = null;
            Antlr.Runtime.IToken nl = null;
            // These hold the scopes returned by sub-rules. The two geometricExpression results are
            // kept apart so the rewrite can tell the auxiliary point from the target point.
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> geometricExpression8 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> geometricExpression9 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> addition10 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> blendingParameter11 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> litEnum12 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> noPoint13 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            // Each rewrite stream gathers the elements of one kind in the order they were matched.
            // The tree builder later pulls them out in that order.
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_CircRel = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token CircRel");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Comma = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token Comma");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Id = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token Id");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token Newline");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_blendingParameter = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule blendingParameter");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_litEnum = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule litEnum");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_geometricExpression = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule geometricExpression");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_noPoint = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule noPoint");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_addition = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule addition");
            try {
                try {
                    // Alternative 2 is the default, but it is only used if the second token is
                    // ExclamationMark. Every other case either sets 1 or throws.
                    int alt2 = 2;
                    int LA2_0 = this.input.LA(1);
                    if ((LA2_0 == CircRel)) {
                        int LA2_1 = this.input.LA(2);
                        // After CircRel, a curly bracket or an identifier starts a geometric
                        // expression, which selects the full form. For example, CircRel followed
                        // by Id gives alt2 = 1.
                        if (((LA2_1 == BracketCurlyLeft) 
                                    || (LA2_1 == Id))) {
                            alt2 = 1;
                        }
                        else if ((LA2_1 == ExclamationMark)) {
                            // An ExclamationMark after CircRel selects the short form, which is
                            // parsed by noPoint instead of two geometric expressions.
                            alt2 = 2;
                        }
                        else {
                            // If CircRel is followed by any other token, no alternative fits. The
                            // exception is caught by this method's own catch block, which reports
                            // it and recovers.
                            throw new Antlr.Runtime.NoViableAltException("", 131, 1, this.input);
                        }
                    }
                    else {
                        // The first token is not CircRel, so this rule cannot start here. The
                        // failure goes to the same catch block.
                        throw new Antlr.Runtime.NoViableAltException("", 131, 0, this.input);
                    }
                    // By this point the decision has fully validated the first one or two tokens.
                    // Each case still calls Match on CircRel so that the token is consumed and
                    // recorded.
                    switch (alt2) {
                        case 1:
                            // Parsing\\Krl.g:270:4: cr= CircRel geometricExpression com= Comma geometricExpression ( com2= Comma ca= Id addition )? ( blendingParameter )? (litEnum)? nl= Newline
                            {
                                // Match consumes CircRel and gives back the token. The follow set
                                // passed with it is used for error recovery if the token is
                                // missing.
                                cr = ((Antlr.Runtime.IToken)(this.Match(this.input, CircRel, Follow._CircRel_in_circRelStatement8911)));
                                stream_CircRel.Add(cr);
                                // PushFollow makes the tokens that may follow this call visible to
                                // recovery inside geometricExpression. PopFollow must run
                                // afterwards so the follow stack stays balanced.
                                this.PushFollow(Follow._geometricExpression_in_circRelStatement8915);
                                geometricExpression8 = this.geometricExpression();
                                this.PopFollow();
                                // The first geometric expression goes into the shared stream. The
                                // rewrite reads it through stream_helpPoint, though.
                                stream_geometricExpression.Add(geometricExpression8.Tree);
                                // This comma separates the auxiliary point from the target point.
                                // It is matched and recorded, but the rewrite leaves it out of the
                                // tree.
                                com = ((Antlr.Runtime.IToken)(this.Match(this.input, Comma, Follow._Comma_in_circRelStatement8917)));
                                stream_Comma.Add(com);
                                this.PushFollow(Follow._geometricExpression_in_circRelStatement8921);
                                geometricExpression9 = this.geometricExpression();
                                this.PopFollow();
                                stream_geometricExpression.Add(geometricExpression9.Tree);
                                // The optional group needs only one token of lookahead: a Comma
                                // after the target point means the group is present. Any other
                                // token skips it.
                                int alt3 = 2;
                                try {
                                    int LA3_0 = this.input.LA(1);
                                    if ((LA3_0 == Comma)) {
                                        alt3 = 1;
                                    }
                                } finally {
                                }
                                if ((alt3 == 1)) {
                                    // Parsing\\Krl.g:270:42: com2= Comma ca= Id addition
                                    {
                                        // The group has to be complete once its comma is seen. A
                                        // missing Id or addition throws a RecognitionException,
                                        // which ends the whole rule in the catch block.
                                        com2 = ((Antlr.Runtime.IToken)(this.Match(this.input, Comma, Follow._Comma_in_circRelStatement8924)));
                                        stream_Comma.Add(com2);
                                        ca = ((Antlr.Runtime.IToken)(this.Match(this.input, Id, Follow._Id_in_circRelStatement8928)));
                                        stream_Id.Add(ca);
                                        this.PushFollow(Follow._addition_in_circRelStatement8930);
                                        addition10 = this.addition();
                                        this.PopFollow();
                                        stream_addition.Add(addition10.Tree);
                                    }
                                }
                                // Blending parameters are detected by a token-type range check
                                // from CApx to CVel inclusive. Any token type inside that numeric
                                // range starts blendingParameter.
                                int alt4 = 2;
                                try {
                                    int LA4_0 = this.input.LA(1);
                                    if (((LA4_0 >= CApx) 
                                                && (LA4_0 <= CVel))) {
                                        alt4 = 1;
                                    }
                                } finally {
                                }
                                if ((alt4 == 1)) {
                                    // Parsing\\Krl.g:270:72: blendingParameter
                                    {
                                        this.PushFollow(Follow._blendingParameter_in_circRelStatement8934);
                                        blendingParameter11 = this.blendingParameter();
                                        this.PopFollow();
                                        stream_blendingParameter.Add(blendingParameter11.Tree);
                                    }
                                }
                                // An NrSign token after the optional parts starts a literal enum.
                                // Without one, the parser goes straight to the closing Newline.
                                int alt5 = 2;
                                try {
                                    int LA5_0 = this.input.LA(1);
                                    if ((LA5_0 == NrSign)) {
                                        alt5 = 1;
                                    }
                                } finally {
                                }
                                if ((alt5 == 1)) {
                                    // Parsing\\Krl.g:271:10: litEnum
                                    {
                                        this.PushFollow(Follow._litEnum_in_circRelStatement8937);
                                        litEnum12 = this.litEnum();
                                        this.PopFollow();
                                        stream_litEnum.Add(litEnum12.Tree);
                                    }
                                }
                                // The statement has to end with a Newline. That token becomes the
                                // last child of the CircRel node.
                                nl = ((Antlr.Runtime.IToken)(this.Match(this.input, Newline, Follow._Newline_in_circRelStatement8940)));
                                stream_Newline.Add(nl);
                                // AST REWRITE
                                // elements:          geometricExpression, geometricExpression, blendingParameter, addition, Newline, litEnum, CircRel, ca
                                // token labels:      
                                // rule labels:       retval
                                // token list labels: 
                                // rule list labels:  
                                // wildcard labels: 
                                retval.Tree = root_0;
                                // The ca stream is empty when the optional group was skipped.
                                // HasNext is then false and no Id child is added.
                                Antlr.Runtime.Tree.RewriteRuleTokenStream stream_ca = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token ca", ca);
                                // These rewrite streams are built from the two saved subtrees, so
                                // the first expression becomes the help point and the second
                                // becomes the target. Either one is null only if its sub-rule
                                // never ran.
                                Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_helpPoint = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule helpPoint", ((geometricExpression8 != null)
                                            ? geometricExpression8.Tree
                                            : null));
                                Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_point = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule point", ((geometricExpression9 != null)
                                            ? geometricExpression9.Tree
                                            : null));
                                Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", ((retval != null)
                                            ? retval.Tree
                                            : null));
                                // adaptor.Nil() creates a list root that has no token.
                                // RulePostProcessing later collapses it, leaving the single
                                // CircRel subtree as the rule result.
                                root_0 = ((object)(adaptor.Nil()));
                                {
                                    object root_1 = ((object)(adaptor.Nil()));
                                    // BecomeRoot makes the matched CircRel token the parent node.
                                    // Every following child is attached under it.
                                    root_1 = ((object)(adaptor.BecomeRoot(((Antlr.Runtime.Tree.ITree)(stream_CircRel.NextNode())), root_1)));
                                    {
                                        object root_2 = ((object)(adaptor.Nil()));
                                        // An imaginary CircHelpPoint node is created from a token
                                        // type with no source token. It wraps the help point so
                                        // the auxiliary point stays apart from the target point,
                                        // which is added directly.
                                        root_2 = ((object)(adaptor.BecomeRoot(((object)(adaptor.Create(CircHelpPoint, "CircHelpPoint"))), root_2)));
                                        adaptor.AddChild(root_2, stream_helpPoint.NextTree());
                                        adaptor.AddChild(root_1, root_2);
                                    }
                                    // The target point comes right after the wrapped help point.
                                    // For CircRel, help, comma, target and Newline, the tree is
                                    // CircRel with the children CircHelpPoint(help), target and
                                    // Newline.
                                    adaptor.AddChild(root_1, stream_point.NextTree());
                                    // The Id and the addition were only matched together, so they
                                    // are either both added or both skipped. The Id is placed
                                    // before the addition.
                                    if (stream_ca.HasNext) {
                                        adaptor.AddChild(root_1, stream_ca.NextNode());
                                    }
                                    // Reset rewinds the stream's cursor after the optional read.
                                    // The blending parameter and literal enum that follow are
                                    // handled the same way.
                                    stream_ca.Reset();
                                    if (stream_addition.HasNext) {
                                        adaptor.AddChild(root_1, stream_addition.NextTree());
                                    }
                                    stream_addition.Reset();
                                    if (stream_blendingParameter.HasNext) {
                                        adaptor.AddChild(root_1, stream_blendingParameter.NextTree());
                                    }
                                    stream_blendingParameter.Reset();
                                    if (stream_litEnum.HasNext) {
                                        adaptor.AddChild(root_1, stream_litEnum.NextTree());
                                    }
                                    stream_litEnum.Reset();
                                    // The Newline stream always holds exactly one token at this
                                    // point, because Match either succeeded or threw before the
                                    // rewrite.
                                    adaptor.AddChild(root_1, stream_Newline.NextNode());
                                    adaptor.AddChild(root_0, root_1);
                                }
                                // retval.Tree briefly points to the nil list. The shared code
                                // after the switch replaces it with the post-processed tree.
                                retval.Tree = root_0;
                            }
                            break;
                        // Short form: no points and no optional parts. The tree is just CircRel
                        // with noPoint and Newline as its children.
                        case 2:
                            // Parsing\\Krl.g:272:4: cr= CircRel noPoint nl= Newline
                            {
                                // The decision has already checked that the token after CircRel is
                                // ExclamationMark. noPoint takes over from there.
                                cr = ((Antlr.Runtime.IToken)(this.Match(this.input, CircRel, Follow._CircRel_in_circRelStatement8986)));
                                stream_CircRel.Add(cr);
                                this.PushFollow(Follow._noPoint_in_circRelStatement8988);
                                noPoint13 = this.noPoint();
                                this.PopFollow();
                                stream_noPoint.Add(noPoint13.Tree);
                                nl = ((Antlr.Runtime.IToken)(this.Match(this.input, Newline, Follow._Newline_in_circRelStatement8990)));
                                stream_Newline.Add(nl);
                                // AST REWRITE
                                // elements:          noPoint, CircRel, Newline
                                // token labels:      
                                // rule labels:       retval
                                // token list labels: 
                                // rule list labels:  
                                // wildcard labels: 
                                retval.Tree = root_0;
                                Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_retval = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(adaptor, "rule retval", ((retval != null)
                                            ? retval.Tree
                                            : null));
                                root_0 = ((object)(adaptor.Nil()));
                                {
                                    object root_1 = ((object)(adaptor.Nil()));
                                    // The structure mirrors the full form without the
                                    // CircHelpPoint wrapper. noPoint's subtree is the first child.
                                    root_1 = ((object)(adaptor.BecomeRoot(((Antlr.Runtime.Tree.ITree)(stream_CircRel.NextNode())), root_1)));
                                    adaptor.AddChild(root_1, stream_noPoint.NextTree());
                                    adaptor.AddChild(root_1, stream_Newline.NextNode());
                                    adaptor.AddChild(root_0, root_1);
                                }
                                retval.Tree = root_0;
                            }
                            break;
                    }
                    ((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Stop = this.input.LT(-1);
                    // Stop is the last consumed token, which is the Newline on success.
                    // RulePostProcessing turns the nil root with a single child into that child.
                    retval.Tree = ((object)(adaptor.RulePostProcessing(root_0)));
                    // Records the start and stop token span on the resulting tree so later
                    // consumers can map nodes back to the source text.
                    adaptor.SetTokenBoundaries(retval.Tree, ((Antlr.Runtime.IToken)(((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Start)), ((Antlr.Runtime.IToken)(((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Stop)));
                } catch (Antlr.Runtime.RecognitionException re) {
                    // This covers both the NoViableAltException from the decision and failures
                    // from Match or from sub-rules. The error is reported instead of being thrown
                    // to the caller.
                    this.ReportError(re);
                    this.Recover(this.input, re);
                    // After Recover skips tokens, the tree becomes an error node covering the span
                    // from Start to the last consumed token. It replaces whatever partial tree
                    // existed.
                    retval.Tree = ((object)(adaptor.ErrorNode(this.input, ((Antlr.Runtime.IToken)(((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Start)), this.input.LT(-1), re)));
                } finally {
                }
            } finally {
            }
            // The scope is returned on both success and failure. Callers tell a failure apart by
            // the error node in Tree, not by an exception.
            return retval;
        }
        /// <summary>
        /// Parses one of three forms. The first is a Ptp_Spline block that holds any number of
        /// command statements and is closed by EndSpline. The second is a single SPtp step to a
        /// geometric expression. The third is an SPtp step in noPoint form. Each form may carry a
        /// withStmt and a single blending parameter.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("ptpSplineBlockStatement")]
        public Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> ptpSplineBlockStatement() {
            // Start marks the first token of whichever alternative is chosen. It is used for the
            // token span and for the error node.
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> retval = new Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>();
            ((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Start = this.input.LT(1);
            object root_0 = null;
            // behindSpline and behindEndSpline are the Newlines after the block header and after
            // EndSpline. They get labeled streams so each Newline ends up under a different parent
            // node.
            Antlr.Runtime.IToken behindSpline = null;
            Antlr.Runtime.IToken ptpSpline = null;
            Antlr.Runtime.IToken behindEndSpline = null;
            Antlr.Runtime.IToken endSpline = null;
            Antlr.Runtime.IToken sptp2 = null;
            Antlr.Runtime.IToken sptp3 = null;
            Antlr.Runtime.IToken nl2 = null;
            Antlr.Runtime.IToken nl3 = null;
            // Each optional sub-rule has its own result variable per alternative, although only
            // one alternative runs per call.
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> withStmt14 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> singleBlendingParameter17 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> splinePtpCommandStmt18 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> withStmt19 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> singleBlendingParameter20 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> geometricExpression21 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> noPoint25 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> withStmt26 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken> singleBlendingParameter27 = default(Antlr.Runtime.AstParserRuleReturnScope<object, Antlr.Runtime.IToken>);
            // The Newline stream gathers every Newline matched by the chosen alternative. The
            // block form reads its Newlines through labeled streams instead.
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Newline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token Newline");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_Ptp_Spline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token Ptp_Spline");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_EndSpline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token EndSpline");
            Antlr.Runtime.Tree.RewriteRuleTokenStream stream_SPtp = new Antlr.Runtime.Tree.RewriteRuleTokenStream(this.adaptor, "token SPtp");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_splinePtpCommandStmt = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule splinePtpCommandStmt");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_withStmt = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule withStmt");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_singleBlendingParameter = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule singleBlendingParameter");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_geometricExpression = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule geometricExpression");
            Antlr.Runtime.Tree.RewriteRuleSubtreeStream stream_noPoint = new Antlr.Runtime.Tree.RewriteRuleSubtreeStream(this.adaptor, "rule noPoint");
            try {
                try {
                    // The decision needs two tokens only for SPtp. Ptp_Spline alone selects the
                    // block form.
                    int alt14 = 3;
                    try {
                        int LA14_0 = this.input.LA(1);
                        // Ptp_Spline at the start always means the block form. No second-token
                        // check is made.
                        if ((LA14_0 == Ptp_Spline)) {
                            alt14 = 1;
                        }
                        else if ((LA14_0 == SPtp)) {
                            // For SPtp, the second token chooses between the point form and the
                            // noPoint form, just as CircRel does in the other rule.
                            int LA14_2 = this.input.LA(2);
                            // A curly bracket or an identifier starts a geometric expression,
                            // which gives alternative 2. For example, SPtp followed by
                            // BracketCurlyLeft gives alt14 = 2.
                            if (((LA14_2 == BracketCurlyLeft) 
                                        || (LA14_2 == Id))) {
                                alt14 = 2;
                            }
                            else if ((LA14_2 == ExclamationMark)) {
                                alt14 = 3;
                            }
                            else {
                                // SPtp followed by any token other than BracketCurlyLeft, Id or
                                // ExclamationMark fits no alternative. The catch block handles it.
                                throw new Antlr.Runtime.NoViableAltException("", 139, 2, this.input);
                            }
                        }
                        else {
                            // Tokens other than Ptp_Spline or SPtp cannot start this rule. The
                            // failure is reported through the catch block.
                            throw new Antlr.Runtime.NoViableAltException("", 139, 0, this.input);
                        }
                    } finally {
                    }
                    // The cases differ in their root: the imaginary SplinePtp node for the block,
                    // and the SPtp token for the two single-step forms.
                    switch (alt14) {
                        case 1:
                            // Parsing\\Krl.g:260:4: Ptp_Spline ( withStmt )? behindSpline= Newline ( splinePtpCommandStmt )* EndSpline ( singleBlendingParameter )? behindEndSpline= Newline
                            {
                                // The Ptp_Spline token is matched and stored but never placed in
                                // the tree. The imaginary SplinePtp node stands in for the block
                                // instead.
                                ptpSpline = ((Antlr.Runtime.IToken)(this.Match(this.input, Ptp_Spline, Follow._Ptp_Spline_in_ptpSplineBlockStatement9018)));
                                stream_Ptp_Spline.Add(ptpSpline);
                                // An identifier right after the header starts withStmt. Any other
                                // token leaves it out, and the header Newline must follow.
                                int alt6 = 2;
                                try {
                                    int LA6_0 = this.input.LA(1);
                                    if ((LA6_0 == Id)) {
                                        alt6 = 1;
                                    }
                                } finally {
                                }
                                if ((alt6 == 1)) {
                                    // Parsing\\Krl.g:260:28: withStmt
                                    {
                                        this.PushFollow(Follow._withStmt_in_ptpSplineBlockStatement9020);
                                        withStmt14 = this.withStmt();
                                        this.PopFollow();
                                        stream_withStmt.Add(withStmt14.Tree);
                                    }
                                }
                                // This Newline closes the header line. It goes into the tree as a
                                // direct child of SplinePtp, after the optional withStmt.
                                behindSpline = ((Antlr.Runtime.IToken)(this.Match(this.input, Newline, Follow._Newline_in_ptpSplineBlockStatement9025)));
                                stream_Newline.Add(behindSpline);
                                // The block body loops zero or more times. Each pass parses one
                                // splinePtpCommandStmt, and the loop stops at the first token
                                // outside the start set.
                                for (;;) {
                                    int alt10 = 2;
                                    try {
                                        int LA10_0 = this.input.LA(1);
                                        // The start set is a mix of range checks and single token
                                        // types, including Newline and two numeric types. A range
                                        // check only matches the token types whose numeric values
                                        // lie between its two bounds.
                                        if (((LA10_0 >= ConstVelEnd) 
                                                    && (LA10_0 <= ConstVelStart)) 
                                                    || (LA10_0 == Newline) 
                                                    || (LA10_0 == 226) 
                                                    || (LA10_0 == 228) 
                                                    || ((LA10_0 >= SPlRel) 
                                                    && (LA10_0 <= SPtpRel)) 
                                                    || (LA10_0 == Stop) 
                                                    || ((LA10_0 >= TimeBlockEnd) 
                                                    && (LA10_0 <= TimeBlockStart)) 
                                                    || (LA10_0 == Trigger)) {
                                            alt10 = 1;
                                        }
                                    } finally {
                                    }
                                    if ((alt10 == 1)) {
                                        // Parsing\\Krl.g:260:80: splinePtpCommandStmt
                                        {
                                            this.PushFollow(Follow._splinePtpCommandStmt_in_ptpSplineBlockStatement9028);
                                            splinePtpCommandStmt18 = this.splinePtpCommandStmt();
                                            this.PopFollow();
                                            stream_splinePtpCommandStmt.Add(splinePtpCommandStmt18.Tree);
                                        }
                                    }
                                    else {
                                        // Leaving the loop does not check the current token. If it
                                        // is not EndSpline, the following Match fails and the rule
                                        // recovers in the catch block.
                                        break;
                                    }

                                }

                                // EndSpline closes the body. It becomes the root of a small
                                // subtree that also holds the Newline after it.
                                endSpline = ((Antlr.Runtime.IToken)(this.Match(this.input, EndSpline, Follow._EndSpline_in_ptpSplineBlockStatement9031)));
                                stream_EndSpline.Add(endSpline);
                                // The optional blending parameter after EndSpline uses the same
                                // CApx to CVel range check as in circRelStatement, but it parses
                                // singleBlendingParameter.
                                int alt11 = 2;
                                try {
                                    int LA11_0 = this.input.LA(1);
                                    if (((LA11_0 >= CApx) 
                                                && (LA11_0 <= CVel))) {
                                        alt11 = 1;
                                    }
                                } finally {
                                }
                                if ((alt11 == 1)) {
                                    // Parsing\\Krl.g:260:110: singleBlendingParameter
                                    {
                                        this.PushFollow(Follow._singleBlendingParameter_in_ptpSplineBlockStatement9033);
                                        singleBlendingParameter17 = this.singleBlendingParameter();
                                        this.PopFollow();
                                        stream_singleBlendingParameter.Add(singleBlendingParameter17.Tree);
                                    }
                                }
                                // The Newline after EndSpline is recorded separately from the
                                // header Newline, so the rewrite can attach it under EndSpline.
                                behindEndSpline = ((Antlr.Runtime.IToken)(this.Match(this.input, Newline, Follow._Newline_in_ptpSplineBlockStatement9038)));
                                stream_Newline.Add(behindEndSpline);
                                // AST REWRITE
                                // elements:          singleBlendingParameter, EndSpline, splinePtpCommandStmt, withStmt
                                // token labels:      behindSpline, behindEndSpline
                                // rule labels:       
                                // token list labels: 
                                // rule list labels:  
                                // wildcard labels: 
                                retval.Tree = root_0;
                                // The labeled streams each wrap one known token, so NextNode
                                // cannot take the wrong Newline out of the shared stream.
                                Antlr.Runtime.Tree.RewriteRuleTokenStream stream_behindSpline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token behindSpline", behindSpline);
                                Antlr.Runtime.Tree.RewriteRuleTokenStream stream_behindEndSpline = new Antlr.Runtime.Tree.RewriteRuleTokenStream(adaptor, "token behindEndSpline", behindEndSpline);
                                // The block tree is SplinePtp with these children: withStmt?, the
                                // header Newline, the command statements, the blending parameter?,
                                // and an EndSpline subtree holding its Newline.
                                root_0 = ((object)(adaptor.Nil()));
                                {
                                    object root_1 = ((object)(adaptor.Nil()));
                                    // Create builds a SplinePtp node from a token type and text
                                    // without a source token. It serves as the root of the block's
                                    // tree.
                                    root_1 = ((object)(adaptor.BecomeRoot(((object)(adaptor.Create(SplinePtp, "SplinePtp"))), root_1)));
                                    if (stream_withStmt.HasNext) {
                                        adaptor.AddChild(root_1, stream_withStmt.NextTree());
                                    }
                                    stream_withStmt.Reset();
                                    // The header Newline always exists at this point, because
                                    // Match consumed it before the body loop.
                                    adaptor.AddChild(root_1, stream_behindSpline.NextNode());
                                    // Every collected command statement is added in source order.
                                    // With zero statements the loop body never runs, and the
                                    // Newline is followed directly by the optional parameter or by
                                    // EndSpline.
                                    while (stream_splinePtpCommandStmt.HasNext) {
                                        adaptor.AddChild(root_1, stream_splinePtpCommandStmt.NextTree());
                                    }
                                    stream_splinePtpCommandStmt.Reset();
                                    if (stream_singleBlendingParameter.HasNext) {
                                        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());
                                    }
                                    stream_singleBlendingParameter.Reset();
                                    {
                                        // EndSpline becomes the root of a nested subtree whose
                                        // only child is the Newline after it. That subtree is the
                                        // last child of SplinePtp.
                                        object root_2 = ((object)(adaptor.Nil()));
                                        root_2 = ((object)(adaptor.BecomeRoot(((Antlr.Runtime.Tree.ITree)(stream_EndSpline.NextNode())), root_2)));
                                        adaptor.AddChild(root_2, stream_behindEndSpline.NextNode());
                                        adaptor.AddChild(root_1, root_2);
                                    }
                                    // SplinePtp is the single child of the nil root, so
                                    // post-processing turns it into the rule's result tree.
                                    adaptor.AddChild(root_0, root_1);
                                }
                                retval.Tree = root_0;
                            }
                            break;
                        // Single step to a geometric target: SPtp, the expression, an optional
                        // withStmt, an optional blending parameter, then Newline. The tree root is
                        // the SPtp token itself.
                        case 2:
                            // Parsing\\Krl.g:261:4: sptp= SPtp geometricExpression ( withStmt )? ( singleBlendingParameter )? nl= Newline
                            {
                                // The decision has already seen a curly bracket or an identifier
                                // after SPtp, so geometricExpression is expected next.
                                sptp2 = ((Antlr.Runtime.IToken)(this.Match(this.input, SPtp, Follow._SPtp_in_ptpSplineBlockStatement9083)));
                                stream_SPtp.Add(sptp2);
                                this.PushFollow(Follow._geometricExpression_in_ptpSplineBlockStatement9085);
                                geometricExpression21 = this.geometricExpression();
                                this.PopFollow();
                                stream_geometricExpression.Add(geometricExpression21.Tree);
                                // An identifier after the expression starts withStmt. The
                                // expression must end before that identifier for this check to
                                // make sense.
                                int alt12 = 2;
                                try {
                                    int LA12_0 = this.input.LA(1);
                                    if ((LA12_0 == Id)) {
                                        alt12 = 1;
                                    }
                                } finally {
                                }
                                if ((alt12 == 1)) {
                                    // Parsing\\Krl.g:261:32: withStmt
                                    {
                                        this.PushFollow(Follow._withStmt_in_ptpSplineBlockStatement9087);
                                        withStmt19 = this.withStmt();
                                        this.PopFollow();
                                        stream_withStmt.Add(withStmt19.Tree);
                                    }
                                }
                                // The blending check runs after the optional withStmt, so the
                                // order in the source must be expression, withStmt, then blending
                                // parameter.
                                int alt13 = 2;
                                try {
                                    int LA13_0 = this.input.LA(1);
                                    if (((LA13_0 >= CApx) 
                                                && (LA13_0 <= CVel))) {
                                        alt13 = 1;
                                    }
                                } finally {
                                }
                                if ((alt13 == 1)) {
                                    // Parsing\\Krl.g:261:62: singleBlendingParameter
                                    {
                                        this.PushFollow(Follow._singleBlendingParameter_in_ptpSplineBlockStatement9090);
                                        singleBlendingParameter20 = this.singleBlendingParameter();
                                        this.PopFollow();
                                        stream_singleBlendingParameter.Add(singleBlendingParameter20.Tree);
                                    }
                                }
                                // The closing Newline becomes the last child of SPtp.
                                nl2 = ((Antlr.Runtime.IToken)(this.Match(this.input, Newline, Follow._Newline_in_ptpSplineBlockStatement9093)));
                                stream_Newline.Add(nl2);
                                // AST REWRITE
                                // elements:          withStmt, geometricExpression, singleBlendingParameter, SPtp, Newline
                                // token labels:      
                                // rule labels:       
                                // token list labels: 
                                // rule list labels:  
                                // wildcard labels: 
                                retval.Tree = root_0;
                                // The rewrite keeps the matched order: expression, then withStmt?
                                // and singleBlendingParameter?, then Newline. For SPtp with an
                                // expression and a Newline, that gives SPtp(expression, Newline).
                                root_0 = ((object)(adaptor.Nil()));
                                {
                                    object root_1 = ((object)(adaptor.Nil()));
                                    // The matched SPtp token itself becomes the root node, unlike
                                    // in the block form, which uses an imaginary root.
                                    root_1 = ((object)(adaptor.BecomeRoot(((Antlr.Runtime.Tree.ITree)(stream_SPtp.NextNode())), root_1)));
                                    adaptor.AddChild(root_1, stream_geometricExpression.NextTree());
                                    if (stream_withStmt.HasNext) {
                                        adaptor.AddChild(root_1, stream_withStmt.NextTree());
                                    }
                                    stream_withStmt.Reset();
                                    if (stream_singleBlendingParameter.HasNext) {
                                        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());
                                    }
                                    stream_singleBlendingParameter.Reset();
                                    adaptor.AddChild(root_1, stream_Newline.NextNode());
                                    adaptor.AddChild(root_0, root_1);
                                }
                                retval.Tree = root_0;
                            }
                            break;
                        // Single step in noPoint form. It is chosen when ExclamationMark follows
                        // SPtp, and it otherwise has the same optional parts as alternative 2.
                        case 3:
                            // Parsing\\Krl.g:262:4: sptp= SPtp noPoint ( withStmt )? ( singleBlendingParameter )? nl= Newline
                            {
                                // noPoint takes the place of the geometric expression and handles
                                // the tokens starting at the ExclamationMark.
                                sptp3 = ((Antlr.Runtime.IToken)(this.Match(this.input, SPtp, Follow._SPtp_in_ptpSplineBlockStatement9115)));
                                stream_SPtp.Add(sptp3);
                                this.PushFollow(Follow._noPoint_in_ptpSplineBlockStatement9117);
                                noPoint25 = this.noPoint();
                                this.PopFollow();
                                stream_noPoint.Add(noPoint25.Tree);
                                // The withStmt and blending checks repeat those of alternative 2,
                                // using the same lookahead tokens.
                                int alt15 = 2;
                                try {
                                    int LA15_0 = this.input.LA(1);
                                    if ((LA15_0 == Id)) {
                                        alt15 = 1;
                                    }
                                } finally {
                                }
                                if ((alt15 == 1)) {
                                    // Parsing\\Krl.g:262:23: withStmt
                                    {
                                        this.PushFollow(Follow._withStmt_in_ptpSplineBlockStatement9119);
                                        withStmt26 = this.withStmt();
                                        this.PopFollow();
                                        stream_withStmt.Add(withStmt26.Tree);
                                    }
                                }
                                // The same CApx to CVel range decides whether
                                // singleBlendingParameter is parsed before the closing Newline.
                                int alt16 = 2;
                                try {
                                    int LA16_0 = this.input.LA(1);
                                    if (((LA16_0 >= CApx) 
                                                && (LA16_0 <= CVel))) {
                                        alt16 = 1;
                                    }
                                } finally {
                                }
                                if ((alt16 == 1)) {
                                    // Parsing\\Krl.g:262:53: singleBlendingParameter
                                    {
                                        this.PushFollow(Follow._singleBlendingParameter_in_ptpSplineBlockStatement9122);
                                        singleBlendingParameter27 = this.singleBlendingParameter();
                                        this.PopFollow();
                                        stream_singleBlendingParameter.Add(singleBlendingParameter27.Tree);
                                    }
                                }
                                // The closing Newline is required. If it is missing, the rule ends
                                // in the catch block.
                                nl3 = ((Antlr.Runtime.IToken)(this.Match(this.input, Newline, Follow._Newline_in_ptpSplineBlockStatement9125)));
                                stream_Newline.Add(nl3);
                                // AST REWRITE
                                // elements:          singleBlendingParameter, noPoint, withStmt, Newline, SPtp
                                // token labels:      
                                // rule labels:       
                                // token list labels: 
                                // rule list labels:  
                                // wildcard labels: 
                                retval.Tree = root_0;
                                root_0 = ((object)(adaptor.Nil()));
                                {
                                    object root_1 = ((object)(adaptor.Nil()));
                                    // The tree matches alternative 2 except that the first child
                                    // is the noPoint subtree instead of a geometric expression.
                                    root_1 = ((object)(adaptor.BecomeRoot(((Antlr.Runtime.Tree.ITree)(stream_SPtp.NextNode())), root_1)));
                                    adaptor.AddChild(root_1, stream_noPoint.NextTree());
                                    if (stream_withStmt.HasNext) {
                                        adaptor.AddChild(root_1, stream_withStmt.NextTree());
                                    }
                                    stream_withStmt.Reset();
                                    if (stream_singleBlendingParameter.HasNext) {
                                        adaptor.AddChild(root_1, stream_singleBlendingParameter.NextTree());
                                    }
                                    stream_singleBlendingParameter.Reset();
                                    adaptor.AddChild(root_1, stream_Newline.NextNode());
                                    adaptor.AddChild(root_0, root_1);
                                }
                                retval.Tree = root_0;
                            }
                            break;
                    }
                    ((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Stop = this.input.LT(-1);
                    // This step is shared by all three alternatives. The nil root holding one
                    // child collapses into that child, so the result is SplinePtp or SPtp.
                    retval.Tree = ((object)(adaptor.RulePostProcessing(root_0)));
                    // Sets the tree's token span from Start to Stop. For the block form, that runs
                    // from Ptp_Spline to the Newline after EndSpline.
                    adaptor.SetTokenBoundaries(retval.Tree, ((Antlr.Runtime.IToken)(((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Start)), ((Antlr.Runtime.IToken)(((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Stop)));
                } catch (Antlr.Runtime.RecognitionException re) {
                    // Failures from the decision, from Match or from any sub-rule, including the
                    // body loop's command statements, all end here and are reported without being
                    // thrown to the caller.
                    this.ReportError(re);
                    this.Recover(this.input, re);
                    // The error node covers the tokens from Start to the last one Recover left
                    // consumed, and it replaces any partly built tree.
                    retval.Tree = ((object)(adaptor.ErrorNode(this.input, ((Antlr.Runtime.IToken)(((Antlr.Runtime.ParserRuleReturnScope<Antlr.Runtime.IToken>)(retval)).Start)), this.input.LT(-1), re)));
                } finally {
                }
            } finally {
            }
            // The scope is returned whether parsing succeeded or failed. The caller tells them
            // apart by whether Tree is an error node.
            return retval;
        }
    }
}
