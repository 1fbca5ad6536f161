/*
 * Draws a single sphere marking a snap result on the path while a modifier key is held. Shift
 * selects the trim position; otherwise Alt selects the position on a closed focused segment.
 * UpdateVisualization first hands the current snap result to the shared projection helper, then
 * asks it for the point. BuildResultPoint adds the sphere mesh and its color to the base's
 * collections.
 */
using System.Windows.Input;
using HelixToolkit.Wpf;
using UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperSegment;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    using System.Windows.Media;
    using System.Windows.Media.Media3D;
    using Caliburn.Micro;

    public class ResultVisualizer : Overlay3DPathVisualizer
    {
        private IApplication _application;
        /// <summary>
        /// Resolved from IoC on first use and cached afterwards.
        /// </summary>
        private IApplication Application => _application = _application ?? IoC.Get<IApplication>();

        protected virtual bool IsAltKeyDown()
        {
            return (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
        }

        protected virtual bool IsShiftKeyDown()
        {
            return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }


        public double Size { get; set; } = 5;

        public Color SphereColor { get; set; } = Brushes.Yellow.Color;

        protected override void UpdateVisualization()
        {
            if (GetProjectedPositionHelper.Instance == null || SnapperFocus is null)
            {
                return;
            }

            GetProjectedPositionHelper.Instance.CurrentSnapResult = SnapperFocus.SnapResult;

            // Shift is checked first and returns on success, so when both keys are held, Alt is
            // tried only if no trim position is found.
            if (IsShiftKeyDown() && GetProjectedPositionHelper.Instance.GetTrimPosition(Path, SnapperFocus, out Vector3 resultpoint))
            {
                BuildResultPoint(resultpoint);
                return;
            }

            if (IsAltKeyDown() && SnapperFocus.OriginalFocusedSegment.IsClosed() && GetProjectedPositionHelper.Instance.GetPosition(Path, SnapperFocus.OriginalFocusedSegment, out Vector3 originPosition, out _, out _))
            {
                BuildResultPoint(originPosition);
            }
        }

        private void BuildResultPoint(Vector3 point)
        {
            // A NaN in any coordinate makes Length NaN, so such points draw nothing.
            if (double.IsNaN(point.Length))
            {
                return;
            }
            var meshBuilder = new MeshBuilder(false, false);
            // Size is multiplied by the window's pixel-size factor at the point. AddSphere then
            // uses the result as the radius, with 20 by 10 divisions.
            var sphereSize = Size * Application.ActiveWindow.GetProjectedPointPixelSize(point);
            meshBuilder.AddSphere(new Point3D(point.X, point.Y, point.Z), sphereSize, 20, 10);
            Meshes.Add(meshBuilder.ToMesh(true));
            Colors.Add(SphereColor);
        }
    }
}
