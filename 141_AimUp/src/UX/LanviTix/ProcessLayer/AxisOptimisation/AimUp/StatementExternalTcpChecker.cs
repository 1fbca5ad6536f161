/*
 * Walks a statement tree recursively and returns false once any position statement has ExternalTcp
 * set, true otherwise.
 */
using TelveVo.UX.Shared;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.AxisOptimisation.AimUp
{
    public static class StatementExternalTcpChecker
    {
        public static bool Check(IStatement statement)
        {
            // A null statement, or one whose ValidOrDefault yields null, passes.
            if (statement?.ValidOrDefault() == null)
                return true;

            if (statement is IStatementScope statementScope)
            {
                // Stops at the first failing child; an empty scope passes.
                foreach (var statment in statementScope.Statements)
                {
                    if (!Check(statment))
                        return false;
                }
                return true;
            }

            if (statement is IPositionStatement positionStatement)
            {
                if (positionStatement.ExternalTcp)
                    return false;
                else
                    return true;
            }

            // Other statement kinds always pass.
            return true;
        }
    }
}
