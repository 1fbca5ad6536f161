using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Debugging
{
    /// <summary>
    /// Event data for robot added and removed notifications of the debug manager.
    /// </summary>
    public partial class DebugRobotEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the IRobotDebugScope.
        /// </summary>
        public IRobotDebugScope RobotDebugScope
        {
            // Setters are private, so values are fixed when the instance is created.
            get; private set;
        }

        /// <summary>
        /// Gets the component.
        /// </summary>
        public ISimComponent Component
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether the RobotRemoved event is related to a
        /// controller change within this single IRobotDebugScope.
        /// </summary>
        public bool IsControllerReplacement
        {
            // When true the robot stays in the scene, so consumers should keep state tied to the
            // component.
            get; private set;
        }

    }
}
