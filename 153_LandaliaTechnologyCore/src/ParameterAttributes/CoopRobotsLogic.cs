/*
 * Converts an int bit mask parameter to KRL cooperating-robot syntax through KrlBitMask, and
 * parses that syntax back into a mask on import.
 */
using System.Linq;
using Landalia.TechnologyCore.Utils;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class CoopRobotsLogic : IKrlParameterLogic
    {
        public bool AlwaysIncludeLocalRobot { get; set; }

        public IKrlParameter Attribute { get; set; }

        public bool IsEnabled()
        {
            return this.Enabled;
        }

        public string GetValue()
        {
            var intValue = Attribute?.Parameter?.Value;
            // Any non-int value, including null, produces null instead of KRL text.
            if (!(intValue is int mask))
            {
                return null;
            }

            if (AlwaysIncludeLocalRobot)
            {
                // Forces the lowest bit on; for example a mask of 6 becomes 7 before conversion.
                mask |= 1;
            }

            return new KrlBitMask(mask).ToCoopRobotsSyntax();
        }

        public int GetOrder() => this.Order;
        public string GetName() => this.ParameterName;

        public void ImportValue(string krlParameterValue)
        {
            if (Attribute?.Parameter == null)
            {
                return;
            }

            // Input is split on underscores and a leading 'R' is trimmed from each part, so
            // "R1_R3" yields indexes 1 and 3; int.Parse throws on any part that is not a plain
            // integer.
            var mask = KrlBitMask.FromBitIndexes(krlParameterValue.Split('_').Select(x => int.Parse(x.TrimStart('R'))));

            Attribute.Parameter.Value = mask.Value;
        }

        public bool Enabled { get; set; } = true;

        public int Order { get; set; } = 2000;

        public string ParameterName { get; set; } = "CoopRobots";
    }
}
