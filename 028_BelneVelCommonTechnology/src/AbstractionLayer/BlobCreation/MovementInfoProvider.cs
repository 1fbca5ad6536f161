using System.Text.RegularExpressions;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    public static class MovementInfoProvider
    {
        public static bool IsDefaultMovement(Statement statement)
        {
            // Matches by prefix only, so text starting with LIN, CIRC or PTP counts whatever
            // follows.
            return statement is Lin || statement is Circ || statement is Ptp || Regex.IsMatch(statement.ToKrl(), @"^\s*(LIN|CIRC|PTP)",
                       RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// Determines whether the statement is a movement statement
        /// </summary>
        /// <param name="statement">the statement</param>
        public static bool IsMovementStatement(Statement statement)
        {
            return IsDefaultMovement(statement) || IsSplineMovement(statement);
        }

        /// <summary>
        /// Determines whether the given statement is a spline movement statement
        /// </summary>
        /// <param name="statement"></param>
        /// <returns></returns>
        public static bool IsSplineMovement(Statement statement)
        {
            // The SPL prefix also matches text starting with SPLINE, so a spline block header
            // counts as a spline movement.
            return statement is SplLin || statement is SplCirc || statement is SplPtp || statement is Spl || Regex.IsMatch(statement.ToKrl(), @"^\s*(SLIN|SCIRC|SPTP|SPL)",
                       RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }
    }
}
