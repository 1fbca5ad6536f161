/*
 * Extends the SPS fold with three more statement collections, for an advance configuration check,
 * for advance processing and for the main run. Each collection starts empty and is filled by
 * callers, and the constructor passes every argument straight to KrlVwSpsFoldStatement.
 */
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlServoGunSpsFoldStatement : KrlVwSpsFoldStatement
    {
        public readonly KRLStatementCollection AdvanceConfigCheckStatement = new KRLStatementCollection();

        public readonly KRLStatementCollection AdvanceProcStatement = new KRLStatementCollection();

        public readonly KRLStatementCollection MainRunStatements = new KRLStatementCollection();

        public KrlServoGunSpsFoldStatement(string text, string command, string variant, bool secondTrigger, params string[] parameters)
            : base(text, command, variant, secondTrigger, parameters)
        {
        }
    }
}
