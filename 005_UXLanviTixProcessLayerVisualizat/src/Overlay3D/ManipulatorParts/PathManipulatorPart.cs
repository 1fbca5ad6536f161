/*
 * Draws one trajectory part as a clickable 3D path and adds extra helper geometry when it is
 * clicked. PathGeometryBuilder builds the path mesh, and UpdateGeometry copies its first geometry
 * into Model on the UI thread. A left click first clears the previous helper parts. It then adds
 * PathDataManipulatorPart helpers depending on the held modifier keys and raises ContentChanged so
 * the owner can re-attach them to the scene. Tooltip show and hide requests go out as
 * ToolTipDisplayMessage through the Caliburn event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.Create3D;
using TelveVo.UX.Input;
using TelveVo.UX.Shared;
using TelveVo.UX.Viewport;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts
{
  /// <summary>
  /// Container for drawing geometry.
  /// </summary>
  public partial class PathManipulatorPart : ManipulatorPart
  {
    #region Fields

    private readonly ToolTipHelper toolTipHelper = new ToolTipHelper();
    /// <summary>
    /// Keys that are looked up by Name in PartData.Properties.
    /// </summary>
    public static readonly string PropertyNameCustomToolTip = "PropertyNameCustomToolTip";
    public static readonly string PropertyNameIsDashLine = "IsDashLine";
    public static readonly string PropertyNameOnMouseDownAction = "OnMouseDownAction";

    /// <summary>
    /// Resolved from the IoC container in the constructor and used by PostMessage to publish
    /// tooltip messages.
    /// </summary>
    private readonly IEventAggregator _eventAggregator;

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="pathData">List of positions for Geometry.</param>
    /// <param name="pathColor">Color for the geometry.</param>
    public PathManipulatorPart(
      IList<IPosition> pathData,
      Color pathColor)
    {
      _eventAggregator = IoC.Get<IEventAggregator>();
      // Subscribes this instance to the aggregator; the shown code only publishes through it.
      _eventAggregator.Subscribe(this);

      PathGeometryBuilder = new PathGeometryBuilder(pathData, pathColor);
      // Starts empty so the ForEach calls in Reset, UpdateGeometry and OnMouseDown never see a
      // null list.
      AdditionalParts = new List<ManipulatorPart>();
    }

    #endregion

    #region Events

    /// <summary>
    /// Event for when the PartData or the AdditionalParts change.
    /// </summary>
    public event EventHandler<EventArgs> ContentChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Additional parts which need to be rendered.
    /// </summary>
    public IList<ManipulatorPart> AdditionalParts { get; set; }

    /// <summary>
    /// Data which defines this part.
    /// </summary>
    public ITrajectoryViewPartData PartData { get; protected set; }

    /// <summary>
    /// Object which does the geometry creation for this part.
    /// </summary>
    public PathGeometryBuilder PathGeometryBuilder { get; protected set; }

    /// <summary>
    /// Show the path direction as lines.
    /// </summary>
    public bool ShowPathDirection
    {
      get
      {
        return PathGeometryBuilder.ShowPathDirection;
      }
      set
      {
        PathGeometryBuilder.ShowPathDirection = value;
        // Changing the direction flag only takes effect after the builder rebuilds, so the setter
        // triggers a geometry update.
        Update();
      }
    }

    /// <summary>
    /// The translations etc.
    /// </summary>
    public TransformationChangedHelper TransformationChangedHelper { get; }

    /// <summary>
    /// Transparency for the color.
    /// </summary>
    public double Transparency { get; set; } = 0.0;

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns the transformation helpers of this part and of every PathDataManipulatorPart helper
    /// to their start state; unlike ResetAdditionalParts it keeps the helper list.
    /// </summary>
    public void Reset()
    {
      TransformationChangedHelper?.Reset();
      AdditionalParts.ForEach(x =>
      {
        if (x is PathDataManipulatorPart pathPartX)
        {
          pathPartX.Reset();
        }
      });
    }

    #endregion

    #region Protected Methods

    /// <inheritdoc />
    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      // Handled is set before the click is processed so the event does not reach other elements.
      base.OnMouseDown(e);

      e.Handled = true;

      // Each click starts from an empty helper list, so a click without modifiers only removes the
      // previous helpers.
      ResetAdditionalParts();

      // Prevent double execution of our commands.
      // It should only be called once (on mouse up) instead of twice.
      bool isDoubleHandled = e.ConsumeDoubleClick();
      if (!isDoubleHandled && Visibility == Visibility.Visible)
      {
        // Handle left click.
        if (e.ChangedButton == MouseButton.Left && this.PartEnabled)
        {
          e.Handled = true;

          AddAdditionalPartsDependingOnModifiers();

          // An empty description hides any tooltip while the helpers are added.
          this.PostMessage(string.Empty, "", new Point());
        }
      }

      // call an action if it is set
      ((this.PartData.Properties.FirstOrDefault(p => p.Name == PropertyNameOnMouseDownAction))?.Value as Action<MouseButtonEventArgs>)?.Invoke(e);

      // Raised on every non-null mouse down, including a consumed double click, so the owner
      // re-attaches the new or removed helper parts.
      ContentChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnMouseEnter(MouseEventArgs e)
    {
      base.OnMouseEnter(e);
      if (e == null)
      {
        return;
      }

      // The tooltip text comes from PartData; help lines about the helper parts are appended only
      // when tooltip help is switched on.
      toolTipHelper.FillToolTipData(PartData, out var title, out var description);
      description = toolTipHelper.ToolTipHelpAdditionalMessages(description, AdditionalParts, PathVisualizerManipulator.IsToolTipHelp());
      // The title is passed as PostMessage's second argument, so a non-empty title makes the
      // tooltip show.
      PostMessage(description, title, e.GetPosition(this));
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
      base.OnMouseLeave(e);
      if (e == null)
      {
        return;
      }

      // An empty second argument sets Show to false and hides the tooltip.
      PostMessage(string.Empty, "", new Point());
    }

    /// <inheritdoc />
    protected override void UpdateGeometry()
    {
      // Helper builders are rebuilt on the calling thread before the dispatch, so the UI-thread
      // block below only reads finished geometry.
      this.AdditionalParts.ForEach(x =>
      {
        if (x is PathDataManipulatorPart pathDataManipulatorPart)
        {
          pathDataManipulatorPart.GeometryBuilder.Update();
        }
      });

      PathGeometryBuilder.Update();

      // When the builder produces no geometry, Model keeps its old mesh and the helper parts are
      // not updated.
      if (PathGeometryBuilder.Geometries.Count > 0)
      {
        // Only the first built geometry is shown by this part.
        GeometryModel3D geometry = PathGeometryBuilder.Geometries[0];

        // Changing the model is done on the main thread. (WPF UI thread)
        DispatchHelper.DispatchIfNecessary(() =>
        {
          ApplyTransparency(geometry);

          // Copy values of the model.
          Model.Geometry = geometry.Geometry;
          Model.Material = geometry.Material;
          Model.BackMaterial = geometry.BackMaterial;

          // The transformation is applied again after the geometry is replaced, followed by the
          // helper updates.
          UpdateTransformation();

          this.AdditionalParts.ForEach(x => x.Update());
        }, Model.Dispatcher);
      }
    }

    /// <summary>
    /// Each modifier is checked on its own. For example, Shift+Ctrl adds frame arrows and point
    /// helpers in a single click.
    /// </summary>
    private void AddAdditionalPartsDependingOnModifiers()
    {
      if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
      {
        // Draw frame arrows with shift key.
        this.AdditionalParts.Add(new PathDataManipulatorPart(new FrameArrowGeometryBuilder(PathGeometryBuilder.PathData), this.PartData));
      }

      if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
      {
        // Draw position points with control key.
        AddPositionGeometriesToAdditionalParts();
      }

      if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
      {
        // Draw target lines with alt key.
        AddTargetLinesGeometriesToAdditionalParts();
      }
    }

    /// <summary>
    /// Splits the positions into three groups and adds one black point part per non-empty group, so
    /// it adds at most three parts. Positions with an RCS position are drawn at their Cartesian
    /// target matrix. Among these, blending segments form their own group. Other PathViewPositions
    /// use their own Position. Positions of any other type are passed through unchanged.
    /// </summary>
    private void AddPositionGeometriesToAdditionalParts()
    {
      IList<IPosition> poslistBlend = new List<IPosition>();
      IList<IPosition> poslist = new List<IPosition>();
      IList<IPosition> positions = new List<IPosition>();

      this.PartData.Positions.ForEach(x =>
      {
        if (x is PathViewPosition pPathViewPosition)
        {
          // regressionsposition are blendingpositions
          if (pPathViewPosition.RcsPosition != null && pPathViewPosition.RcsPosition.InterpolationSegment.IsBlending)
          {
            poslistBlend.Add(new PathViewPosition() { Position = pPathViewPosition.RcsPosition.CartesianPosition.Value.TargetMatrix });
          }
          else if (pPathViewPosition.RcsPosition != null)
          {
            poslist.Add(new PathViewPosition() { Position = pPathViewPosition.RcsPosition.CartesianPosition.Value.TargetMatrix });
          }
          else
          {
            poslist.Add(new PathViewPosition() { Position = pPathViewPosition.Position });
          }
        }
        else
        {
          positions.Add(x);
        }
      });
      // Empty groups are skipped so that no part without points is created.
      if (!poslistBlend.IsNullOrEmpty())
      {
        this.AdditionalParts.Add(new PathDataManipulatorPart(new PointGeometryBuilder(poslistBlend, Brushes.Black.Color), this.PartData));
      }
      if (!poslist.IsNullOrEmpty())
      {
        this.AdditionalParts.Add(new PathDataManipulatorPart(new PointGeometryBuilder(poslist, Brushes.Black.Color), this.PartData));
      }
      if (!positions.IsNullOrEmpty())
      {
        this.AdditionalParts.Add(new PathDataManipulatorPart(new PointGeometryBuilder(positions, Brushes.Black.Color), this.PartData));
      }
    }

    /// <summary>
    /// For every PathViewPosition that has a motion target, builds a two-point line from its
    /// Cartesian target matrix to its reference position. For example, three such positions give
    /// three separate green parts.
    /// </summary>
    private void AddTargetLinesGeometriesToAdditionalParts()
    {
      IList<IList<IPosition>> distanceToTargets = new List<IList<IPosition>>();
      this.PartData.Positions.ForEach(x =>
      {
        if (x is PathViewPosition pathViewPosition)
        {
          if (pathViewPosition.RcsPosition != null && pathViewPosition.RcsPosition.MotionTarget != null)
          {
            var refPos = pathViewPosition.RcsPosition.ReferencePosition;
            distanceToTargets.Add(new List<IPosition>() {
              new PathViewPosition() { Position = pathViewPosition.RcsPosition.CartesianPosition.Value.TargetMatrix},
              new PathViewPosition() { Position = refPos }
            });
          }
        }
      });
      distanceToTargets.ForEach(x =>
      {
        // all segments are set to not blending
        this.AdditionalParts.Add(new PathDataManipulatorPart(new PathGeometryBuilder(x, Brushes.Green.Color) { ShowPathDirection = false }, this.PartData));
      });
    }

    /// <summary>
    /// Opacity is set to 1 minus Transparency, so a Transparency of 0.3 gives 0.7. Only diffuse and
    /// emissive children of a MaterialGroup are changed. At 1.0 or above nothing is changed, and
    /// the brushes keep their previous opacity.
    /// </summary>
    private void ApplyTransparency(GeometryModel3D geometry)
    {
      if (this.Transparency < 1.0)
      {
        if (geometry.Material is MaterialGroup materialGroup)
        {
          materialGroup.Children.ForEach(x =>
          {
            if (x is DiffuseMaterial difMaterial)
            {
              difMaterial.Brush.Opacity = 1.0 - this.Transparency;
            }

            if (x is EmissiveMaterial emisMaterial)
            {
              emisMaterial.Brush.Opacity = 1.0 - this.Transparency;
            }
          });
        }
      }
    }

    /// <summary>
    /// Copies the optional IsDashLine property value, which is cast to bool, onto the builder;
    /// without that property the builder's setting stays as it is.
    /// </summary>
    private void Initialize(IViewPartData partData)
    {
      var dashLineProp = partData?.Properties.FirstOrDefault(x => x.Name == PropertyNameIsDashLine);
      if (dashLineProp != null)
      {
        PathGeometryBuilder.IsDashLine =(bool) dashLineProp.Value;
      }
    }

    /// <summary>
    /// Show depends only on the second argument. The first argument becomes the Title. The tooltip
    /// is offset by 20 on each axis, so a point at (100, 50) gives (120, 70).
    /// </summary>
    private void PostMessage(string message, string description, Point position)
    {
      bool show = !string.IsNullOrEmpty(description);
      ToolTipDisplayMessage tooltipMassage = new ToolTipDisplayMessage()
      {
        Show = show,
        Description = description,
        Title = message,
        X = position.X + 20d,
        Y = position.Y + 20d
      };
      this._eventAggregator.Publish(tooltipMassage);
    }

    /// <summary>
    /// Resets the helper transformations before clearing the list, so removed helpers do not keep a
    /// changed transformation.
    /// </summary>
    private void ResetAdditionalParts()
    {
      this.AdditionalParts.ForEach(x =>
      {
        if (x is PathDataManipulatorPart pathPartX)
        {
          pathPartX.Reset();
        }
      });
      this.AdditionalParts.Clear();
    }

    private void UpdateTransformation()
    {
      TransformationChangedHelper?.UpdateTransformation(Model);
    }

    #endregion
  }
}
