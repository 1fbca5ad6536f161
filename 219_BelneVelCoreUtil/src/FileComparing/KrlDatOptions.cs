namespace BelneVel.CoreUtil.FileComparing
{
    /// <summary>
    /// What a KRL source/data comparison disregards. By default case and white space (blank lines too) outside
    /// string literals, but not comments.
    /// </summary>
    public class KrlDatOptions
    {
        public bool IgnoreCase { get; set; } = true;

        public bool IgnoreWhiteSpace { get; set; } = true;

        /// <summary>
        /// Text from a ';' outside a string literal to the end of the line is dropped.
        /// </summary>
        public bool IgnoreComments { get; set; }
    }
}
