using System.Collections.Generic;

using Interop.LandaliaDeviceNetInterfaces;

using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeServices
{
    /// <summary>
    /// A transport, compare implementation of <see cref="IConfigMergeService"/> and encapsulation
    /// of LANDALIA extended interfaces of <see cref="ILandaliaConfigurationManagement"/>
    /// implemented by <see cref="IDtmTreeNodeProxy.GetEncapsulation()"/>.
    /// </summary>
    internal class DeviceNetFdtConfigMergeService : IConfigMergeService
    {
        /// <summary>
        /// Transport informations between <paramref name="source"/> and <paramref name="target"/>
        /// stated on given <paramref name="action"/>.
        /// </summary>
        /// <param name="action">Action modification mode</param>
        /// <param name="source">Source node</param>
        /// <param name="target">Target node</param>
        /// <returns>true if the action operation succeded; otherwise, false.</returns>
        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // If either node lacks the LANDALIA interface, nothing is copied and the result is
            // still true.
            var encapSource = source.GetDtmInstance as ILandaliaConfigurationManagement;
            var encapTarget = target.GetDtmInstance as ILandaliaConfigurationManagement;

            var result = true;
            if (encapSource != null && encapTarget != null)
            {
                string config;
                encapSource.GetConfig(out config);
                string diagnosticMessages;
                // Only a failed SetConfig makes the result false; the diagnostic messages are
                // dropped.
                if (!encapTarget.SetConfig(config, out diagnosticMessages))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the detailed information about the differences between <paramref name="source"/> and <paramref name="target"/> node.
        /// </summary>
        /// <param name="filter"><see cref="DifferenceInformationType"/> filter.</param>
        /// <param name="source">Source node.</param>
        /// <param name="target">Target node.</param>
        /// <returns>A <see cref="IDifferenceInformation"/> IEnumerable.</returns>
        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(System.Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var encapSource = source.GetDtmInstance as ILandaliaConfigurationManagement;
            var encapTarget = target.GetDtmInstance as ILandaliaConfigurationManagement;
            if (encapSource != null && encapTarget != null)
            {
                string source_config;
                encapSource.GetConfig(out source_config);
                string diffHint;
                // The target is asked for its differences from the source configuration; when it
                // reports none, or either interface is missing, the sequence is empty.
                if (encapTarget.GetConfigModification(source_config, out diffHint))
                {
                    // The diff hint is XML, parsed into device modifications and then flattened
                    // into one entry per differing element.
                    var deviceNetDeviceModifications = DeviceNetModificationParser.ParseFromXmlString(diffHint);
                    var detailedDifferences =
                        DeviceNetModificationsExtractor.GetDifferentElements(deviceNetDeviceModifications);

                    foreach (var detailedDifference in detailedDifferences)
                    {
                        yield return detailedDifference;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value whether to nodes are equals.
        /// </summary>
        /// <remarks>
        ///     Called by <see cref="IConfigMerge.AreConfigurationsDifferentLocal" /> to initialize it's value.
        /// </remarks>
        /// <param name="source">Source node.</param>
        /// <param name="target">Target node.</param>
        /// <returns>true if they are equals, false otherwise.</returns>
        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var encapSource = source.GetDtmInstance as ILandaliaConfigurationManagement;
            var encapTarget = target.GetDtmInstance as ILandaliaConfigurationManagement;
            if (encapSource != null && encapTarget != null)
            {
                // Here the direction is reversed: the target configuration is read and the source
                // compares against it.
                string config;
                encapTarget.GetConfig(out config);

                if (!encapSource.CompareConfig(config))
                {
                    return false;
                }
            }

            // Nodes without the LANDALIA interface count as equal.
            return true;
        }
    }
}
