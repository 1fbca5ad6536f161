/*
 * Describes a parameter with double bounds, an accuracy and a default, all stored exactly as
 * passed with no comparison between them.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public class ParameterDoubleRange : Parameter
    {
        public ParameterDoubleRange(Group owner, ParameterStruct paramStruct, int accuracy, double minValue, double maxValue, double defaultValue)
            : base(owner, paramStruct)
        {
            Accuracy = accuracy;
            MinValue = minValue;
            MaxValue = maxValue;
            DefaultValue = defaultValue;
        }

        public int Accuracy { get; }

        /// <summary>
        /// Holds a boxed double, so readers must unbox it as double.
        /// </summary>
        public override object DefaultValue { get; }

        public double MinValue { get; }

        public double MaxValue { get; }
    }
}
