/*
 * Marks the first position of each filtered segment with a sphere whose color shows whether the
 * robot collides there. For each position, the active controller's tool center point is moved to
 * the pose, converted from world into the controller's base frame. The shared distance calculator
 * is then asked for the collision state. Spheres scale with the projected pixel size at the point,
 * so they keep a similar size on screen. Each mesh is appended together with its color. The
 * focused segment's first position is checked the same way but is marked only if it collides.
 * Joint values are captured first and written back after each pass, so the probing leaves the
 * robot's pose as it was.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers
{
  public class CollisionFreeVisualizer : Overlay3DPathVisualizer
  {
    private IRobotController _controller;

    private IRobotController Controller
    {
      get
      {
        // Keeps the cached controller while it passes the validity check; otherwise it fetches the
        // active one from the robot selection service.
        _controller = Utils.IsNotNullAndIsValid(_controller) ? _controller : Caliburn.Micro.IoC.Get<IRobotSelectionService>().ActiveController;
        return _controller;
      }
    }

    protected override void UpdateVisualization()
    {
      var jointValues = Controller.Joints.Select(x => x.Value).ToList();

      if (!Path.FilteredSegments.IsNullOrEmpty())
      {
        foreach (var pos in Path.FilteredSegments.Select(x => x.Positions[0]))
        {
          var positionMatrix = pos.Position;
          Controller.SetToolCenterPoint(Controller.CurrentBaseInWorld.Inverse() * pos.Position, true, true, true);
          var isCollision = Caliburn.Micro.IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll.determineCollisionState();
          // Colliding points use a factor of 7 instead of 5, so they are drawn 40% larger.
          var sphereSize = (isCollision ? 7 : 5) * Caliburn.Micro.IoC.Get<IApplication>().ActiveWindow.GetProjectedPointPixelSize(positionMatrix.GetP());
          var meshBuilder = new MeshBuilder(false, false);
          meshBuilder.AddSphere(new Point3D(positionMatrix.Px, positionMatrix.Py, positionMatrix.Pz), sphereSize);
          Meshes.Add(meshBuilder.ToMesh(true));

          // Positions that carry the created-via property are blue and the others green; red
          // replaces either color on collision.
          var defaultColor = pos.GetProperty(CollisionFreePlanner.IsCreatedViaPropertyName) != null ? Brushes.Blue.Color : Brushes.Green.Color;
          Colors.Add(isCollision ? Brushes.Red.Color : defaultColor);
        }

        Controller.SetJointValues(jointValues);
      }

      if (SnapperFocus != null && SnapperFocus.FilteredFocusedSegment != null && !SnapperFocus.FilteredFocusedSegment.Positions.IsNullOrEmpty())
      {
        var positionMatrix = SnapperFocus.FilteredFocusedSegment.Positions[0].Position;
        Controller.SetToolCenterPoint(Controller.CurrentBaseInWorld.Inverse() * positionMatrix, true, true, true);
        if (Caliburn.Micro.IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll.determineCollisionState())
        {
          double size = 7 * Caliburn.Micro.IoC.Get<IApplication>().ActiveWindow.GetProjectedPointPixelSize(positionMatrix.GetP()) * 1d;
          var meshBuilder = new MeshBuilder(false, false);
          meshBuilder.AddSphere(new Point3D(positionMatrix.Px, positionMatrix.Py, positionMatrix.Pz), size);
          Meshes.Add(meshBuilder.ToMesh(true));
          Colors.Add(Brushes.Red.Color);
        }

        Controller.SetJointValues(jointValues);
      }
    }
  }
}
