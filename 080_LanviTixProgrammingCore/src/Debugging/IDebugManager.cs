using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Debugging
{
    /// <summary>
    /// Tracks debug scopes for robots as they enter or leave the simulation.
    /// </summary>
    public interface IDebugManager
    {
        /// <summary>
        /// Occurs when new Robot is Added.
        /// </summary>
        event System.EventHandler<DebugRobotEventArgs> RobotAdded;

        /// <summary>
        /// Occurs when the Robot is Removed.
        /// </summary>
        event System.EventHandler<DebugRobotEventArgs> RobotRemoved;

        /// <summary>
        /// Gets an IRobotDebugScope corresponding to the Component.
        /// </summary>
        /// <param name="component">the corresponding component to the Robot.</param>
        /// <returns> IRobotDebugScope if available otherwise null.</returns>
        IRobotDebugScope GetRobotDebugScope(ISimComponent component);
    }
}
