// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IRobot : INamed
    {
        ISimComponent Component { get; }
        IRobotExecutor Executor { get; }
        IRobotController RobotController { get; }

        /// <summary>The robot's controller (joints, world node).</summary>
        IRobotController Controller { get; }

        bool IsValid { get; }
    }
}
