using BelneVel.Dtms.Base.Enums;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface ITopologyAlarm
    {
        /// <summary>
        /// Gets the severity of the alarm (only info, warn and error are relevant).
        /// </summary>
        /// <value>
        /// The severity.
        /// </value>
        AlarmSeverity Severity { get; }
    }
}
