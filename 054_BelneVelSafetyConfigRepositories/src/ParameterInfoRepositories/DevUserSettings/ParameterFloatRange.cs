/*
 * Describes a parameter with float bounds, an accuracy and a default, all stored exactly as passed
 * with no comparison between them.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public class ParameterFloatRange : Parameter
    {
        public ParameterFloatRange(Group owner, ParameterStruct paramStruct, int accuracy, float minValue, float maxValue, float defaultValue)
            : base(owner, paramStruct)
        {
            Accuracy = accuracy;
            MinValue = minValue;
            MaxValue = maxValue;
            DefaultValue = defaultValue;
        }

        public int Accuracy { get; }

        /// <summary>
        /// Holds a boxed float, so readers must unbox it as float.
        /// </summary>
        public override object DefaultValue { get; }

        public float MinValue { get; }

        public float MaxValue { get; }
    }
}
