namespace Landalia.WorkVisual.Scripting
{
  /// <summary>
  /// A robot: a kinematic machine of a controller whose catalog entry is a robot.
  /// </summary>
  public interface IScriptingRobot : IScriptingMachine
  {
  }
}
