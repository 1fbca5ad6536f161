/*
 * Wrapper that exposes a base frame through Base; PositionTransformation passes Base to SetBase.
 */
namespace BelneVel.KernelSystem.Math
{
  public interface IBaseFrame
  {
    IFrame Base { get; }
  }  
}
