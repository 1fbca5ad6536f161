using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using TelveVo.UX.Viewport;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts
{
  /// <summary>
  /// Container for drawing geometry.
  /// </summary>
  public class PathDataManipulatorPart : MultiGeometryPart
  {
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public PathDataManipulatorPart(PathDataGeometryBuilderBase geometryBuilder, ITrajectoryViewPartData partData)
    {
      // The builder is stored before anything else because Update() below and
      // UpdateTransformation() both read it.
      GeometryBuilder = geometryBuilder;

      TransformationChangedHelper = new TransformationChangedHelper(partData, UpdateTransformation);

      // Geometry is placed relative to the part's base when there is one, else to the robot world
      // node; with no part data this is null.
      GeometryBuilder.TransformationToWorld = partData?.Base != null ? partData.Base.TransformationInWorld : partData?.RobotController?.RobotWorldNode.TransformationInWorld;
      // This builds the geometry once at construction, so the part is drawn before any
      // transformation change is reported.
      Update();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Object which does the geometry creation for this part.
    /// </summary>
    public PathDataGeometryBuilderBase GeometryBuilder { get; private set; }

    /// <summary>
    /// The translations etc.
    /// </summary>
    public TransformationChangedHelper TransformationChangedHelper { get; }


    #endregion

    #region Public Methods

    /// <summary>
    /// This only resets the transformation tracking and leaves the built geometries in place.
    /// </summary>
    public void Reset()
    {
      TransformationChangedHelper.Reset();
    }

    #endregion

    #region Protected Methods

    /// <inheritdoc />
    protected override void UpdateGeometry()
    {
      GeometryBuilder.Update();
      // this.GeometryBuilder.Geometries is updated in other threads now.
      // we must assign this list to the value of Geometries dependency property on the UI thread.
      DispatchHelper.DispatchIfNecessary(() =>
      {
        // Geometries must be assigned before the transformation is applied, because
        // UpdateTransformation walks that same list.
        Update(GeometryBuilder.Geometries);
        UpdateTransformation();
      }, Model.Dispatcher);
    }

    #endregion

    #region Private/Internal Methods

    private void UpdateTransformation()
    {
      // The helper is called once for each geometry, so every geometry follows the base's
      // placement.
      this.GeometryBuilder.Geometries.ForEach(x => this.TransformationChangedHelper.UpdateTransformation(x));
    }

    #endregion

  }
}
