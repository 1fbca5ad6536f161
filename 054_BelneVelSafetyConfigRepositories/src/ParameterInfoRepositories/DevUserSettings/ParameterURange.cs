/*
 * Describes a parameter with uint minimum, maximum, step and default, all stored exactly as passed
 * with no comparison between them.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public class ParameterURange : Parameter
    {
        public ParameterURange(Group owner, ParameterStruct paramStruct, uint minValue, uint maxValue, uint stepRange, uint defaultValue)
            : base(owner, paramStruct)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            StepRange = stepRange;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Holds a boxed uint, so readers must unbox it as uint.
        /// </summary>
        public override object DefaultValue { get; }

        public uint MinValue { get; }

        public uint MaxValue { get; }

        public uint StepRange { get; }
    }
}
