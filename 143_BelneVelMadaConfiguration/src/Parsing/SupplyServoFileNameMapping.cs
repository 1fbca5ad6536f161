/*
 * Describes one special-case naming entry. For a given supply type, voltage, ballast resistor and
 * clocking voltage, it carries fixed input and output names for the supply file and the servo
 * file. Equals decides whether the entry applies to a set of values.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SupplyServoFileNameMapping
    {
        public int BallastResistor { get; set; }

        public string SupplyInputName { get; set; }

        public string SupplyOutputName { get; set; }

        public string ServoInputName { get; set; }

        public string ServoOutputName { get; set; }

        public string SupplyType { get; set; }

        public int Voltage { get; set; }

        public string ClockingVoltage { get; set; }

        public bool Equals(string type, int voltage, int ballastResistor, string clockingVoltage)
        {
            // The type matches ignoring case, and voltage and ballast resistor must be equal. A
            // null clocking voltage on either side counts as empty, so null and "" match each
            // other.
            if (!SupplyType.Equals(type, StringComparison.InvariantCultureIgnoreCase)) return false;

            if (Voltage != voltage) return false;

            if (BallastResistor != ballastResistor) return false;

            clockingVoltage = clockingVoltage ?? string.Empty;
            var clockingVoltageToCompare = ClockingVoltage ?? string.Empty;

            if (clockingVoltage != clockingVoltageToCompare) return false;

            return true;
        }
    }
}
