/*
 * Bundles one motor file and one servo file with the current, voltage, special-case key and
 * version that identify the combination; all values are fixed at construction and read by the
 * motor and servo atomizers.
 */
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// A combination of one motor file and one servo file to be atomized.
    /// </summary>
    public class MotorServoFilePair
    {
        public MotorServoFilePair(int current, int voltage, string specialCaseKey, MotorFile motor, ServoFile servo, int version)
        {
            Current = current;
            Voltage = voltage;
            SpecialCaseKey = specialCaseKey;
            Motor = motor;
            Servo = servo;
            Version = version;
        }

        public int Current { get; }
        public MotorFile Motor { get; }
        public ServoFile Servo { get; }
        public string SpecialCaseKey { get; }
        public int Version { get; }
        public int Voltage { get; }

        public override string ToString()
        {
            // Example: 400 V, 8 A, no key and version 2 give "400V, 8A, <not-special>, V2"; a null
            // key is shown as "<not-special>".
            return $"{Voltage}V, {Current}A, {SpecialCaseKey ?? "<not-special>"}, V{Version}";
        }
    }
}
