namespace BelneVel.Krl2.Visitors
{
    /// <summary>
    /// Represents a value formatter.
    /// </summary>
    public interface IValueFormatter
    {
        /// <summary>
        /// Formats a given value.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <returns>The formatted value.</returns>
        string Format(string value);
    }
}
