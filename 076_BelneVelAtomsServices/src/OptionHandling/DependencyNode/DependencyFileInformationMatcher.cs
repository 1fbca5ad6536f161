using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode
{
    /// <summary>
    /// Uses firmware version, controller type and device controller options to compare IDependencyFileInformation to them, filters the resulting IDependencyFileInformation and returns the best match result as IEnumerable<IDependencyFileInformation>.
    /// </summary>
    public class DependencyFileInformationMatcher : IDependencyFileInformationMatcher
    {
        /// <summary>
        /// Matches and filters for the best result.
        /// </summary>
        /// <param name="dependencyFileInfos">Collection with the to be mached DependencyFileInfos</param>
        /// <param name="firmwareVersion">Firmware Version of target</param>
        /// <param name="controllerType">Controller Type of target</param>
        /// <param name="deviceControllerOptions">Device controller options of target</param>
        /// <returns>The best match result.</returns>
        public IEnumerable<DependencyFileInfo> GetBestMatchDependencyFileInformations(ICollection<DependencyFileInfo> dependencyFileInfos, string firmwareVersion, ControllerType controllerType, ICollection<IOptionDescription> deviceControllerOptions = null)
        {
            // The matched list comes back unfiltered, so the filter runs once here.
            return FilterBestMatchResult(GetMatchingDependencyFileInformations(dependencyFileInfos, firmwareVersion, controllerType, deviceControllerOptions));
        }

        /// <summary>
        /// Matches without filtering.
        /// </summary>
        /// <param name="dependencyFileInfos">Collection with the to be mached DependencyFileInfos</param>
        /// <param name="firmwareVersion">Firmware Version of target</param>
        /// <param name="controllerType">Controller Type of target</param>
        /// <param name="deviceControllerOptions">Device controller options of target</param>
        /// <returns>The match result</returns>
        public IEnumerable<DependencyFileInfo> GetMatchingDependencyFileInformations(ICollection<DependencyFileInfo> dependencyFileInfos, string firmwareVersion, ControllerType controllerType, ICollection<IOptionDescription> deviceControllerOptions = null)
        {
            // A null or empty input yields an empty sequence rather than throwing.
            if (dependencyFileInfos == null || !dependencyFileInfos.Any())
            {
                return Enumerable.Empty<DependencyFileInfo>();
            }

            // If any entry has no target path, the whole input comes back unmatched and
            // unfiltered, nulls included, because grouping by target path would not be meaningful.
            if (dependencyFileInfos.Any(x => x != null && string.IsNullOrEmpty(x.TargetFilePath)))
            {
                return dependencyFileInfos;
            }

            var result = new List<DependencyFileInfo>();

            foreach (var dependencyFileInfo in dependencyFileInfos)
            {
                if (IsDependencyFileInfoBestMatch(dependencyFileInfo, firmwareVersion, controllerType, deviceControllerOptions))
                {
                    result.Add(dependencyFileInfo);
                }
            }

            // Returned unfiltered; several versions for one target path can remain until the
            // best-match overload filters them.
            return result;
        }

        /// <summary>
        /// Matches and filters for the best result.
        /// </summary>
        /// <param name="dependencyFileInfos">Collection with the to be mached DependencyFileInfoContainers</param>
        /// <param name="firmwareVersion">Firmware Version of target</param>
        /// <param name="controllerType">Controller Type of target</param>
        /// <param name="deviceControllerOptions">Device controller options of target</param>
        /// <returns>The best match result</returns>
        public IEnumerable<DependencyFileInfoContainer<T>> GetBestMatchDependencyFileInformations<T>(ICollection<DependencyFileInfoContainer<T>> dependencyFileInfos, string firmwareVersion, ControllerType controllerType, ICollection<IOptionDescription> deviceControllerOptions = null)
        {
            return FilterBestMatchResult(GetMatchingDependencyFileInformations(dependencyFileInfos, firmwareVersion, controllerType, deviceControllerOptions));
        }

        /// <summary>
        /// Matches without filtering.
        /// </summary>
        /// <param name="extendedFileInfoContainers">Collection with the to be mached DependencyFileInfoContainers</param>
        /// <param name="firmwareVersion">Firmware Version of target</param>
        /// <param name="controllerType">Controller Type of target</param>
        /// <param name="deviceControllerOptions">Device controller options of target</param>
        /// <returns>The match result</returns>
        public IEnumerable<DependencyFileInfoContainer<T>> GetMatchingDependencyFileInformations<T>(ICollection<DependencyFileInfoContainer<T>> extendedFileInfoContainers, string firmwareVersion, ControllerType controllerType, ICollection<IOptionDescription> deviceControllerOptions = null)
        {
            if (extendedFileInfoContainers == null || !extendedFileInfoContainers.Any())
            {
                return Enumerable.Empty<DependencyFileInfoContainer<T>>();
            }

            // Here a null container is skipped by the check, but the loop below reads
            // DependencyFileInfo from every element, so a null container throws there.
            if (extendedFileInfoContainers.Any(x => x != null && string.IsNullOrEmpty(x.DependencyFileInfo.TargetFilePath)))
            {
                return extendedFileInfoContainers;
            }

            var result = new List<DependencyFileInfoContainer<T>>();

            foreach (var dependencyFileInfo in extendedFileInfoContainers)
            {
                if (IsDependencyFileInfoBestMatch(dependencyFileInfo.DependencyFileInfo, firmwareVersion, controllerType, deviceControllerOptions))
                {
                    result.Add(dependencyFileInfo);
                }
            }

            // Returned unfiltered; several versions for one target path can remain until the
            // best-match overload filters them.
            return result;
        }

        /// <summary>
        /// Checks if an IDependencyFileInformation is the best match result.
        /// </summary>
        /// <param name="dependencyFileInfo">The to be tested IDependencyFileInformation</param>
        /// <param name="firmwareVersion">Firmware Version of target</param>
        /// <param name="controllerType">Controller Type of target</param>
        /// <param name="deviceControllerOptions">Device controller options of target</param>
        /// <returns>true if IDependencyFileInformation is the best match (for the current target); otherwise - False</returns>
        private static bool IsDependencyFileInfoBestMatch(DependencyFileInfo dependencyFileInfo, string firmwareVersion, ControllerType controllerType, ICollection<IOptionDescription> deviceControllerOptions = null)
        {
            // Null entries never match, so they drop out of the result.
            if (dependencyFileInfo == null)
            {
                return false;
            }

            // Common folder, matches for all target devices
            if (!dependencyFileInfo.DependencyNodeDatas.Any())
            {
                return true;
            }

            // Both flags are set if any node in the file's list matches, not per node.
            var optionMatch = false;
            var platformversionMatch = false;

            // Check if a region has both types, check if the combination matches
            foreach (var dependencyNodeDatas in dependencyFileInfo.DependencyNodeDatas)
            {
                if (IsDependencyNodeDataOptionMatch(deviceControllerOptions, dependencyNodeDatas))
                {
                    optionMatch = true;
                }

                if (IsDependencyNodeDataPlatformMatch(firmwareVersion, controllerType, dependencyNodeDatas))
                {
                    platformversionMatch = true;
                }
            }

            // With two or more nodes, an option and a platform node must both match; two platform
            // nodes alone can never satisfy this. A single node needs only its own kind to match.
            if (dependencyFileInfo.DependencyNodeDatas.Count > 1)
            {
                if (optionMatch && platformversionMatch)
                {
                    return true;
                }
            }
            else if (optionMatch || platformversionMatch)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Helper method that checks if a dependency node data option matches one of the specified target's device contoller options.
        /// </summary>
        /// <param name="deviceControllerOptions">Device controller option descriptions</param>
        /// <param name="dependencyNodeData">Version or Option DependencyNode</param>
        /// <returns>True if target Option matches, otherwise - False</returns>
        private static bool IsDependencyNodeDataOptionMatch(ICollection<IOptionDescription> deviceControllerOptions, DependencyNodeData dependencyNodeData)
        {
            // Options are only tested when the target reports some; with null or none, an option
            // node never matches.
            if (!(dependencyNodeData is OptionDependencyNodeData optionDependencyNodeData) || deviceControllerOptions == null || !deviceControllerOptions.Any())
            {
                return false;
            }

            // Option names compare case-insensitively, so an "OPT abc" folder matches an "opt ABC"
            // identifier.
            return deviceControllerOptions.Any(description => description.Identifier.Equals(
                optionDependencyNodeData.Option, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Helper method that checks if a dependency node data version matches the specified firmwareVersion.
        /// </summary>
        /// <param name="firmwareVersion">Firmware version from the target</param>
        /// <param name="controllerType">Current controller type of te target</param>
        /// <param name="dependencyNodeData">Version or Option DependencyNode</param>
        /// <returns>True if target Firmware version matches, otherwise - False</returns>
        private static bool IsDependencyNodeDataPlatformMatch(
            string firmwareVersion,
            ControllerType controllerType,
            DependencyNodeData dependencyNodeData)
        {
            if (dependencyNodeData is PlatformDependencyNodeData platform)
            {
                // The controller type must match exactly before the version is considered; a
                // version match on another controller type counts for nothing.
                if (platform.ControllerType.Equals(controllerType))
                {
                    return
                        VersionMajorMinorNumberComparer.FitsVersionMajorAndMinorNumbers(firmwareVersion, platform.Version);
                }
            }

            return false;
        }

        /// <summary>
        /// Filters a collection for the best result.
        /// A best result is a result that does not hae dependency nodes or DependencyNodeData with a higher specified version, if there are results with dependency nodes and have pretty much the same firmware version.
        /// </summary>
        /// <typeparam name="T">Generic class to store a IDependencyFileInformation with additional information</typeparam>
        /// <param name="dependencyFileInfos">Collection with the to be filtered IDependencyFileInformation</param>
        /// <returns>The filtered collection</returns>
        private static IEnumerable<DependencyFileInfoContainer<T>> FilterBestMatchResult<T>(IEnumerable<DependencyFileInfoContainer<T>> dependencyFileInfos)
        {
            var result = new List<DependencyFileInfoContainer<T>>();

            // One winner set per target path; entries with different paths never compete.
            foreach (var dependencyFileInfoContainers in dependencyFileInfos.GroupBy(
                info => info.DependencyFileInfo.TargetFilePath))
            {
                var dependencyFileInfoContainersList = dependencyFileInfoContainers.ToList();

                // Only the first platform node of each entry takes part in the version comparison.
                var platformDependencyNodeDatas =
                    dependencyFileInfoContainersList.Select(container =>
                        container.DependencyFileInfo.DependencyNodeDatas)
                        .Select(dependencyFileInfoContainer => dependencyFileInfoContainer.OfType<PlatformDependencyNodeData>().FirstOrDefault())
                        .Where(platform => platform != null).ToList();

                // With no platform nodes in the group, only the first entry is kept, so among
                // several common or option-only entries the input order decides.
                if (!platformDependencyNodeDatas.Any())
                {
                    result.Add(dependencyFileInfoContainersList.FirstOrDefault());
                    continue;
                }

                // This overload takes the highest version by the comparer (LastOrDefault), as does
                // the DependencyFileInfo overload.
                var compareVersion =
                    platformDependencyNodeDatas.Select(data => data.Version).OrderBy(s => s,
                        new DependencyNodeVersionComparer()).LastOrDefault();
                foreach (var dependencyFileInfoContainer in dependencyFileInfoContainersList)
                {
                    var platformDependencyNodeData =
                        dependencyFileInfoContainer.DependencyFileInfo.DependencyNodeDatas.OfType<PlatformDependencyNodeData>().FirstOrDefault();
                    // Once any entry in the group has a platform node, entries without one are
                    // dropped, even a common folder.
                    if (platformDependencyNodeData != null)
                    {
                        // Versions compare case-insensitively; a null version wins only when the
                        // chosen version is null too.
                        if ((compareVersion == null && platformDependencyNodeData.Version == null) || string.Equals(
                                platformDependencyNodeData.Version,
                                compareVersion,
                                StringComparison.InvariantCultureIgnoreCase))
                        {
                            result.Add(dependencyFileInfoContainer);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sorts a collection for the best result and returns this result as IEnumerable<IDependencyFileInformation>. A best result is a result that does not hae dependency nodes or DependencyNodeData with a higher specified version, if there are results with dependency nodes and have pretty much the same firmware version.
        /// The last result, after sorting the collection, are considered the best result, because the best result is the one that does not have any dependency nodes, which means that it does apply to all targets. The result that does have specified virsion dependency nodes are considered worst, because it applies only to the specified version of it is above the target's.
        /// </summary>
        /// <param name="dependencyFileInfos">Collection of IDependencyFilesInformation</param>
        /// <returns>Best match result</returns>
        private static IEnumerable<DependencyFileInfo> FilterBestMatchResult(
            IEnumerable<DependencyFileInfo> dependencyFileInfos)
        {
            var result = new List<DependencyFileInfo>();

            foreach (var groupedFileInfos in dependencyFileInfos.GroupBy(
                info => info.TargetFilePath))
            {
                var fileInfos = groupedFileInfos.ToList();

                var platformDependencyNodeDatas =
                    fileInfos.Select(
                            fileInfo => fileInfo.DependencyNodeDatas)
                        .Select(dependencyFileInfoContainer => dependencyFileInfoContainer.OfType<PlatformDependencyNodeData>().FirstOrDefault())
                        .Where(platform => platform != null).ToList();

                if (!platformDependencyNodeDatas.Any())
                {
                    result.Add(fileInfos.FirstOrDefault());
                    continue;
                }

                // Picks the last version in the comparer's order, i.e. the highest, like the
                // container overload.
                var compareVersion =
                    platformDependencyNodeDatas.Select(data => data.Version).OrderBy(s => s,
                            new DependencyNodeVersionComparer())
                        .LastOrDefault();
                foreach (var fileInfo in fileInfos)
                {
                    var platformDependencyNodeData =
                        fileInfo.DependencyNodeDatas.OfType<PlatformDependencyNodeData>()
                            .FirstOrDefault();
                    // Plain ordinal comparison, so two entries with the same version text are both
                    // kept.
                    if (platformDependencyNodeData != null && string.Equals(platformDependencyNodeData.Version, compareVersion))
                    {
                        result.Add(fileInfo);
                    }
                }
            }

            return result;
        }
    }
}
