using System.Globalization;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// The motion driver's brake test settings (mdrBrakeTest.ini): section [BRAKE_TEST] with SAFETY_FACTOR and,
    /// per axis number n, AXIS_VEL[n], ACTIVATED[n] and TRAV_ANGLE[n]. A missing section or key gives null.
    /// </summary>
    public class MdrBrakeTestIni : IniMadaFile
    {
        public MdrBrakeTestIni(IFileInfo file)
            : base(file)
        {
        }

        public double? SafetyFactory => this.GetDouble("SAFETY_FACTOR");

        public double? GetAxisVel(int axisNumber) => this.GetDouble($"AXIS_VEL[{axisNumber}]");

        /// <summary>
        /// TRUE/FALSE or 1/0, case ignored.
        /// </summary>
        public bool? GetActivated(int axisNumber)
        {
            var value = this.GetValue($"ACTIVATED[{axisNumber}]");
            return value == null ? null : value == "1" || (value != "0" && bool.Parse(value));
        }

        public double? GetTravAngle(int axisNumber) => this.GetDouble($"TRAV_ANGLE[{axisNumber}]");

        private double? GetDouble(string key)
        {
            var value = this.GetValue(key);
            return value == null ? null : double.Parse(value, CultureInfo.InvariantCulture);
        }

        private string GetValue(string key) => this.Document["BRAKE_TEST"]?[key];
    }
}
