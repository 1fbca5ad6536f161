using System;
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration
{
    using BelneVel.Common.Technology.Core;

    /// <summary>
    /// The command factory.
    /// </summary>
    public class CommandFactory : ICommandFactory
    {
        /// <summary>
        /// The sync setting manager.
        /// </summary>
        private readonly ISyncSettingManager syncSettingManager;

        /// <summary>
        /// The sync ui updater.
        /// </summary>
        private readonly ISyncUiUpdater syncUiUpdater;

        /// <summary>
        /// The service provider to use.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// The sync command.
        /// </summary>
        private SyncCommand syncCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandFactory"/> class.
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
        public CommandFactory(ISyncSettingManager syncSettingManager, ISyncUiUpdater syncUiUpdater, IServiceProvider serviceProvider)
        {
            this.syncSettingManager = syncSettingManager;
            this.syncUiUpdater = syncUiUpdater;
            this.serviceProvider = serviceProvider;
        }

        /// <inheritdoc />
        public ISoftKeyCommand GetCommand(string key)
        {
            // Keys are compared case-insensitively; only the sync softkey key is known here.
            if (key.ToLowerInvariant() == SyncCommand.SyncCommandKey.ToLowerInvariant())
            {
                // One SyncCommand is created lazily and reused on every later request from this
                // factory.
                return this.syncCommand
                       ?? (this.syncCommand = new SyncCommand(
                           this.syncSettingManager, 
                           this.syncUiUpdater,
                           this.serviceProvider));
            }

            // Any other key throws instead of returning null.
            throw new InvalidOperationException("Command not supported at the moment");
        }
    }
}
