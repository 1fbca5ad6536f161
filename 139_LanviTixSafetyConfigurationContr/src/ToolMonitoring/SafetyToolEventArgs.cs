using JetBrains.Annotations;
using System;

namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
    /// <summary>
    /// Event args for tool sphere events, identified by sphere id, tool number and controller id
    /// together.
    /// </summary>
    public class SphereEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SphereEventArgs"/>.
        /// </summary>
        public SphereEventArgs(uint sphereId, uint toolNumber, string controllerId)
        {
            SphereId = sphereId;
            ToolNumber = toolNumber;
            ControllerId = controllerId;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SphereEventArgs"/>.
        /// </summary>
        public SphereEventArgs(uint sphereId, uint toolNumber, string controllerId,
            ISafetyToolSphereValidationInfo safetyToolSphereValidationInfo) : this(sphereId, toolNumber, controllerId)
        {
            // Left null when the three-argument constructor is used, which is why the property is
            // marked CanBeNull.
            ValidationInfo = safetyToolSphereValidationInfo;
        }

        /// <summary>
        /// Gets the id of the controller to which the event belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the validation information for the event.
        /// </summary>
        [CanBeNull]
        public ISafetyToolSphereValidationInfo ValidationInfo { get; }

        /// <summary>
        /// Gets the id of the sphere to which the event belongs.
        /// </summary>
        public uint SphereId { get; }

        /// <summary>
        /// Gets the number of the tool to which the event belongs.
        /// </summary>
        public uint ToolNumber { get; }
    }

    /// <summary>
    /// Event args for tool events; the validation info is optional.
    /// </summary>
    public class ToolEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ToolEventArgs"/>.
        /// </summary>
        public ToolEventArgs(string controllerId, uint toolNumber)
        {
            ControllerId = controllerId;
            ToolNumber = toolNumber;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ToolEventArgs"/>.
        /// </summary>
        public ToolEventArgs(string controllerId, uint toolNumber, ISafetyToolValidationInfo safetyToolValidationInfo) :
            this(controllerId, toolNumber)
        {
            // Left null when the two-argument constructor is used.
            ValidationInfo = safetyToolValidationInfo;
        }

        /// <summary>
        /// Gets the id of the controller to which the event belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the validation information for the event.
        /// </summary>
        [CanBeNull]
        public ISafetyToolValidationInfo ValidationInfo { get; }

        /// <summary>
        /// Gets the id of the tool to which the event belongs.
        /// </summary>
        public uint ToolNumber { get; }
    }
}
