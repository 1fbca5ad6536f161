using System;
using Syritia.Components;
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration
{
    using BelneVel.Common.Technology.Core;

    /// <summary>
    /// The sync command.
    /// </summary>
    public class SyncCommand : ISoftKeyCommand
    {
        /// <summary>
        /// The sync command key.
        /// </summary>
        public const string SyncCommandKey = "SoftKeyBar#TPSync";

        /// <summary>
        /// The sync command name.
        /// </summary>
        private const string syncCommandName = "BelneVel.RoboTeam.SyncCommand";

        /// <summary>
        /// The syncSettingManager.
        /// </summary>
        private readonly ISyncSettingManager syncSettingManager;

        /// <summary>
        /// The sync UI updater.
        /// </summary>
        private readonly ISyncUiUpdater syncUiUpdater;

        /// <summary>
        /// The service provider to use.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// The auth service.
        /// </summary>
        private IAuthorizationService authService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncCommand"/> class.
        /// </summary>
        /// <param name="syncSettingManager">
        /// The sync setting manager.
        /// </param>
        /// <param name="syncUiUpdater">
        /// The sync UI updater.
        /// </param>
        /// <param name="serviceProvider">
        /// The service provider to use.
        /// </param>
        public SyncCommand(ISyncSettingManager syncSettingManager, ISyncUiUpdater syncUiUpdater, IServiceProvider serviceProvider)
        {
            this.syncSettingManager = syncSettingManager;
            this.syncUiUpdater = syncUiUpdater;
            this.serviceProvider = serviceProvider;
        }

        /// <inheritdoc />
        public string CommandKey
        {
            get
            {
                return SyncCommandKey;
            }
        }

        /// <inheritdoc />
        public string CommandName
        {
            get
            {
                return syncCommandName;
            }
        }

        /// <summary>
        /// Gets the auth service.
        /// </summary>
        private IAuthorizationService AuthService
        {
            get
            {
                // The authorization service is fetched on first use and cached.
                return this.authService ?? (this.authService = this.serviceProvider.GetEssentialService<IAuthorizationService>());
            }
        }

        /// <inheritdoc />
        public bool IsEnabled
        {
            get
            {
                // The softkey is disabled when sync or sync changes are denied, or when the user
                // lacks the "RoboTeamILF" right.
                return !this.syncSettingManager.ActualSyncSetting.IsSyncDenied && !this.syncSettingManager.ActualSyncSetting.IsSyncChangeDenied 
                       && AuthService.HasRight("RoboTeamILF");
            }
        }

        /// <inheritdoc />
        public void Execute(object[] args)
        {
            // The effective value is toggled, so while sync is denied setting it true leaves it
            // reading false.
            this.syncSettingManager.ActualSyncSetting.IsSyncActive = !this.syncSettingManager.ActualSyncSetting.IsSyncActive;

            // The form display is updated from the effective active flag after the change.
            this.syncUiUpdater.Commit(this.syncSettingManager.ActualSyncSetting);
        }
    }
}
