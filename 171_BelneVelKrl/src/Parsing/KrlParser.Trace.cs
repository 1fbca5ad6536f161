/*
 * Empty rule-trace hooks: because of the Conditional attribute, calls to them are dropped unless
 * ANTLR_TRACE is defined where the call is made.
 */
namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        [System.Diagnostics.Conditional("ANTLR_TRACE")]
        protected virtual void EnterRule(string ruleName, int ruleIndex) { }

        [System.Diagnostics.Conditional("ANTLR_TRACE")]
        protected virtual void LeaveRule(string ruleName, int ruleIndex) { }
    }
}
