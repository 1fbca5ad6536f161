/*
 * Parses the spline segment statements SLIN, SPTP and SCIRC, and the WITH clause that can follow
 * them, into AST subtrees shaped as the rewrite rule above each method shows. slinStmt and
 * sptpStmt share SplineSegment and differ only in their keyword token and follow sets. scircStmt
 * builds its own tree because it has a help point, a target point and an optional CA expression.
 * Every rule starts from a nil root and makes the keyword node the subtree root. It then appends
 * children in source order and passes either the finished tree to EndRule or the
 * RecognitionException to FailRule.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // slinStmt : SLin expressionGeometric ( withStmt )? Newline -> ^( SLin expressionGeometric ( withStmt )? Newline ) ;
        [GrammarRule("slinStmt")]
        private AstParserRuleReturnScope<object, IToken> slinStmt()
        {
            // The four follow sets are given in source order: keyword, point, WITH clause,
            // newline.
            return SplineSegment(SLin, Follow._SLin_in_slinStmt8198, Follow._expressionGeometric_in_slinStmt8200, Follow._withStmt_in_slinStmt8202, Follow._Newline_in_slinStmt8205);
        }

        // sptpStmt : SPtp expressionGeometric ( withStmt )? Newline -> ^( SPtp expressionGeometric ( withStmt )? Newline ) ;
        [GrammarRule("sptpStmt")]
        private AstParserRuleReturnScope<object, IToken> sptpStmt()
        {
            return SplineSegment(SPtp, Follow._SPtp_in_sptpStmt8230, Follow._expressionGeometric_in_sptpStmt8232, Follow._withStmt_in_sptpStmt8234, Follow._Newline_in_sptpStmt8237);
        }

        /// <summary>
        /// Builds ^(keyword point [with] Newline) for any spline keyword whose statement has one
        /// point, an optional WITH clause and a newline. The keyword argument must be the token
        /// type that is expected next.
        /// </summary>
        private AstParserRuleReturnScope<object, IToken> SplineSegment(int keyword, BitSet keywordFollow, BitSet pointFollow, BitSet withFollow, BitSet newlineFollow)
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            // Start records the rule's first token before any matching consumes it.
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // The keyword node becomes root_1, so every later child nests under it.
                object root_1 = MatchNode(keyword, keywordFollow);
                adaptor.AddChild(root_1, SubRule(expressionGeometric, pointFollow));
                // A single token of lookahead decides the optional clause: only an Id starts
                // withStmt. Any other token falls through to the Newline match.
                if (input.LA(1) == Id)
                    adaptor.AddChild(root_1, SubRule(withStmt, withFollow));
                // The newline token is kept as the last child, as the rewrite demands, not dropped
                // like a separator.
                adaptor.AddChild(root_1, MatchNode(Newline, newlineFollow));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                // The exception is not rethrown. retval is returned on both paths, so callers
                // always get a result object.
                FailRule(retval, re);
            }
            return retval;
        }

        // scircStmt : SCirc helpPoint= expressionGeometric Comma point= expressionGeometric ( Comma Ca expressionArithmetic )? ( withStmt )? Newline
        //   -> ^( SCirc ^( CircHelpPoint $helpPoint ) $point ( expressionArithmetic )? ( withStmt )? Newline ) ;
        [GrammarRule("scircStmt")]
        private AstParserRuleReturnScope<object, IToken> scircStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = MatchNode(SCirc, Follow._SCirc_in_scircStmt8263);
                // CircHelpPoint is an imaginary node created without consuming input. It wraps the
                // first point so the tree tells the help point from the target point.
                object root_2 = adaptor.Create(CircHelpPoint, "CircHelpPoint");
                adaptor.AddChild(root_2, SubRule(expressionGeometric, Follow._expressionGeometric_in_scircStmt8267));
                adaptor.AddChild(root_1, root_2);
                // Separating commas are matched but never added, so they do not appear in the
                // tree.
                Match(input, Comma, Follow._Comma_in_scircStmt8269);
                adaptor.AddChild(root_1, SubRule(expressionGeometric, Follow._expressionGeometric_in_scircStmt8273));
                // After the target point, a Comma can only begin ", CA expression". Both tokens
                // are discarded and only the arithmetic expression is kept. As a result, the child
                // after the point is the expression, the WITH subtree or Newline.
                if (input.LA(1) == Comma)
                {
                    Match(input, Comma, Follow._Comma_in_scircStmt8276);
                    Match(input, Ca, Follow._Ca_in_scircStmt8278);
                    adaptor.AddChild(root_1, SubRule(expressionArithmetic, Follow._expressionArithmetic_in_scircStmt8280));
                }
                if (input.LA(1) == Id)
                    adaptor.AddChild(root_1, SubRule(withStmt, Follow._withStmt_in_scircStmt8287));
                adaptor.AddChild(root_1, MatchNode(Newline, Follow._Newline_in_scircStmt8291));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // withStmt : Id assignStmtWithoutComment ( Comma assignStmtWithoutComment )* -> ^( Id ( assignStmtWithoutComment )+ ) ;
        [GrammarRule("withStmt")]
        private AstParserRuleReturnScope<object, IToken> withStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // The root is whichever Id token comes next; its text is not checked here.
                object root_1 = MatchNode(Id, Follow._Id_in_withStmt8330);
                adaptor.AddChild(root_1, SubRule(assignStmtWithoutComment, Follow._assignStmtWithoutComment_in_withStmt8333));
                // At least one assignment is always required, and each further comma adds another.
                // Two assignments joined by one comma give an Id node with two children and no
                // comma nodes.
                while (input.LA(1) == Comma)
                {
                    Match(input, Comma, Follow._Comma_in_withStmt8336);
                    adaptor.AddChild(root_1, SubRule(assignStmtWithoutComment, Follow._assignStmtWithoutComment_in_withStmt8338));
                }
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
