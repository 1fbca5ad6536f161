// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>The orientation interpolation modes of the robot controller simulation.</summary>
    public static class StandardInterpolationModes
    {
        public const int WristInJoint = 3;
        public const int TwoAngle = 5;
        public const int TwoAnglesCircularSlicing = 6;
    }
}
