/*
 * Pairs a position transformation with its display name.
 */
namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
  public interface ITransformationDescription
  {
    string DisplayName { get; }
    IPositionTransformation Transformation { get; }
  }
}
