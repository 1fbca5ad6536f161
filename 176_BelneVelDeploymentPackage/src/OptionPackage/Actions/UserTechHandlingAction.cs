/*
 * Builds the child actions for an option's user tech files. On installation it adds a KFD folder
 * registration child when any file matches *.kfd, then a copy action per file. On uninstallation
 * it adds the matching unregistration child, then a delete action per file. Other installation
 * actions, such as update, add no children, and files for which the KOP target provider returns no
 * directory are skipped in both cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.Helper;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// This action processor is responsible for the installation and uninstallation behavior of the user tech files of option packages.
    /// </summary>
    public class UserTechHandlingAction : InstallAction
    {
        private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;
        private readonly InstallationAction installationAction;
        /// <summary>
        /// Passed to each CopyAction created on installation.
        /// </summary>
        private readonly bool isOptionUpdate;
        private readonly IKopFileTargetProvider kopFileTargetProvider;
        private readonly string krcDirectory;
        private readonly string optionIdentifier;
        private readonly IEnumerable<FileElementInfo> userTechFiles;

        public UserTechHandlingAction(InstallationAction installationAction, IEnumerable<FileElementInfo> userTechFiles, bool isOptionUpdate, string krcDirectory, string optionIdentifier, IControllerOptionRegistryAccess controllerOptionRegistryAccess, IKopFileTargetProvider kopFileTargetProvider)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionIdentifier, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserTechHandling), optionIdentifier, (int)InstallSequence.UserTechHandling)
        {
            this.installationAction = installationAction;
            this.userTechFiles = userTechFiles;
            this.isOptionUpdate = isOptionUpdate;
            this.krcDirectory = krcDirectory;
            this.optionIdentifier = optionIdentifier;
            this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
            this.kopFileTargetProvider = kopFileTargetProvider;
        }

        public override void Compensate()
        {
        }

        public override void Execute(IInstallationSession session)
        {
        }

        public override void Initialize(IInstallationSession environment)
        {
            this.AddChildren();
        }

        private void AddChildren()
        {
            // There is no default case, so any action other than installation or uninstallation
            // leaves Children empty.
            switch (this.installationAction)
            {
                case InstallationAction.Installation:

                    // The registration child is added before the copy actions, so it comes first
                    // in Children.
                    if (this.userTechFiles.Any(file => FileElementInfoFiltering.IsFileMatchingAnyExtension(file, new Wildcard("*.kfd"))))
                    {
                        this.Children.Add(new RegisterKfdFolderAction(this.optionIdentifier, this.controllerOptionRegistryAccess));
                    }

                    this.AddCopyActions();
                    break;
                case InstallationAction.Uninstallation:

                    if (this.userTechFiles.Any(file => FileElementInfoFiltering.IsFileMatchingAnyExtension(file, new Wildcard("*.kfd"))))
                    {
                        this.Children.Add(new UnregisterKfdFolderAction(this.optionIdentifier, this.controllerOptionRegistryAccess));
                    }

                    this.AddDeleteActions();
                    break;
            }
        }

        /// <summary>
        /// A null or empty target directory from the provider skips the file, so no copy is added
        /// for it.
        /// </summary>
        private void AddCopyActions()
        {
            foreach (FileElementInfo fileElementInfo in this.userTechFiles)
            {
                string targetDirectory = this.kopFileTargetProvider.GetTargetDirectory(KopFileType.UserTechFiles, fileElementInfo, this.krcDirectory);

                if (!String.IsNullOrEmpty(targetDirectory))
                {
                    fileElementInfo.ApplyTargetPath(targetDirectory);
                    this.Children.Add(new CopyAction(fileElementInfo, 100, this.isOptionUpdate));
                }
            }
        }

        /// <summary>
        /// Mirrors AddCopyActions with the same target lookup and skip rule, but adds a
        /// DeleteAction instead of a copy.
        /// </summary>
        private void AddDeleteActions()
        {
            foreach (FileElementInfo fileElementInfo in this.userTechFiles)
            {
                string targetDirectory = this.kopFileTargetProvider.GetTargetDirectory(KopFileType.UserTechFiles, fileElementInfo, this.krcDirectory);

                if (!String.IsNullOrEmpty(targetDirectory))
                {
                    fileElementInfo.ApplyTargetPath(targetDirectory);

                    DeleteAction deleteAction = new DeleteAction(fileElementInfo, 300);
                    this.Children.Add(deleteAction);
                }
            }
        }
    }
}
