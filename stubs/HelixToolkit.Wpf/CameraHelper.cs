// Stand-in for HelixToolkit.Wpf (its WPF package is not served here): only the members this code calls.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>Camera calculations.</summary>
    public static class CameraHelper
    {
        /// <summary>The view matrix of a projection camera (world to camera; identity for other cameras).</summary>
        public static Matrix3D GetViewMatrix(this Camera camera)
        {
            if (!(camera is ProjectionCamera projectionCamera))
            {
                return Matrix3D.Identity;
            }

            Vector3D zAxis = -projectionCamera.LookDirection;
            zAxis.Normalize();
            Vector3D xAxis = Vector3D.CrossProduct(projectionCamera.UpDirection, zAxis);
            xAxis.Normalize();
            Vector3D yAxis = Vector3D.CrossProduct(zAxis, xAxis);
            Vector3D position = (Vector3D)projectionCamera.Position;
            return new Matrix3D(
                xAxis.X, yAxis.X, zAxis.X, 0,
                xAxis.Y, yAxis.Y, zAxis.Y, 0,
                xAxis.Z, yAxis.Z, zAxis.Z, 0,
                -Vector3D.DotProduct(xAxis, position), -Vector3D.DotProduct(yAxis, position), -Vector3D.DotProduct(zAxis, position), 1);
        }
    }
}
