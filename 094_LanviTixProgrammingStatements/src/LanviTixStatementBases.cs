/*
 * Declares brake and interrupt mode enumerations and a path statement interface exposing an
 * optional spline block type.
 */
namespace LanviTix.Programming.Statements {
  using LanviTix.ProgrammingCore;
  using LanviTix.ProgrammingCore.Statements;

  public enum BrakeMode {
    None,
    F,
    FF
  }

  public enum InterruptMode {
    OFF,
    ON,
    DISABLE,
    ENABLE
  }

  public interface ISplineBlockStatement : ILanviTixPathStatement {
    MotionSplineBlockType? SplineBlockType { get; }
  }
}
