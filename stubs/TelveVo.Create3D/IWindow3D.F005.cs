// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IWindow3D
    {
        /// <summary>The size in world units of one pixel at the point.</summary>
        double GetProjectedPointPixelSize(Vector3 point);
    }
}
