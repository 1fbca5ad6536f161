// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public static partial class MathHelper
    {
        /// <summary>The value limited to the range from min to max.</summary>
        public static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);
    }
}
