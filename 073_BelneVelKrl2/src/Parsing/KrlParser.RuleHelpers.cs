using System;
using Antlr.Runtime;

namespace BelneVel.Krl2.Parsing
{
    /// <summary>
    /// Shared steps of the hand-written rules: they do what the generated rules spell out inline.
    /// </summary>
    public partial class KrlParser
    {
        /// <summary>
        /// Matches one token and returns it as a tree node.
        /// </summary>
        private object MatchNode(int ttype, BitSet follow)
        {
            return adaptor.Create((IToken)Match(input, ttype, follow));
        }

        /// <summary>
        /// Calls a sub-rule between PushFollow and PopFollow and returns its tree.
        /// </summary>
        private object SubRule(Func<AstParserRuleReturnScope<object, IToken>> rule, BitSet follow)
        {
            PushFollow(follow);
            var result = rule();
            PopFollow();
            return result.Tree;
        }

        private void EndRule(AstParserRuleReturnScope<object, IToken> retval, object root_0)
        {
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }

        private void FailRule(AstParserRuleReturnScope<object, IToken> retval, RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }

        /// <summary>
        /// Keyword ( argument )? Newline -> ^( Keyword ( argument )? Newline ); the argument is left
        /// out when argumentRule is null.
        /// </summary>
        private AstParserRuleReturnScope<object, IToken> KeywordStmt(int keyword, BitSet keywordFollow,
            Func<AstParserRuleReturnScope<object, IToken>> argumentRule, BitSet argumentFollow, BitSet newlineFollow)
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = adaptor.BecomeRoot(MatchNode(keyword, keywordFollow), adaptor.Nil());
                if (argumentRule != null)
                    adaptor.AddChild(root_1, SubRule(argumentRule, argumentFollow));
                adaptor.AddChild(root_1, MatchNode(Newline, newlineFollow));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }
    }
}
