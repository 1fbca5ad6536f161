/*
 * Merges one controller's safety configuration into another's and decides which kind of merge is
 * needed. The decision compares the two device lists first, by count and then by GUID plus safety
 * ID. Only when those agree does it compare checksums over every file in each "SafetyConfig"
 * repository. Merging the description replaces the target's device entries with the source's and
 * persists them. Merging the repository deletes the target folder and copies the source folder in
 * its place, between BeginUpdate and EndUpdate on the archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Service.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.Merge;

namespace BelneVel.Diff.Service.SafetyConfigMerge
{
    internal class SafetyConfigMerge : ISafetyConfigMerge
    {
        public void MergeSafetyConfiguration(ISafetyDescription target, ISafetyDescription source, ISafetyPersistence targetPersistence)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (targetPersistence == null)
            {
                throw new ArgumentNullException(nameof(targetPersistence));
            }

            // The target is cleared before copying, so afterwards it holds the source's entries
            // and none of its own.
            this.RemoveDevices(target);
            this.TransferDevices(target, source);

            // Persisting also deletes controller entries whose GUID is no longer in the target
            // description.
            targetPersistence.SaveSafetyDeviceDescription(target);
        }

        public void MergeSafetyRepository(ISafetyPersistence target, ISafetyPersistence source)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The object store is cast to IArchiveFolder to reach its Archive. The cast throws if
            // the store does not implement that interface.
            var safetyController = (IArchiveFolder)target.DeviceController.GetService<IObjectStore>();

            safetyController.Archive.BeginUpdate();
            IArchiveFolder destSafetyConfig = target.GetRepository();
            IArchiveFolder sourceSafetyConfig = source.GetRepository();

            // The destination is removed before the copy, so files that exist only in the target
            // do not survive.
            destSafetyConfig.Remove();
            sourceSafetyConfig.Copy(destSafetyConfig, true);

            safetyController.Archive.EndUpdate();
        }

        public MergeAction GetMergeType(ISafetyPersistence targetPeristence, ISafetyPersistence sourcePersistence, ISafetyDescription targetDescription, ISafetyDescription sourceDescription)
        {
            if (targetPeristence == null)
            {
                throw new ArgumentNullException(nameof(targetPeristence));
            }

            if (sourcePersistence == null)
            {
                throw new ArgumentNullException(nameof(sourcePersistence));
            }

            if (targetDescription == null)
            {
                throw new ArgumentNullException(nameof(targetDescription));
            }

            if (sourceDescription == null)
            {
                throw new ArgumentNullException(nameof(sourceDescription));
            }

            // Step 1 - Compare the safety devices of both descriptions
            MergeAction mergeAction = this.GetMergeTypeForDeviceDifference(targetDescription, sourceDescription);

            // Step 2 - If there is no difference in device description compare repository files to each other
            return mergeAction == MergeAction.None ? this.GetMergeTypeForFileDifference(targetPeristence, sourcePersistence) : mergeAction;
        }

        /// <summary>
        /// Files are sorted by name, case-insensitively, before subfolders, and subfolders are
        /// walked recursively. The byte sequence therefore depends only on names and contents, not
        /// on enumeration order.
        /// </summary>
        private IEnumerable<byte> BuildChesckSumOnFiles(IArchiveFolder rootFolder)
        {
            var chekSums = new List<byte>();

            foreach (IArchiveFile file in rootFolder.Files.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                chekSums.AddRange(file.ComputeCheckSum());
            }

            foreach (IArchiveFolder folder in rootFolder.Folders.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                chekSums.AddRange(this.BuildChesckSumOnFiles(folder));
            }

            return chekSums;
        }

        /// <summary>
        /// Returns Source as soon as any source entry lacks a target entry with the same GUID and
        /// the same safety ID. Extra target entries are not looked for, because the caller has
        /// already made the counts equal.
        /// </summary>
        private MergeAction CompareSafetyDeviceDataItems(ISafetyDescription target, ISafetyDescription source)
        {
            foreach (ISafetyDeviceData data in source.SafetyDeviceData)
            {
                if (!target.SafetyDeviceData.Any(targetData => targetData.DeviceGuid == data.DeviceGuid && targetData.SafetyId == data.SafetyId))
                {
                    return MergeAction.Source;
                }
            }

            return MergeAction.None;
        }

        private IEnumerable<byte> GetExternalToolCheckSum(ISafetyPersistence persistence)
        {
            if (!GetRepositoryForToolCommand.ContainsDataForTool(persistence.DeviceController, "SafetyConfig"))
            {
                // An empty sequence marks "no tool data". GetMergeTypeForFileDifference sees it as
                // an empty string.
                return new List<byte>();
            }

            return this.BuildChesckSumOnFiles(persistence.GetRepository());
        }

        private string GetFilesCheckSum(ISafetyPersistence persistence)
        {
            byte[] checkSumAll = this.GetExternalToolCheckSum(persistence).ToArray();
            // BitConverter.ToString joins bytes with hyphens, so { 0x0A, 0xFF } gives "0A-FF" and
            // an empty array gives "".
            return BitConverter.ToString(checkSumAll);
        }

        /// <summary>
        /// Uses counts first. With 1 target device and 2 source devices the result is
        /// DestinationAndSource, and with 2 and 1 it is DestinationNoSource.
        /// </summary>
        private MergeAction GetMergeTypeForDeviceDifference(ISafetyDescription target, ISafetyDescription source)
        {
            if (target.SafetyDeviceData.Count() < source.SafetyDeviceData.Count())
            {
                return MergeAction.DestinationAndSource;
            }

            if (target.SafetyDeviceData.Count() > source.SafetyDeviceData.Count())
            {
                return MergeAction.DestinationNoSource;
            }

            return this.CompareSafetyDeviceDataItems(target, source);
        }

        private MergeAction GetMergeTypeForFileDifference(ISafetyPersistence targetPeristence, ISafetyPersistence sourcePersistence)
        {
            string fileCheckSumTarget = this.GetFilesCheckSum(targetPeristence);
            string fileCheckSumSource = this.GetFilesCheckSum(sourcePersistence);

            // Empty means no tool data or no checksum bytes. Both empty counts as no difference,
            // and only one empty picks the side that has data.
            if (string.IsNullOrEmpty(fileCheckSumTarget) && string.IsNullOrEmpty(fileCheckSumSource))
            {
                return MergeAction.None;
            }

            if (string.IsNullOrEmpty(fileCheckSumTarget) && !string.IsNullOrEmpty(fileCheckSumSource))
            {
                return MergeAction.DestinationAndSource;
            }

            if (!string.IsNullOrEmpty(fileCheckSumTarget) && string.IsNullOrEmpty(fileCheckSumSource))
            {
                return MergeAction.DestinationNoSource;
            }

            // Both sides have files, and different checksums mean the source content wins.
            if (!string.Equals(fileCheckSumTarget, fileCheckSumSource, StringComparison.InvariantCultureIgnoreCase))
            {
                return MergeAction.Source;
            }

            return MergeAction.None;
        }

        /// <summary>
        /// Works over a ToList copy because RemoveSafetyDeviceData changes the sequence being
        /// enumerated.
        /// </summary>
        private void RemoveDevices(ISafetyDescription description)
        {
            foreach (ISafetyDeviceData deviceData in description.SafetyDeviceData.ToList())
            {
                description.RemoveSafetyDeviceData(deviceData);
            }
        }

        private void TransferDevices(ISafetyDescription target, ISafetyDescription source)
        {
            foreach (ISafetyDeviceData deviceData in source.SafetyDeviceData)
            {
                target.AddSafetyIdData(deviceData);
            }
        }
    }
}
