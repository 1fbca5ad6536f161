/*
 * Pairs a first and a second set of blending parameters.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IMotionBlending
  {
    BlendingParameters FirstBlendingParameter { get; }

    BlendingParameters SecondBlendingParameter { get; }
  }
}
