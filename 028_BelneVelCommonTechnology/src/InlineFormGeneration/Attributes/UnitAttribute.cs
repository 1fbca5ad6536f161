namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute providing information about the unit of a BOP parameter present in the krc language resources.
    /// </summary>
    public class UnitAttribute:StringAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAttribute"/> class.
        /// </summary>
        /// <param name="value">The unit.</param>
        public UnitAttribute(string value)
            : base(value)
        {
        }
    }
}
