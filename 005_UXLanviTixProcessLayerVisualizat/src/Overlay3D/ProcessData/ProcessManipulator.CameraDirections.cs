using System.Windows.Media.Media3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData
{
    public partial class ProcessManipulator
    {
        /// <summary>
        /// The direction the viewport's camera looks in; the markers' labels lie across it. Null
        /// while the overlay is in no viewport (the markers then use their default directions).
        /// </summary>
        public Vector3D? CameraForwardDirection => (ParentViewPort?.Camera as ProjectionCamera)?.LookDirection;

        /// <summary>
        /// The camera's up direction, the markers' vertical direction; null while in no viewport.
        /// </summary>
        public Vector3D? CameraUpDirection => (ParentViewPort?.Camera as ProjectionCamera)?.UpDirection;
    }
}
