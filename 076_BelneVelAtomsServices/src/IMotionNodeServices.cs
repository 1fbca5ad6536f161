namespace BelneVel.AtomsServices
{
  /// <summary>
  /// Services for one motion node.
  /// </summary>
  public interface IMotionNodeServices
  {
  }
}
