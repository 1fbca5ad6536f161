// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IView3D
    {
        /// <summary>The factor that gives a geometry at the point a constant size on screen.</summary>
        double GetGeometryScaleFactor(Vector3 point);
    }
}
