/*
 * Turns KRL interrupt syntax from a token stream into AST nodes using the ANTLR 3 runtime. onKey
 * and offKey each accept one identifier whose text is On or Off, ignoring case; interruptStmt and
 * interruptDecl match longer keyword sequences and then rebuild the matched pieces into a new
 * tree. Each rule records its start and stop tokens, collects matched tokens and subtrees in
 * rewrite streams, and builds the output tree from those streams. Before each nested rule call,
 * the rule pushes the follow set for that call site and pops it afterwards, which lets error
 * recovery know what may come next. A RecognitionException never escapes: the rule reports it,
 * resyncs the input and returns an error node in place of the tree.
 */
using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser : Parser
    {
        /// <summary>
        /// The predicate runs before any token is consumed, so input such as "on" or "ON" passes.
        /// "Onx" fails, because Equals compares the whole token text.
        /// </summary>
        [GrammarRule("onKey")]
        private AstParserRuleReturnScope<object, IToken> onKey()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root = null;
            IToken idToken = null;
            object idNode = null;
            try
            {
                root = this.adaptor.Nil();
                // Only the text of the lookahead is checked, not its type. A non-Id token whose
                // text is On passes here and then fails in the Match below with a mismatch error.
                if (!this.input.LT(1).Text.Equals("On", StringComparison.InvariantCultureIgnoreCase))
                    throw new FailedPredicateException(this.input, "onKey", "((IToken)input.LT(1)).Text.Equals(\"On\", StringComparison.InvariantCultureIgnoreCase)");
                // Match consumes the token and returns it; the follow set lets the runtime try
                // single-token insertion or deletion before throwing.
                idToken = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_onKey9666);
                idNode = this.adaptor.Create(idToken);
                this.adaptor.AddChild(root, idNode);
                // LT(-1) is the last consumed token, so Stop is the Id token itself.
                retval.Stop = this.input.LT(-1);
                // A nil root with exactly one child collapses to that child, so callers receive
                // the bare Id node, not a list wrapper.
                retval.Tree = this.adaptor.RulePostProcessing(root);
                this.adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException ex)
            {
                // Recover skips tokens until one in the current follow set. The error node spans
                // from Start to whatever was consumed before the failure, so callers always get a
                // tree and never see the exception.
                this.ReportError(ex);
                this.Recover(this.input, ex);
                retval.Tree = this.adaptor.ErrorNode(this.input, retval.Start, this.input.LT(-1), ex);
            }
            return retval;
        }

        /// <summary>
        /// Mirrors onKey, except the predicate requires the identifier text to be Off in any letter
        /// case.
        /// </summary>
        [GrammarRule("offKey")]
        private AstParserRuleReturnScope<object, IToken> offKey()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root = null;
            IToken idToken = null;
            object idNode = null;
            try
            {
                root = this.adaptor.Nil();
                if (!this.input.LT(1).Text.Equals("Off", StringComparison.InvariantCultureIgnoreCase))
                    throw new FailedPredicateException(this.input, "offKey", "((IToken)input.LT(1)).Text.Equals(\"Off\", StringComparison.InvariantCultureIgnoreCase)");
                idToken = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_offKey9676);
                idNode = this.adaptor.Create(idToken);
                this.adaptor.AddChild(root, idNode);
                retval.Stop = this.input.LT(-1);
                retval.Tree = this.adaptor.RulePostProcessing(root);
                this.adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException ex)
            {
                this.ReportError(ex);
                this.Recover(this.input, ex);
                retval.Tree = this.adaptor.ErrorNode(this.input, retval.Start, this.input.LT(-1), ex);
            }
            return retval;
        }

        /// <summary>
        /// Parses Interrupt, an identifier, an optional arithmetic expression and a required
        /// Newline. It returns a tree rooted at the Interrupt token, whose children are the Id, the
        /// expression if present, and the Newline.
        /// </summary>
        [GrammarRule("interruptStmt")]
        private AstParserRuleReturnScope<object, IToken> interruptStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root = null;
            IToken idToken = null;
            IToken interruptToken = null;
            IToken newlineToken = null;
            AstParserRuleReturnScope<object, IToken> expressionArithmeticResult = null;
            RewriteRuleTokenStream streamId = new RewriteRuleTokenStream(this.adaptor, "token Id");
            RewriteRuleTokenStream streamNewline = new RewriteRuleTokenStream(this.adaptor, "token Newline");
            RewriteRuleTokenStream streamInterrupt = new RewriteRuleTokenStream(this.adaptor, "token Interrupt");
            RewriteRuleSubtreeStream streamExpressionArithmetic = new RewriteRuleSubtreeStream(this.adaptor, "rule expressionArithmetic");
            try
            {
                interruptToken = (IToken)this.Match(this.input, Interrupt, KrlParser.Follow._Interrupt_in_interruptStmt9685);
                streamInterrupt.Add(interruptToken);
                idToken = (IToken)this.Match(this.input, Id, KrlParser.Follow._Id_in_interruptStmt9687);
                streamId.Add(idToken);
                // Alternative 2 skips the expression. One token of lookahead decides: only the
                // token types listed below start an expression.
                int alternative = 2;
                switch (this.input.LA(1))
                {
                    // If the next token is Newline, no case matches and the tree gets no
                    // expression child. If it is Id or Plus, expressionArithmetic is parsed.
                    case 38:
                    case 40:
                    case Id:
                    case 184:
                    case 185:
                    case 186:
                    case 187:
                    case 188:
                    case 189:
                    case 196:
                    case 203:
                    case Plus:
                        alternative = 1;
                        break;
                }
                if (alternative == 1)
                {
                    // If expressionArithmetic fails, it catches its own error and returns an
                    // error-node tree, so this rule still goes on to match Newline.
                    this.PushFollow(KrlParser.Follow._expressionArithmetic_in_interruptStmt9689);
                    expressionArithmeticResult = this.expressionArithmetic();
                    this.PopFollow();
                    streamExpressionArithmetic.Add(expressionArithmeticResult.Tree);
                }
                // If the lookahead was neither an expression start nor Newline, this Match is
                // where the mismatch is raised.
                newlineToken = (IToken)this.Match(this.input, Newline, KrlParser.Follow._Newline_in_interruptStmt9692);
                streamNewline.Add(newlineToken);
                retval.Tree = root;
                new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval != null ? retval.Tree : null);
                root = this.adaptor.Nil();
                object nilRoot = this.adaptor.Nil();
                // BecomeRoot makes a fresh node from the stored Interrupt token the parent.
                // NextNode hands out new nodes for tokens, so the matched tokens themselves are
                // not reused.
                object interruptRoot = this.adaptor.BecomeRoot(streamInterrupt.NextNode(), nilRoot);
                this.adaptor.AddChild(interruptRoot, streamId.NextNode());
                // HasNext is true only when alternative 1 ran, which makes the expression child
                // optional in the tree.
                if (streamExpressionArithmetic.HasNext)
                    this.adaptor.AddChild(interruptRoot, streamExpressionArithmetic.NextTree());
                streamExpressionArithmetic.Reset();
                this.adaptor.AddChild(interruptRoot, streamNewline.NextNode());
                // The Interrupt subtree is added under a nil root; RulePostProcessing below
                // unwraps it, so the result is the Interrupt node itself.
                this.adaptor.AddChild(root, interruptRoot);
                retval.Tree = root;
                retval.Stop = this.input.LT(-1);
                retval.Tree = this.adaptor.RulePostProcessing(root);
                this.adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException ex)
            {
                this.ReportError(ex);
                this.Recover(this.input, ex);
                retval.Tree = this.adaptor.ErrorNode(this.input, retval.Start, this.input.LT(-1), ex);
            }
            return retval;
        }

        /// <summary>
        /// Parses an optional Global, then Interrupt Decl, an arithmetic expression, When, a
        /// condition expression, Do, a call statement and Newline. The result is an InterruptDecl
        /// node.
        /// </summary>
        [GrammarRule("interruptDecl")]
        private AstParserRuleReturnScope<object, IToken> interruptDecl()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = this.input.LT(1);
            object root = null;
            IToken newlineToken = null;
            IToken globalToken = null;
            IToken interruptToken = null;
            IToken declToken = null;
            IToken whenToken = null;
            IToken doToken = null;
            AstParserRuleReturnScope<object, IToken> callStmtResult = null;
            AstParserRuleReturnScope<object, IToken> expressionArithmeticResult = null;
            AstParserRuleReturnScope<object, IToken> expressionResult = null;
            RewriteRuleTokenStream streamWhen = new RewriteRuleTokenStream(this.adaptor, "token When");
            RewriteRuleTokenStream streamDecl = new RewriteRuleTokenStream(this.adaptor, "token Decl");
            RewriteRuleTokenStream streamDo = new RewriteRuleTokenStream(this.adaptor, "token Do");
            RewriteRuleTokenStream streamNewline = new RewriteRuleTokenStream(this.adaptor, "token Newline");
            RewriteRuleTokenStream streamGlobal = new RewriteRuleTokenStream(this.adaptor, "token Global");
            RewriteRuleTokenStream streamInterrupt = new RewriteRuleTokenStream(this.adaptor, "token Interrupt");
            RewriteRuleSubtreeStream streamExpression = new RewriteRuleSubtreeStream(this.adaptor, "rule expression");
            RewriteRuleSubtreeStream streamCallStmt = new RewriteRuleSubtreeStream(this.adaptor, "rule callStmtWithoutComment");
            RewriteRuleSubtreeStream streamExpressionArithmetic = new RewriteRuleSubtreeStream(this.adaptor, "rule expressionArithmetic");
            try
            {
                int alternative = 2;
                // Only Global opens the optional prefix. Any other first token goes straight to
                // matching Interrupt, which fails there if the input does not start that way.
                if (this.input.LA(1) == Global)
                    alternative = 1;
                if (alternative == 1)
                {
                    globalToken = (IToken)this.Match(this.input, Global, KrlParser.Follow._Global_in_interruptDecl9714);
                    streamGlobal.Add(globalToken);
                }
                interruptToken = (IToken)this.Match(this.input, Interrupt, KrlParser.Follow._Interrupt_in_interruptDecl9717);
                streamInterrupt.Add(interruptToken);
                declToken = (IToken)this.Match(this.input, Decl, KrlParser.Follow._Decl_in_interruptDecl9719);
                streamDecl.Add(declToken);
                // Each nested call is bracketed by PushFollow and PopFollow. Recovery inside the
                // callee therefore resyncs toward When, Do or Newline, matching where this rule is
                // in the sequence.
                this.PushFollow(KrlParser.Follow._expressionArithmetic_in_interruptDecl9721);
                expressionArithmeticResult = this.expressionArithmetic();
                this.PopFollow();
                streamExpressionArithmetic.Add(expressionArithmeticResult.Tree);
                whenToken = (IToken)this.Match(this.input, When, KrlParser.Follow._When_in_interruptDecl9723);
                streamWhen.Add(whenToken);
                this.PushFollow(KrlParser.Follow._expression_in_interruptDecl9725);
                expressionResult = this.expression();
                this.PopFollow();
                streamExpression.Add(expressionResult.Tree);
                doToken = (IToken)this.Match(this.input, Do, KrlParser.Follow._Do_in_interruptDecl9727);
                streamDo.Add(doToken);
                this.PushFollow(KrlParser.Follow._callStmtWithoutComment_in_interruptDecl9729);
                // A failed call statement still yields an error-node tree, so the tree shape below
                // keeps its child count.
                callStmtResult = this.callStmtWithoutComment();
                this.PopFollow();
                streamCallStmt.Add(callStmtResult.Tree);
                newlineToken = (IToken)this.Match(this.input, Newline, KrlParser.Follow._Newline_in_interruptDecl9731);
                streamNewline.Add(newlineToken);
                retval.Tree = root;
                new RewriteRuleSubtreeStream(this.adaptor, "rule retval", retval != null ? retval.Tree : null);
                root = this.adaptor.Nil();
                object nilRoot = this.adaptor.Nil();
                // InterruptDecl is an imaginary token made here, not taken from the input. The
                // Interrupt, Decl, When and Do tokens are consumed, but none of them becomes a
                // child.
                object declRoot = this.adaptor.BecomeRoot(this.adaptor.Create(InterruptDecl, "InterruptDecl"), nilRoot);
                // Global is the only optional child. With it, Global is child 0 and the arithmetic
                // expression is child 1; without it, the expression is child 0. Consumers must
                // test the first child's type rather than rely on fixed indexes.
                if (streamGlobal.HasNext)
                    this.adaptor.AddChild(declRoot, streamGlobal.NextNode());
                streamGlobal.Reset();
                // Each of these streams holds exactly one element from the mandatory matches
                // above. The child order is: arithmetic expression, condition, call statement,
                // then Newline.
                this.adaptor.AddChild(declRoot, streamExpressionArithmetic.NextTree());
                this.adaptor.AddChild(declRoot, streamExpression.NextTree());
                this.adaptor.AddChild(declRoot, streamCallStmt.NextTree());
                this.adaptor.AddChild(declRoot, streamNewline.NextNode());
                this.adaptor.AddChild(root, declRoot);
                retval.Tree = root;
                // Stop is the Newline token, so the token boundaries set below cover the whole
                // declaration line, including the optional Global.
                retval.Stop = this.input.LT(-1);
                retval.Tree = this.adaptor.RulePostProcessing(root);
                this.adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
            }
            catch (RecognitionException ex)
            {
                this.ReportError(ex);
                this.Recover(this.input, ex);
                retval.Tree = this.adaptor.ErrorNode(this.input, retval.Start, this.input.LT(-1), ex);
            }
            return retval;
        }
    }
}
