/*
 * Maps a boolean parameter to the KRL keywords "CONTINUE" or "NOCONT" and back.
 */
namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class BlendingLogic : IKrlParameterLogic
    {
        public IKrlParameter Attribute { get; set; }

        public bool IsEnabled()
        {
            return Enabled;
        }

        public string GetValue()
        {
            var boolParameterValue = false;
            var parameterValue = Attribute?.Parameter?.Value;
            // The pattern check guards the cast, so a null or non-bool value leaves both flags
            // false.
            var boolValue = (parameterValue is bool) && (boolParameterValue = (bool)parameterValue);
            // Yields "CONTINUE" only for a boxed true; false, null and non-bool values all give
            // "NOCONT".
            return (boolValue & boolParameterValue) ? "CONTINUE" : "NOCONT";
        }

        public int GetOrder()
        {
            return Order;
        }

        public string GetName()
        {
            return ParameterName;
        }

        public void ImportValue(string krlParameterValue)
        {
            if (Attribute?.Parameter == null) return;
            // The comparison is exact and case-sensitive, so "continue" or null imports as false.
            Attribute.Parameter.Value = string.Equals("CONTINUE", krlParameterValue);
        }

        public bool Enabled { get; set; } = true;
        public int Order { get; set; } = 99002;
        public string ParameterName { get; set; } = "EnterSpaceCont";
    }
}
