/*
 * Moves a Cartesian position by a translation frame in tool, base or world axes; when tool and
 * base frames are given, the implementation also recomputes the pose through Robot.
 */
namespace BelneVel.KernelSystem
{
  using Mada;
  using Math;

  public interface IPositionTransformation
  {
    ICartesianPosition TranslateInTool(ICartesianPosition originalPosition, IFrame translationFrame, IFrame toolFrame, IBaseFrame baseFrame);
    ICartesianPosition TranslateInBase(ICartesianPosition originalPosition, IFrame translationFrame, IFrame toolFrame, IBaseFrame baseFrame);
    ICartesianPosition TranslateInWorld(ICartesianPosition originalPosition, IFrame translationFrame, IFrame toolFrame, IBaseFrame baseFrame);
    IRobot Robot { get; }
  }
}
