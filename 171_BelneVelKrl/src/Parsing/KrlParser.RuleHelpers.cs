using System;
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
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
        /// The start tokens of programStmt, as tested by the generated statement loops.
        /// </summary>
        private static bool IsProgramStmtStart(int la)
        {
            return (la >= AnIn && la <= AnOut) || la == AsyPtp || la == Bool || la == Brake || (la >= Cast_From && la <= Channel) || (la >= Char && la <= Circ)
                || la == CircRel || la == Confirm || (la >= Const_Vel && la <= Continue) || (la >= Copen && la <= Cwrite) || la == Decl || la == DigIn || la == Enum
                || la == Exit || (la >= Ext && la <= ExtP) || (la >= Extfct && la <= ExtfctP) || la == For || (la >= Global && la <= Goto) || la == Halt || la == Id
                || (la >= If && la <= Int) || (la >= InternalStrucs && la <= Interrupt) || (la >= Lin && la <= LinRel) || la == Loop || la == MoveEmi || la == Newline
                || la == OnErrorProceed || (la >= Ptp && la <= Ptp_Spline) || la == Pulse || la == Real || (la >= Repeat && la <= Return) || (la >= SCirc && la <= SPtpRel)
                || la == Signal || la == Spline || la == Sread || la == Stop || la == Struc || (la >= Switch && la <= Swrite) || la == Trigger || la == Wait || la == While;
        }

        /// <summary>
        /// The tokens an expression can start with (see factor and expressionComparableFirstEntity).
        /// </summary>
        private static bool IsExpressionStart(int la)
        {
            return la == Not || la == BNot || la == BracketLeft || la == BracketCurlyLeft || la == Id || la == NrSign || la == LiteralBool
                || la == LiteralString || la == LiteralReal || la == LiteralNumber || la == LiteralBin || la == LiteralHex;
        }
    }
}
