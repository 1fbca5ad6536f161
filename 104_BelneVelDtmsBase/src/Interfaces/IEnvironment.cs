/*
 * Names a controller, a robot and a robot type, and tells whether something for this environment
 * can run on another one.
 */
namespace BelneVel.Dtms.Base.Interfaces
{
    public interface IEnvironment
    {
        string Controller { get; }
        string Robot { get; }
        string RobotType { get; }

        bool IsExecutableOn(IEnvironment environment);
    }
}
