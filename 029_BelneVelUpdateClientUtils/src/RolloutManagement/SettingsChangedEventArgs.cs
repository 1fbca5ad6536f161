using System;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///     Class holding information about an changed settings.
    /// </summary>
    /// <seealso cref="EventArgs" />
    public class SettingsChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SettingsChangedEventArgs" /> class.
        /// </summary>
        public SettingsChangedEventArgs()
        {
        }
    }
}
