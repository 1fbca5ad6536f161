namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute providing information about the translation of a BOP parameter content present in the krc language resources.
    /// </summary>
    public class LabelAttribute : StringAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LabelAttribute"/> class.
        /// </summary>
        /// <param name="value">The label.</param>
        public LabelAttribute(string value)
            : base(value)
        {
        }
    }
}
