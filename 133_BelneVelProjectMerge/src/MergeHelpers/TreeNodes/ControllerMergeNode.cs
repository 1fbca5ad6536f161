namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Syritia.Archive;

    using BelneVel.Atoms.Device;
    using BelneVel.Controls.TreeList;
    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Provides a tree node for a (higher level) part of a (matching) controller.
    /// </summary>
    internal class ControllerMergeNode : MergeTreeBaseNode
    {
        /// <summary>
        /// The properties to be checked for differences.
        /// </summary>
        private static readonly string[] properties = "DisplayName,BaseAddress".Split(',');

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerMergeNode"/> class.
        /// </summary>
        /// <param name="parentNode">The parent.</param>
        /// <param name="mergeManager">
        /// The project merge manager instance.
        /// </param>
        /// <param name="controllerMatchType">
        /// The match type.
        /// </param>
        public ControllerMergeNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager, ControllerMatchType controllerMatchType)
            : base(parentNode, mergeManager.OfflineController.DisplayName, mergeManager)
        {
            this.ControllerMatchType = controllerMatchType;

            try
            {
                // A missing or failing image attribute leaves the node without an icon and does
                // not abort building the tree.
                this.Image = Syritia.ObjectStore.DefaultImageAttribute.GetValue(mergeManager.OfflineController);
            }
            catch (Exception)
            {
                // nothing we can do.
            }

            this.CheckAndSetCheckBox();
        }

        /// <summary>
        /// Gets or sets the controller match type.
        /// </summary>
        /// <value>The controller match type.</value>
        public ControllerMatchType ControllerMatchType { get; set; }

        /// <inheritdoc/>
        public override void MergeOnlineValue()
        {
            base.MergeOnlineValue();

            this.UpdateDisplayTexts();
            // This runs after the children have merged, so any external-file reference whose
            // archive file disappeared is dropped.
            this.UpdateIExternalFiles();
        }

        /// <inheritdoc/>
        protected override void ComputeOnlineOfflineValues()
        {
            base.ComputeOnlineOfflineValues();

            this.UpdateDisplayTexts();
        }

        /// <inheritdoc/>
        protected override void FillChildren()
        {
            this.Children.Add(new ControllerPropertiesMergeNode(this, this.MergeManager));
            this.Children.Add(new ControllerConfigurationNode(this, this.MergeManager));
            this.Children.Add(new ControllerExternalFilesMergeNode(this, this.MergeManager));
        }

        /// <summary>
        /// Updates all node display texts.
        /// </summary>
        private void UpdateDisplayTexts()
        {
            this.OfflineValueDisplayText = this.MergeManager.OfflineController.DisplayName;

            switch (this.ControllerMatchType)
            {
                case ControllerMatchType.ControllerIdentifier:
                    this.OnlineValueDisplayText = string.Format(
                        Resources.MatchSameControllerIdentifier,
                        this.MergeManager.OnlineController.DisplayName);
                    break;
                case ControllerMatchType.LocalController:
                    this.OnlineValueDisplayText = string.Format(
                        Resources.MatchIsLocalController,
                        this.MergeManager.OnlineController.DisplayName);
                    break;
                case ControllerMatchType.Name:
                    this.OnlineValueDisplayText =
                        string.Format(Resources.MatchSameControllerName, this.MergeManager.OnlineController.DisplayName);
                    break;
                case ControllerMatchType.Manual:
                    this.OnlineValueDisplayText =
                        string.Format(Resources.MatchManual, this.MergeManager.OnlineController.DisplayName);
                    break;
                default:
                    this.OnlineValueDisplayText = this.MergeManager.OnlineController.DisplayName;
                    break;
            }
        }
        
        /// <summary>
        /// removes all unused archive folder references from the offline controller after the archive was updated.
        /// </summary>
        private void UpdateIExternalFiles()
        {
            // When the offline store is not an archive folder, file existence cannot be checked,
            // so all references are kept.
            IArchiveFolder archiveFolder = this.MergeManager.OfflineObjectStore as IArchiveFolder;

            if (archiveFolder == null)
            {
                // not much to do
                return;
            }

            var externalFiles = this.MergeManager.OfflineController.ExternalFiles;

            //// Using a for cycle because for collections we can't iterate while modifying and performing a reverse "foreach" would not prevent collection from being modified 
            //// since the collection is being modified as the cycle is being performed.
            for (int i = externalFiles.Count - 1; i >= 0; i--)
            {
                //// If the file really doesn't exist, remove it so that the user doesn't write a wrong configuration in cpk project
                if (!archiveFolder.GetFile(externalFiles[i].ArchiveFolderPath).Exists)
                {
                    externalFiles[i].Remove();
                }
            }
        }
    }
}
