using System;

namespace BelneVel.Common.Technology.RoboTeam.TeamConfiguration
{
    /// <summary>
    /// The sync state of a setting before and after a change.
    /// </summary>
    public class IsSyncActiveEventArgs : EventArgs
    {
        public bool OldValue { get; set; }

        public bool NewValue { get; set; }
    }
}
