// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>
        /// The orientation as W, P, R angles in degrees, of the given solution: 0 is <see cref="GetWPR()"/>,
        /// 1 the other angle set of the same rotation (W + 180, 180 - P, R + 180, each in -180..180).
        /// </summary>
        public Vector3 GetWPR(int solution)
        {
            Vector3 wpr = this.GetWPR();
            if (solution == 0)
            {
                return wpr;
            }

            return new Vector3(Normalize(wpr.X + 180), Normalize(180 - wpr.Y), Normalize(wpr.Z + 180));
        }

        private static double Normalize(double degrees)
        {
            double value = degrees % 360;
            if (value > 180)
            {
                value -= 360;
            }
            else if (value <= -180)
            {
                value += 360;
            }

            return value;
        }
    }
}
