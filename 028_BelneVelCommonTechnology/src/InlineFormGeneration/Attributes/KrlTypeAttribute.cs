namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute providing information about the type of a struct element required for inline forms (e.g. int8, float12, bool).
    /// </summary>
    public class KrlTypeAttribute : StringAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KrlTypeAttribute"/> class.
        /// </summary>
        /// <param name="value">The krl type.</param>
        public KrlTypeAttribute(string value)
            : base(value)
        {
        }
    }
}
