using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts
{
  public partial class PathManipulatorPart
  {
    /// <summary>
    /// Creates the part for one trajectory segment: its positions in the segment's colour, the dash
    /// line setting from its properties, and the transformation following its base or robot.
    /// </summary>
    /// <param name="partData">The segment to draw.</param>
    public PathManipulatorPart(ITrajectoryViewPartData partData)
      : this(partData?.Positions, partData?.Color ?? StandardColors.Curve)
    {
      PartData = partData;
      TransformationChangedHelper = new TransformationChangedHelper(partData, UpdateTransformation);
      Initialize(partData);
    }
  }
}
