/*
 * Passes every call straight to ServoFileNameParser with the same file name, so supply servo names
 * are parsed by exactly the same rules as other servo file names. It keeps no state and adds no
 * checks of its own.
 */
namespace BelneVel.MadaConfiguration.Parsing
{
    internal static class SupplyServoFileNameParser
    {
        public static string GetConverterType(string fileName)
        {
            return ServoFileNameParser.GetConverterType(fileName);
        }

        public static int GetVersion(string fileName)
        {
            return ServoFileNameParser.GetVersion(fileName);
        }

        public static string GetMotorId(string fileName)
        {
            return ServoFileNameParser.GetMotorId(fileName);
        }

        public static int GetCurrent(string fileName)
        {
            return ServoFileNameParser.GetCurrent(fileName);
        }

        public static int GetVoltage(string fileName)
        {
            return ServoFileNameParser.GetVoltage(fileName);
        }

        public static string GetSpecialCaseKey(string fileName)
        {
            return ServoFileNameParser.GetSpecialCaseKey(fileName);
        }
    }
}
