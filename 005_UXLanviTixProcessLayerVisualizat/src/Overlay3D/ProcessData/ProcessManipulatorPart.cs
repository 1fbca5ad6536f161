/*
 * Draws one process marker in a 3D viewport at point P1, either as a textured square for an image
 * item or as a text label, and keeps its size tied to the camera zoom. Changes to the registered
 * properties route to Manipulator.UpdateGeometry, which builds the mesh only once and afterwards
 * only updates GeometryScale. A mouse press selects the attached statement through the selection
 * manager and runs the geometry info's mouse action. Entering the marker publishes a tooltip
 * message through the event aggregator. The IApplication resolved in the constructor supplies the
 * active window's camera used for the zoom factor.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Caliburn.Micro;
using HelixToolkit.Wpf;
using LanviTix.Programming.TechnologyCore.Statements;
using TelveVo.Create3D;
using TelveVo.UX.Input;
using TelveVo.UX.Shared;
using TelveVo.UX.Viewport;
using IEventAggregator = Caliburn.Micro.IEventAggregator;
using Point = System.Windows.Point;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData
{
  public class ProcessManipulatorPart : ManipulatorPart
  {
    /// <summary>
    /// A change to any of these registered properties except MouseCursorPosition calls
    /// Manipulator.UpdateGeometry.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(ProcessManipulatorPart),
      new UIPropertyMetadata(10.0,
        Manipulator.UpdateGeometry));

    public static readonly DependencyProperty HorizontalDirectionProperty = DependencyProperty.Register("HorizontalDirection", typeof(Vector3D?), typeof(ProcessManipulatorPart),
      new UIPropertyMetadata(new Vector3D(1, 0, 0),
        Manipulator.UpdateGeometry));

    public static readonly DependencyProperty MouseCursorPositionProperty = DependencyProperty.Register("MouseCursorPosition", typeof(double), typeof(ProcessManipulatorPart),
      new UIPropertyMetadata(0.0));

    public static readonly DependencyProperty P1Property = DependencyProperty.Register("P1", typeof(Vector3), typeof(ProcessManipulatorPart),
      new UIPropertyMetadata(Manipulator.UpdateGeometry));

    public static readonly DependencyProperty VerticalDirectionProperty = DependencyProperty.Register("VerticalDirection", typeof(Vector3D?), typeof(ProcessManipulatorPart),
      new UIPropertyMetadata(new Vector3D(0, 0, 1),
        Manipulator.UpdateGeometry));

    protected IApplication _application;

    public ProcessManipulatorPart()
    {
      // Resolved once here; UpdateGeometry reads this application's active window camera each time
      // it runs.
      _application = IoC.Get<IApplication>(null);
    }

    public double FontSize
    {
      get { return (double) GetValue(FontSizeProperty); }
      set { SetValue(FontSizeProperty, value); }
    }

    public Vector3D? HorizontalDirection
    {
      get { return (Vector3D?) GetValue(HorizontalDirectionProperty); }
      set { SetValue(HorizontalDirectionProperty, value); }
    }

    public double MouseCursorPosition
    {
      get { return (double) GetValue(MouseCursorPositionProperty); }
      set
      {
        // Only a change in the truncated integer part is stored: 3.2 to 3.7 is skipped and 3.9 to
        // 4.1 is stored. Because truncation goes toward zero, -0.5 and 0.5 count as equal.
        if ((int) MouseCursorPosition != (int) value)
        {
          SetValue(MouseCursorPositionProperty, value);
        }
      }
    }

    public Vector3 P1
    {
      get { return (Vector3) GetValue(P1Property); }
      set { SetValue(P1Property, value); }
    }

    public ProcessManipulator Parent { get; set; }

    public IPositionFrame PositionFrame { get; set; }

    public IProcessGeometryInfo ProcessGeometryInfo { get; set; }

    public InlineFormMotionStatement Statement { get; internal set; }

    public Vector3D? VerticalDirection
    {
      get { return (Vector3D?) GetValue(VerticalDirectionProperty); }
      set { SetValue(VerticalDirectionProperty, value); }
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      // A press that HelperViewport.ConsumeDoubleClick reports as consumed is ignored here.
      if (HelperViewport.ConsumeDoubleClick(e))
      {
        return;
      }

      // Without a statement, the press is left unhandled and nothing is selected.
      if (Statement == null)
      {
        return;
      }

      base.OnMouseDown(e);
      // Marking the event handled stops the press from reaching further handlers along its route.
      e.Handled = true;

      if (ProcessGeometryInfo.MouseAction != null)
      {
        ProcessGeometryInfo.MouseAction();
      }

      // let the statement list view know which statement has been selected
      var selectionManager = IoC.Get<ISelectionManager>(null);
      selectionManager?.SetSelection(Statement);
    }

    protected override void OnMouseEnter(MouseEventArgs e)
    {
      base.OnMouseEnter(e);
      if (e == null)
      {
        return;
      }

      // The title comes from the statement's display name and the description from the process
      // name, and either may be null.
      PostMessage(Statement?.DisplayName, ProcessGeometryInfo?.ProcessName, e.GetPosition(this));
    }

    protected override void UpdateGeometry()
    {
      // Nothing is drawn while the part is hidden or before a parent manipulator is assigned.
      if (Visibility != Visibility.Visible ||
          Parent == null)
      {
        return;
      }

      Color = Colors.Green;

      // A fallback info with the name "unknown", a gray foreground and a transparent background
      // gives the drawing code below something to draw.
      if (ProcessGeometryInfo == null)
      {
        ProcessGeometryInfo = new ProcessGeometryInfo(null, "unknown", WebUtility.HtmlDecode("&#x1F48E;"), new SolidColorBrush(Colors.Gray),
          new SolidColorBrush(Colors.Transparent));
      }

      // The absolute camera scale factor at P1 becomes GeometryScale, so the marker's on-screen
      // size follows the zoom.
      double zoomFactor = Math.Abs(_application.ActiveWindow.Camera.GetGeometryScaleFactor(P1));

      // Once geometry exists, later calls only rescale it; changes to P1, FontSize, the directions
      // or the item do not rebuild it while Model.Geometry is set.
      if (Model.Geometry != null)
      {
        // just update the scale factor
        GeometryScale = zoomFactor;
        return;
      }


      var fontSize = FontSize;

      var isWireFrame = false;
      Vector3D verticalDir = VerticalDirection ?? new Vector3D(0, 1, 0);
      // The horizontal axis is the cross product of the vertical and the given horizontal
      // direction, not the given direction itself: the defaults (0,0,1) and (1,0,0) give (0,1,0).
      // A null HorizontalDirection falls back to (1,0,0) unchanged.
      Vector3D horizontalDir = HorizontalDirection != null ? Vector3D.CrossProduct(verticalDir, (Vector3D) HorizontalDirection) : new Vector3D(1, 0, 0);

      // P1 passes through HandleHelpers.ScaledTo with factor 0.001 before it is used as the
      // marker's first corner.
      var position = HandleHelpers.ScaledTo(P1, 0.001);

      if (ProcessGeometryInfo.Item is ImageSource)
      {
        // This is the side length of the image square before GeometryScale is applied.
        var scale = 0.04;

        var meshBuilder = new MeshBuilder();
        // The corners run from the position along the vertical axis, across the horizontal axis
        // and back, forming the single quad passed to AddPolygon.
        var positions = new List<Point3D>
        {
          position,
          position + verticalDir*scale,
          position + verticalDir*scale + horizontalDir*scale,
          position + horizontalDir*scale
        };
        meshBuilder.AddPolygon(positions);
        var diffuseMaterial = new DiffuseMaterial();
        var imageBrush = new ImageBrush();
        imageBrush.ImageSource = ProcessGeometryInfo.Item as ImageSource;
        imageBrush.Stretch = Stretch.Fill;
        // The near-zero diagonal entries, with 1 and -1 off the diagonal, turn the image a quarter
        // turn in the brush's relative 0..1 space, and the X offset of 1 brings it back inside
        // that space: corner (0,0) maps to (1,0) and (1,0) maps to about (1,1).
        imageBrush.RelativeTransform = new MatrixTransform(
          6.12303176911189E-17, 1,
          -1, 6.12303176911189E-17,
          1, 0);
        diffuseMaterial.Brush = imageBrush;
        var mesh3D = meshBuilder.ToMesh();
        Model.Geometry = mesh3D;
        Model.Material = diffuseMaterial;
        // Using the same material on the back keeps the image visible when the quad is seen from
        // behind.
        Model.BackMaterial = diffuseMaterial;
        GeometryScale = zoomFactor;
      }
      else
      {
        // Non-image items are drawn as text from their ToString, using the label colors, FontSize
        // and the axes computed above.
        var geometryModel3D = GeometryCreator.CreateTextLabelModel3D(ProcessGeometryInfo.Item.ToString(),
          ProcessGeometryInfo.Foreground,
          ProcessGeometryInfo.Background,
          fontSize, 0.1, isWireFrame, position, horizontalDir, verticalDir, 0, 0, false);

        GeometryScale = zoomFactor;

        Model.Geometry = geometryModel3D.Geometry;
        Model.Material = geometryModel3D.Material;
        Model.BackMaterial = geometryModel3D.BackMaterial;
      }
    }

    protected void UpdateHitPlane()
    {
      // Inverting the view matrix gives the camera's world transform, and its third row is taken
      // as the viewing direction.
      var matrix = ParentViewport.Camera.GetViewMatrix().Inverse(); // get the camera direction
      //https://www.scratchapixel.com/lessons/mathematics-physics-for-computer-graphics/lookat-function

      var camDirection = new Vector3D(matrix.M31, matrix.M32, matrix.M33);
      var rightVector = ToWorld(new Vector3D(1, 1, 1));

      var newCam = Vector3D.CrossProduct(camDirection, rightVector);
      // Crossing twice with rightVector yields a normal that is perpendicular to rightVector and
      // lies in the plane spanned by the camera direction and rightVector.
      HitPlaneNormal = Vector3D.CrossProduct(newCam, rightVector);
    }

    private void PostMessage(string message, string description, Point position)
    {
      // The tooltip is shown only when the process name is non-empty; a title alone does not make
      // it visible.
      var isVisible = !string.IsNullOrEmpty(description);

      var toolTipDisplayMessage = new ToolTipDisplayMessage
      {
        Show = isVisible,
        Description = description,
        Title = message,
        X = position.X + 20,
        Y = position.Y + 20
      };
      var eventAggregator = IoC.Get<IEventAggregator>(null);
      // If IoC returns no event aggregator, nothing is published.
      eventAggregator?.Publish(toolTipDisplayMessage);
    }
  }
}
