namespace BelneVel.Krl2.Visitors
{
    /// <summary>
    /// Uppercase formatter.
    /// </summary>
    /// <seealso cref="IValueFormatter" />
    public class UpperCaseFormatter : IValueFormatter
    {
        /// <summary>
        /// Formats the specified text.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Formatted string.</returns>
        public string Format(string value)
        {
            // The invariant culture keeps the result independent of the current culture; a null
            // value throws NullReferenceException.
            return value.ToUpperInvariant();
        }
    }
}
