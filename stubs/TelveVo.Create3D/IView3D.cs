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

        /// <summary>The factor that gives a geometry at the point a constant size on screen.</summary>
        double GetGeometryScaleFactor(Vector3 point);

        bool IsValid { get; }

        Matrix CameraPosition { get; set; }

        double CameraFarPlane { get; set; }

        double CameraNearPlane { get; set; }

        double CameraFieldOfViewY { get; set; }

        /// <summary>The point the camera looks at.</summary>
        Vector3 CenterOfInterest { get; }
    }
}
