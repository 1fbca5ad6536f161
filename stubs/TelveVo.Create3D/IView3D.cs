// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A stored view (camera) of the 3D world.</summary>
    public partial interface IView3D : INamed, ICamera
    {
        Matrix ViewMatrix { get; set; }
        double NearZ { get; set; }
        double FarZ { get; set; }
        double FieldOfViewY { get; set; }
    }
}
