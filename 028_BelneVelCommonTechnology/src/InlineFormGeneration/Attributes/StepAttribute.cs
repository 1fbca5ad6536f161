namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute providing information about the step size of a BOP parameter present in the krc language resources.
    /// </summary>
    public class StepAttribute : ValueAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StepAttribute"/> class.
        /// </summary>
        /// <param name="value">The step size.</param>
        public StepAttribute(double value)
            : base(value)
        {
        }
    }
}
