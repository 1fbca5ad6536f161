namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;

    /// <summary>
    /// Provides a merge node for a part of the controller which cannot be merged on item level but only in whole.
    /// </summary>
    internal class ControllerExternalToolMergeNode : MergeTreeBaseNode
    {
        /// <summary>
        /// Name of the property which shall be merge online from XmlGeneration tool
        /// </summary>
        private const string RequiredFirmwareVersionForConfigurationFiles = "RequiredFirmwareVersionForConfigurationFiles";

        /// <summary>
        /// The list of tool names.
        /// </summary>
        private readonly string[] toolNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerExternalToolMergeNode"/> class.
        /// </summary>
        /// <param name="parentNode">
        /// The parent merge tree node
        /// </param>
        /// <param name="mergeManager">The project merge manager instance.</param>
        /// <param name="toolDisplayName">Display name for tool.</param>
        /// <param name="icon">
        /// The bus controller icon.
        /// </param>
        /// <param name="toolNames">
        /// Names for the tools.
        /// </param>
        public ControllerExternalToolMergeNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager, string toolDisplayName, Icon icon, string[] toolNames)
            : base(parentNode, toolDisplayName, mergeManager)
        {
            this.toolNames = toolNames;
            this.Image = icon;
        }

        /// <inheritdoc/>
        public override void MergeOnlineValue()
        {
            // This cast assumes the offline object store is also an archive folder, and it throws
            // InvalidCastException otherwise.
            IArchiveFolder rootFolder = (IArchiveFolder)this.MergeManager.OfflineObjectStore;

            // The copy of every tool is bracketed in one archive update. If CopyToolData throws,
            // EndUpdate is skipped.
            rootFolder.Archive.BeginUpdate();

            foreach (var toolName in this.toolNames)
            {
                this.CopyToolData(toolName);
            }

            rootFolder.Archive.EndUpdate();
        }

        /// <summary>
        /// Extracts check sums on all files regardless of their name/location and concatenates them.
        /// </summary>
        /// <param name="rootFolder">
        /// The root folder.
        /// </param>
        /// <returns>
        /// The check sums on all files.
        /// </returns>
        internal static IList<byte> BuildChesckSumOnFiles(IArchiveFolder rootFolder)
        {
            List<byte> checkSum = new List<byte>();

            // Files and then subfolders are visited in case-insensitive name order, so the
            // concatenated checksum does not depend on enumeration order. Names themselves are not
            // hashed, so renaming a file alone does not change the result.
            foreach (IArchiveFile file in rootFolder.Files.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                checkSum.AddRange(file.ComputeCheckSum());
            }

            foreach (IArchiveFolder folder in rootFolder.Folders.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                checkSum.AddRange(BuildChesckSumOnFiles(folder));
            }

            return checkSum;
        }

        /// <inheritdoc/>
        protected override void ComputeOnlineOfflineValues()
        {
            List<byte> offlineCheckSum = new List<byte>();
            List<byte> onlineCheckSum = new List<byte>();

            foreach (var toolName in this.toolNames)
            {
                offlineCheckSum.AddRange(GetExternalToolCheckSum(this.MergeManager.OfflineObjectStore, MergeManager.OfflineController, toolName));
            }

            foreach (var toolName in this.toolNames)
            {
                onlineCheckSum.AddRange(GetExternalToolCheckSum(this.MergeManager.OnlineObjectStore, MergeManager.OnlineController, toolName));
            }

            // The values compared are byte counts. If the lengths are equal but any byte differs,
            // the online value is made one less, so the two values differ. For example, 64 and 64
            // with a mismatch become 63 and 64.
            this.OnlineValue = onlineCheckSum.Count;
            this.OfflineValue = offlineCheckSum.Count;

            // we cannot expect the online data to have the identical check sum as the offline data.
            if (onlineCheckSum.Count == offlineCheckSum.Count)
            {
                for (int i = 0; i < onlineCheckSum.Count; i++)
                {
                    if (onlineCheckSum[i] != offlineCheckSum[i])
                    {
                        // irrelevant data regardless which data is larger.
                        this.OnlineValue = onlineCheckSum.Count - 1;
                        break;
                    }
                }
            }

            // A count of zero means no tool data was found. Note that a one-byte online checksum
            // that differs would also become zero here.
            this.OnlineValueAvailable = (int)this.OnlineValue != 0;
            this.OfflineValueAvailable = (int)this.OfflineValue != 0;

            this.OnlineValueDisplayText = this.OnlineValueAvailable ? this.DisplayName : Properties.Resources.MergeNoValueAvailable;
            this.OfflineValueDisplayText = this.OfflineValueAvailable ? this.DisplayName : Properties.Resources.MergeNoValueAvailable;
        }

        /// <summary>
        /// Query one tools external data and return it's check sum. 
        /// </summary>
        /// <param name="objectStore">
        /// The object store.
        /// </param>
        /// <param name="deviceController">
        /// The device controller;
        /// </param>
        /// <param name="toolName">
        /// The name of the tool.
        /// </param>
        /// <returns>
        /// The check sum.
        /// </returns>
        private static IList<byte> GetExternalToolCheckSum(IObjectStore objectStore, IDeviceController deviceController, string toolName)
        {
            // Tools without stored data contribute an empty checksum instead of creating a
            // repository.
            if (!GetRepositoryForToolCommand.ContainsDataForTool(deviceController, toolName))
            {
                return new List<byte>();
            }

            GetRepositoryForToolCommand command = new GetRepositoryForToolCommand(objectStore, deviceController, toolName);
            command.Execute();

            return BuildChesckSumOnFiles(command.Repository);
        }

        /// <summary>
        /// Copy external tool data.
        /// </summary>
        /// <param name="toolName">
        /// The tool name.
        /// </param>
        private void CopyToolData(string toolName)
        {
            GetRepositoryForToolCommand offlineCommand = new GetRepositoryForToolCommand(this.MergeManager.OfflineObjectStore, MergeManager.OfflineController, toolName);
            offlineCommand.Execute();
            GetRepositoryForToolCommand onlineCommand = new GetRepositoryForToolCommand(this.MergeManager.OnlineObjectStore, MergeManager.OnlineController, toolName);
            onlineCommand.Execute();

            // replace the offline tool data with the online tool data.
            offlineCommand.Repository.Remove();
            onlineCommand.Repository.Copy(offlineCommand.Repository, true);

            // After the XmlGeneration data is copied, the firmware-version property is
            // synchronized with the online controller.
            if ("XmlGeneration".Equals(toolName, StringComparison.OrdinalIgnoreCase))
            {
                MergeXmlGenerationProperties();
            }
        }

        /// <summary>
        /// Merge properties from XmlGeneration Tool.
        /// </summary>
        private void MergeXmlGenerationProperties()
        {
            // Take over property from online controller if online controller contains any otherwise delete property from VZero Controller
            // (VZero Controller can have this properties which may be wrong, because of the wrong teachob in Symbolanpassung read new value
            // after merge from online controller overwrite)
            if (!this.MergeManager.OnlineController.ContainsProperty(RequiredFirmwareVersionForConfigurationFiles))
            {
                this.MergeManager.OfflineController.DeleteProperty(RequiredFirmwareVersionForConfigurationFiles);
            }
            else
            {
                // get value from online controller
                string value = this.MergeManager.OnlineController.GetPropertyValue<string>(RequiredFirmwareVersionForConfigurationFiles);

                // set property for offline controller
                this.MergeManager.OfflineController.SetProperty(RequiredFirmwareVersionForConfigurationFiles, value);
            }
        }
    }
}
