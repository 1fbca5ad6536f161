/*
 * Holds the read-only inputs that the user files action works from: the modified user files, the
 * option description, the installation action and update flag, the KRC and option installation
 * directories, and the controller type and firmware version used to look up files to delete. All
 * values are set once in the constructor.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class UserFilesHandlingDataContext : IUserFilesHandlingDataContext
    {
        public UserFilesHandlingDataContext(
            IEnumerable<SystemUserFileModifiedFile> systemUserFileModifiedFiles, 
            [NotNull] IOptionDescription optionDescription, 
            bool isOptionUpdate, 
            string krcDirectory, 
            InstallationAction installationAction,
            string optionPackageInstallationPath,
            ControllerType controllerType, 
            Version firmwareVersion)
        {
            // Only the option description is checked for null; every other argument is stored as
            // given.
            if (optionDescription == null)
            {
                throw new ArgumentNullException("optionDescription");
            }

            // The sequence is kept as passed and is enumerated several times by the action, so a
            // lazy sequence is evaluated anew each time.
            this.SystemUserFileModifiedFiles = systemUserFileModifiedFiles;
            this.KrcDirectory = krcDirectory;
            this.InstallationAction = installationAction;
            this.ControllerType = controllerType;
            this.FirmwareVersion = firmwareVersion;
            this.OptionDescription = optionDescription;
            this.IsOptionUpdate = isOptionUpdate;
            this.OptionPackageInstallationPath = optionPackageInstallationPath;
        }

        public InstallationAction InstallationAction { get; private set; }

        public IEnumerable<SystemUserFileModifiedFile> SystemUserFileModifiedFiles { get; private set; }

        public string KrcDirectory { get; private set; }

        public IOptionDescription OptionDescription { get; private set; }

        public bool IsOptionUpdate { get; private set; }

        public ControllerType ControllerType { get; private set; }

        public Version FirmwareVersion { get; private set; }

        public string OptionPackageInstallationPath { get; private set; }
    }
}
