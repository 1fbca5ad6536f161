/*
 * Describes a parameter with int minimum, maximum, step and default, all stored exactly as passed
 * with no comparison between them.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public class ParameterSRange : Parameter
    {
        public ParameterSRange(Group owner, ParameterStruct paramStruct, int minValue, int maxValue, int stepRange, int defaultValue)
            : base(owner, paramStruct)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            StepRange = stepRange;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Holds a boxed int, so readers must unbox it as int.
        /// </summary>
        public override object DefaultValue { get; }

        public int MinValue { get; }

        public int MaxValue { get; }

        public int StepRange { get; }
    }
}
