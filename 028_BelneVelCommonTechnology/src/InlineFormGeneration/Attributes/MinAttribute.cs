namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute providing information about the minimum value of a BOP parameter present in the krc language resources.
    /// </summary>
    public class MinAttribute:ValueAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MinAttribute"/> class.
        /// </summary>
        /// <param name="min">The minimum.</param>
        public MinAttribute(double min)
            : base(min)
        {
        }
    }
}
