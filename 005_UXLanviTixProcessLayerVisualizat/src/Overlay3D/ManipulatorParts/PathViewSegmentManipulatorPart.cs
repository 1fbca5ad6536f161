/*
 * Manages a group of PathManipulatorParts, one for each trajectory part data, and places them
 * under a shared parent visual. A dictionary maps each part to its data so that Remove can find
 * parts by data, and a list keeps the parts in insertion order. Set, Add and Remove change the
 * group. AttachTo inserts the parts and their helper parts into the parent, and after a click
 * inside any part the ContentChanged handler clears the parent and attaches everything again.
 * Visibility, transform and geometry scale are bound from this object to every part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using Landalia.Logging;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.UX.Shared;
using TelveVo.UX.Viewport;
using static TelveVo.UX.Viewport.BindingHelper;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts
{
  public class PathViewSegmentManipulatorPart : ManipulatorPart, IPathViewSegmentManipulatorPart
  {
    #region Constructors

    /// <summary>
    /// Parts created here are not yet in the scene, because Parent stays null until AttachTo is
    /// called.
    /// </summary>
    public PathViewSegmentManipulatorPart(IList<ITrajectoryViewPartData> parts = null)
    {
      PathManipulatorParts = new List<PathManipulatorPart>();
      if (parts != null)
      {
        foreach (var part in parts)
        {
          var manPart = CreatePathManipulatorPart(part);
          collection.Add(manPart, part);
          PathManipulatorParts.Add(manPart);
        }
      }
    }

    #endregion

    #region Fields

    private static readonly ILogger Logger = LoggerFactory.GetLogger<PathViewSegmentManipulatorPart>();

    /// <summary>
    /// Keyed by part, so the same data added twice gives two entries, and Remove takes out both.
    /// </summary>
    readonly Dictionary<PathManipulatorPart, ITrajectoryViewPartData> collection =
      new Dictionary<PathManipulatorPart, ITrajectoryViewPartData>();

    #endregion

    #region Properties

    /// <summary>
    /// Defines if the pathdirection should be shown.
    /// </summary>
    public bool ShowDirection { get; set; }

    /// <summary>
    /// Parent object for rendering.
    /// </summary>
    public ModelVisual3D Parent { get; private set; }

    /// <summary>
    /// Collection of PathPartManipulators.
    /// </summary>
    public IList<PathManipulatorPart> PathManipulatorParts { get; protected set; }

    #endregion

    #region Public Methods
    /// <summary>
    /// Creates, attaches and then rebuilds every part, not only the new ones.
    /// </summary>
    public void Add(IList<ITrajectoryViewPartData> trajectorySegments)
    {
      CreateAndAdd(trajectorySegments);

      Update();
    }

    /// <summary>
    /// Attaches all path parts and their additional parts to the given parent.
    /// </summary>
    /// <param name="parent">Parent object for rendering.</param>
    public void AttachTo(ModelVisual3D parent)
    {
      // Parent is stored even when null, so a later CreateAndAdd only logs and the parts wait for
      // a non-null AttachTo.
      Parent = parent;
      if (parent == null)
      {
        Logger.Trace(() => "PathViewSegmentManipulatorPart.AttachTo() <- end : denied due to parent == null");
        return;
      }

      var visibility = this.Visibility;
      // Visibility is bound into every part, so the parts are collapsed while the children change
      // and then restored.
      this.Visibility = Visibility.Collapsed;
      PathManipulatorParts.ForEach(x =>
      {
        // Parts already under the parent are skipped, and their helper parts are attached only
        // together with a newly added part.
        if (!Parent.Children.Contains(x))
        {
          parent.Children.Add(x);
          x.AdditionalParts.ForEach(y => Attach(parent, y));
        }
      });
      this.Visibility = visibility;
    }

    /// <summary>
    /// Remove the trajectorysegment from the pathview.
    /// </summary>
    public void Remove(IEnumerable<ITrajectoryViewPartData> trajectorySegments)
    {
      if (trajectorySegments == null)
      {
        return;
      }

      trajectorySegments.ForEach(x =>
      {
        // A snapshot is taken because entries are removed from the dictionary inside the loop.
        var targets = this.collection.ToList();
        foreach (var target in targets)
        {
          if (target.Value == x)
          {
            if (target.Value == x)
            {
              // remove the item
              target.Key.ContentChanged -= PathManipulatorPart_ContentChanged;
              target.Key.AdditionalParts.ForEach(y => { Parent?.Children.Remove(y); });
              Parent?.Children.Remove(target.Key);
              PathManipulatorParts.Remove(target.Key);
              collection.Remove(target.Key);
            }
          }
        }
      });
    }

    /// <summary>
    /// Unhooks, resets and removes every part from the parent, then empties both collections.
    /// </summary>
    public void Reset()
    {
      this.PathManipulatorParts.ForEach(x =>
      {
        x.ContentChanged -= PathManipulatorPart_ContentChanged;
        x.Reset();
      });
      this.PathManipulatorParts.ForEach(x => { this.Parent?.Children.Remove(x); });
      PathManipulatorParts.Clear();
      collection.Clear();
    }

    public void Set(IList<ITrajectoryViewPartData> trajectorySegments)
    {
      this.Reset();
      CreateAndAdd(trajectorySegments);
      this.Update();
    }

    /// <summary>
    /// A null selection applies the value to all parts. Otherwise a part is matched when its
    /// PartData shares any position with a given segment. The new value takes effect at the part's
    /// next geometry update.
    /// </summary>
    public void SetTransparent(IEnumerable<ITrajectoryViewPartData> trajectorySegments, double transparencyValue)
    {
      if (trajectorySegments == null)
      {
        PathManipulatorParts.ForEach(y =>
        {
          y.Transparency = transparencyValue;
        });
      }
      else
      {
        trajectorySegments.ForEach(x =>
        {
          foreach (var positionStatement in x.Positions)
          {
            PathManipulatorParts.ForEach(y =>
            {
              if (y.PartData.Positions.Contains(positionStatement))
              {
                y.Transparency = transparencyValue;
              }
            });
          }
        });
      }
    }

    #endregion

    #region Protected Methods

    /// <inheritdoc />
    protected PathManipulatorPart CreatePathManipulatorPart(ITrajectoryViewPartData partData)
    {
      // ShowDirection is copied only at creation, so changing it later does not affect existing
      // parts.
      var manipulatorPart = new PathManipulatorPart(partData) { ShowPathDirection = this.ShowDirection };
      manipulatorPart.BindProperty(VisibilityProperty).ToSource(this, s => s.Visibility);
      manipulatorPart.BindProperty(Manipulator.TargetTransformProperty).ToSource(this, s => s.Transform);
      manipulatorPart.BindProperty(GeometryScaleProperty).ToSource(this, s => s.GeometryScale);
      manipulatorPart.ContentChanged += PathManipulatorPart_ContentChanged;

      return manipulatorPart;
    }

    /// <inheritdoc />
    protected override void UpdateGeometry()
    {
      this.PathManipulatorParts.ForEach(x => x.Update());
    }

    #endregion

    #region Private/Internal Methods

    /// <summary>
    /// Parts that implement IMultiGeometryPart attach themselves; all others become direct
    /// children.
    /// </summary>
    private void Attach(ModelVisual3D parent, Visual3D manipulatorPart)
    {
      if (manipulatorPart is IMultiGeometryPart manipulatorPart3)
      {
        manipulatorPart3.AttachTo(parent);
      }
      else
      {
        parent.Children.Add(manipulatorPart);
      }
    }

    /// <summary>
    /// Each part is attached right away when a parent is already known.
    /// </summary>
    private void CreateAndAdd(IList<ITrajectoryViewPartData> trajectorySegments)
    {
      foreach (var configuration in trajectorySegments)
      {
        var manPart = this.CreatePathManipulatorPart(configuration);
        collection.Add(manPart, configuration);
        this.PathManipulatorParts.Add(manPart);
      }
      AttachTo(this.Parent);
    }

    private void PathManipulatorPart_ContentChanged(object sender, EventArgs e)
    {
      if (sender is ManipulatorPart pathManipulatorPart)
      {
        // first unattach self
        var visibility = Visibility;
        // The sender's parent manipulator is cleared completely. This also removes children that
        // do not belong to this group. The Contains check in AttachTo then re-adds every part
        // together with its current helper parts.
        Visibility = Visibility.Collapsed;

        // now remove gui objects of pathManipulator
        var parent = pathManipulatorPart.ParentManipulator;
        parent.Children.Clear();

        // attach each gui manipulator part again
        AttachTo(parent);
        Visibility = visibility;
      }
    }

    #endregion

    #region IPathViewSegmentManipulatorPart implementation
    /// <summary>
    /// Forwards the interface property to the Visibility that is bound into every part.
    /// </summary>
    Visibility IPathViewSegmentManipulatorPart.Visibility
    {
      get => this.Visibility;
      set => this.Visibility = value;
    }

    #endregion
  }
}
