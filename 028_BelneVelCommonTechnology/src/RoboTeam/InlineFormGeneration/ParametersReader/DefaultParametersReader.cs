using System;

using BelneVel.Common.Technology.RoboTeam.Interfaces;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.ParametersReader
{
    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    /// The default parameters reader.
    /// </summary>
    public class DefaultParametersReader : IParametersReader
    {
        /// <summary>
        /// The parameters.
        /// </summary>
        private readonly InlineFormParameters parameters;

        /// <summary>
        /// The messages.
        /// </summary>
        private readonly Messages messages;

        /// <summary>
        /// The sync setting manager.
        /// </summary>
        private readonly ISyncSettingManager syncSettingManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultParametersReader"/> class.
        /// </summary>
        /// <param name="syncSettingManager">
        /// The sync setting manager.
        /// </param>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="messages">
        /// The messages.
        /// </param>
        public DefaultParametersReader(ISyncSettingManager syncSettingManager, InlineFormParameters parameters, Messages messages)
        {
            this.syncSettingManager = syncSettingManager;
            this.parameters = parameters;
            this.messages = messages;
        }

        /// <summary>
        /// The import sync parameters.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool ImportSyncParameters()
        {
            // Both the mark and the robot list must be present; otherwise nothing changes and
            // false is returned.
            if (this.parameters.ContainsKey("SyncLabel") && this.parameters.ContainsKey("CoopRobots"))
            {
                var syncMark = this.parameters["SyncLabel"];
                // The mark is set before the list is parsed, so it stays set even when parsing
                // fails.
                this.syncSettingManager.ActualSyncSetting.SyncMark = syncMark;
                try
                {
                    this.syncSettingManager.SynchronizeTeam(this.parameters["CoopRobots"]);
                    // The flag is set again because IsSyncActive reads false while sync is denied.
                    this.syncSettingManager.ActualSyncSetting.IsSyncActive = true;
                }
                catch (Exception)
                {
                    this.messages.ShowMessageFromModule("RoboTeam", "TechHandler#SyncSettingNoLongerValid");
                    this.syncSettingManager.ActualSyncSetting.IsSyncActive = false;
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
