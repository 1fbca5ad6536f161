namespace BelneVel.DraraNor.InlineForms.Parser
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Reads a spline motion fold line (e.g. <c>;FOLD . SPL P5 Vel=2 m/s ...</c> or
    /// <c>;FOLD . SCIR P6 P7 ...</c>): the motion as Variant, its point numbers as FirstPointNo and
    /// SecondPointNo (the second only for a motion with an auxiliary point).
    /// </summary>
    public static class SplineMovementCommandRegex
    {
        private static readonly Regex Expression = new Regex(
            @"^\s*;\s*FOLD\s+(\.\s*)?(END)?(?<Variant>SPL|SLIN|SCIR|SPTP)\s+P(?<FirstPointNo>\d+)(\s+P(?<SecondPointNo>\d+))?",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>Matches the fold line.</summary>
        /// <param name="foldLine">The start line of the fold.</param>
        public static Match Match(string foldLine)
        {
            return Expression.Match(foldLine ?? string.Empty);
        }
    }
}
