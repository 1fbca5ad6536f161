// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>How the orientation is kept during a motion (RRS protocol numbers).</summary>
    public static class LandaliaOrientationConstnessOption
    {
        public const int Var = 0;

        public const int Const = 1;

        public const int Joint = 2;

        public const int Ignore = 3;
    }
}
