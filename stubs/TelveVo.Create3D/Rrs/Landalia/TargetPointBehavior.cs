// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs.Landalia
{
    /// <summary>How the target point of a spline circle is treated.</summary>
    public enum TargetPointBehavior
    {
        OriAllSlices,
        OrixAllSlices,
        OriPlusTool
    }
}
