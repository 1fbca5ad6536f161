/*
 * Reads and writes a spline trigger's KRL parameter, numbering its name and formatted value by the
 * trigger's position among its owner's triggers.
 */
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore
{
    public class TriggerParameterLogic : IKrlParameterLogic
    {
        public IKrlParameter Attribute { get; set; }

        public bool Enabled { get; set; } = true;

        public bool IsEnabled() => Enabled;

        public string GetValue()
        {
            var value = Attribute?.Parameter?.Value;
            if (value is string format)
            {
                // A string value is a format whose placeholder takes the trigger number; for
                // example, "T{0}" on trigger index 2 gives "T2".
                return string.Format(format, GetTriggerNumber());
            }

            return value.ToInvariantString();
        }

        public int GetOrder() => Order;

        /// <summary>
        /// With ParameterName "Trig" and index 1, the name is "Trig[1]".
        /// </summary>
        public string GetName() => $"{ParameterName}[{GetTriggerNumber()}]";

        public void ImportValue(string krlParameterValue)
        {
            if (Attribute?.Parameter != null)
            {
                Attribute.Parameter.Value = krlParameterValue;
            }
        }

        public int Order { get; set; }

        public string ParameterName { get; set; }

        private int GetTriggerNumber()
        {
            var trigger = Attribute?.Parameter?.Container as SplineTrigger;
            if (trigger != null)
            {
                var triggersOwner = trigger.Owner?.Container as SplineTriggers;
                if (triggersOwner != null)
                {
                    return triggersOwner.IndexOf(trigger);
                }
            }

            // Returns 0 when the parameter is not held by a SplineTrigger inside a SplineTriggers
            // owner.
            return 0;
        }
    }
}
