/*
 * Builds the IBackupConfiguration for each action by combining the parsed command line with a
 * configuration supplied by the caller. Restore and init start from a copy of that configuration
 * and override only selected values. Backup does the same when -us is given; otherwise it builds a
 * fresh configuration from command-line values alone and expands directory patterns against the
 * device info.
 */
using BelneVel.BackupManagerService.Configuration;
using BelneVel.Contracts.DeviceInfoService;
using System.Collections.Generic;

namespace BelneVel.BackupManager.Configuration
{
    internal static class ConfigurationProvider
    {
        /// <summary>
        /// Only DoActivation (-da) comes from the command line; every other value is copied from
        /// the local configuration.
        /// </summary>
        public static IBackupConfiguration CreateRestoreConfiguration(BackupManagerConfiguration commandLineConfig, BackupConfiguration localConfiguration)
        {
            IBackupConfiguration configuration = new BackupConfiguration(localConfiguration);
            configuration.DoActivation = commandLineConfig.DoActivation;

            return configuration;
        }

        /// <summary>
        /// With -us the given configuration is kept and only IpAddress comes from the command line;
        /// without it the copy made below is discarded, so nothing from defaultConfiguration
        /// survives.
        /// </summary>
        internal static IBackupConfiguration CreateBackupConfiguration(
            BackupManagerConfiguration commandLineConfig, BackupConfiguration defaultConfiguration, FullDeviceInfo fullDeviceInfo)
        {
            IBackupConfiguration configuration = new BackupConfiguration(defaultConfiguration);

            if (commandLineConfig.LoadSettingsFile)
            {
                configuration.IpAddress = commandLineConfig.IpAddress;
            }
            else
            {
                configuration = CreateBackupConfiguration(commandLineConfig, fullDeviceInfo);
            }

            return configuration;
        }

        /// <summary>
        /// An override applies only when the parsed dictionary contains that exact key, and then
        /// the command-line value is copied even if it is empty or zero.
        /// </summary>
        internal static IBackupConfiguration CreateInitConfiguration(
            BackupManagerConfiguration commandLineConfig, IBackupConfiguration defaultConfiguration, IDictionary<string, string> claps)
        {
            IBackupConfiguration configuration = new BackupConfiguration(defaultConfiguration);

            if (claps.ContainsKey("HistoryCount"))
            {
                configuration.HistoryCount = commandLineConfig.HistoryCount;
            }
            if (claps.ContainsKey("ProjectBackupDirectory"))
            {
                configuration.ProjectBackupDirectoryPath = commandLineConfig.ProjectBackupDirectory;
            }
            if (claps.ContainsKey("KopFileStorageDirectory"))
            {
                configuration.KopBackupDirectoryPath = commandLineConfig.KopFileStorageDirectory;
            }

            return configuration;
        }

        private static IBackupConfiguration CreateBackupConfiguration(
            BackupManagerConfiguration commandLineConfig, FullDeviceInfo fullDeviceInfo)
        {
            IBackupConfiguration configuration = 
                new BackupConfiguration { CreateDateTimeDirectory = commandLineConfig.CreateDateTimeDirectory };

            // A HistoryCount of 0 or below leaves the default of a new BackupConfiguration in
            // place.
            if (commandLineConfig.HistoryCount > 0)
            {
                configuration.HistoryCount = commandLineConfig.HistoryCount;
            }

            // The project directory also fills the option-package directory, so it acts as the
            // fallback when KopFileStorageDirectory is not given; without device info the pattern
            // is stored unexpanded.
            if (!string.IsNullOrEmpty(commandLineConfig.ProjectBackupDirectory))
            {
                var subFolderFormatter = new SubFolderPatternFormatter(commandLineConfig.ProjectBackupDirectory);
                var projectBackupDirectory = fullDeviceInfo != null
                    ? subFolderFormatter.Format(fullDeviceInfo)
                    : commandLineConfig.ProjectBackupDirectory;

                configuration.ProjectBackupDirectoryPath = projectBackupDirectory;
                configuration.KopBackupDirectoryPath = projectBackupDirectory;
            }

            // This runs after the project block, so an explicit option-package directory overrides
            // that fallback.
            if (!string.IsNullOrEmpty(commandLineConfig.KopFileStorageDirectory))
            {
                var subFolderFormatter = new SubFolderPatternFormatter(commandLineConfig.KopFileStorageDirectory);
                var kopBackupDirectory = fullDeviceInfo != null
                    ? subFolderFormatter.Format(fullDeviceInfo)
                    : commandLineConfig.KopFileStorageDirectory;

                configuration.KopBackupDirectoryPath = kopBackupDirectory;
            }

            // Network credentials are taken only for a backup that names a target directory;
            // otherwise Username and Password stay unset.
            if (commandLineConfig.ActionType == ActionType.Backup)
            {
                if (!string.IsNullOrEmpty(commandLineConfig.ProjectBackupDirectory) ||
                    !string.IsNullOrEmpty(commandLineConfig.KopFileStorageDirectory))
                {
                    configuration.Username = commandLineConfig.User;
                    configuration.Password = commandLineConfig.Password;
                }
            }

            if(!string.IsNullOrEmpty(commandLineConfig.IpAddress))
            {
                configuration.IpAddress = commandLineConfig.IpAddress;
            }

            // These three switches apply only to backup; other actions keep the defaults of a new
            // BackupConfiguration.
            if(commandLineConfig.ActionType == ActionType.Backup)
            {
                configuration.OnlySaveActiveProject = commandLineConfig.OnlySaveActiveProject;
                configuration.SuppressHistory = commandLineConfig.SuppressHistory;
                configuration.BackupMode = commandLineConfig.BackupMode;
            }
            
            configuration.SuppressOptions = commandLineConfig.SuppressOptions;
            configuration.SuppressRdcData = commandLineConfig.SuppressRdcData;

            configuration.Silent = commandLineConfig.Silent;

            return configuration;
        }
    }
}
