// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public static partial class MathHelper
    {
        /// <summary>Degrees to radians.</summary>
        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
    }
}
