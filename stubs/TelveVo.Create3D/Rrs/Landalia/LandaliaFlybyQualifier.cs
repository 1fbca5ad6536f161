// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs.Landalia
{
    /// <summary>The flyby qualifiers of the robot controller simulation.</summary>
    public static class LandaliaFlybyQualifier
    {
        public const int C_PTP = 1;
        public const int C_DIS = 2;
        public const int C_ORI = 3;
        public const int C_VEL = 4;
        public const int C_SPL = 5;
    }
}
