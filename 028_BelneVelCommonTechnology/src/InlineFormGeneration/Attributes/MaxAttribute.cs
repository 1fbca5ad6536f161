namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute providing information about the maximum value of a BOP parameter present in the krc language resources.
    /// </summary>
    public class MaxAttribute:ValueAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaxAttribute"/> class.
        /// </summary>
        /// <param name="value">The maximum.</param>
        public MaxAttribute(double value)
            : base(value)
        {
        }
    }
}
