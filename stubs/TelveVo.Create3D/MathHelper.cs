// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The host's angle conversions.</summary>
    public static partial class MathHelper
    {
        /// <summary>Radians to degrees.</summary>
        public static double ToDegrees(double radians) => radians * 180.0 / Math.PI;

        /// <summary>The value limited to the range from min to max.</summary>
        public static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);

        /// <summary>Degrees to radians.</summary>
        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
    }
}
