/*
 * Compares and copies the EtherCAT stack options of a node, read through
 * EtherCatExtensionBusConfig, between a source and a target DTM node. HasSameInformation decides
 * equality, GetDetailedDifferencesInformation lists readable differences, and TransportInformation
 * writes the source options into the target for a Merge action.
 */
using System.Linq;
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices
{
    internal class DriverOptionsConfigMergeService : IConfigMergeService
    {
        /// <summary>
        /// Only Merge is supported: the source's stack options are saved into the target and true
        /// is returned without checking the save; the other defined actions throw
        /// NotSupportedException and undefined values ArgumentOutOfRangeException.
        /// </summary>
        public bool TransportInformation(Merge.MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            switch (action)
            {
                case Merge.MergeAction.Merge:
                    var sourceConfig = new EtherCatExtensionBusConfig(source);
                    var configTarget = new EtherCatExtensionBusConfig(target);
                    configTarget.Save(sourceConfig.StackOptions);
                    return true;
                case Merge.MergeAction.DeleteTargetAddSource:
                case Merge.MergeAction.Add:
                case Merge.MergeAction.None:
                    throw new System.NotSupportedException(nameof(action));
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
        /// <summary>
        /// Checks BusCycleTime, TopologyRefreshTime and RestartMode, each differing option giving
        /// an entry labelled with its localized name plus a colon, target value before source
        /// value. If only BusCycleTime differs, one category group with one entry is yielded; if
        /// none differ, nothing is yielded.
        /// </summary>
        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(System.Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceConfig = new EtherCatExtensionBusConfig(source).StackOptions;
            var targetConfig = new EtherCatExtensionBusConfig(target).StackOptions;

            var resultList = new List<IDifferenceInformation>();

            if (targetConfig.BusCycleTime != sourceConfig.BusCycleTime)
            {
                var bct = targetConfig.GetLocalizedName(nameof(targetConfig.BusCycleTime));
                resultList.Add(new DifferenceInformation($"{bct}:", targetConfig.BusCycleTime, sourceConfig.BusCycleTime));
            }

            if (targetConfig.TopologyRefreshTime != sourceConfig.TopologyRefreshTime)
            {
                var trt = targetConfig.GetLocalizedName(nameof(targetConfig.TopologyRefreshTime));
                resultList.Add(new DifferenceInformation($"{trt}:", targetConfig.TopologyRefreshTime, sourceConfig.TopologyRefreshTime));
            }
            if (targetConfig.RestartMode != sourceConfig.RestartMode)
            {
                var trt = targetConfig.GetLocalizedName(nameof(targetConfig.RestartMode));
                resultList.Add(new DifferenceInformation($"{trt}:", targetConfig.RestartMode, sourceConfig.RestartMode));
            }
            if (resultList.Any())
            {
                yield return new DifferenceInformation(targetConfig.GetLocalizedCategory(), resultList);
            }
        }
        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceConfig = new EtherCatExtensionBusConfig(source);
            var configTarget = new EtherCatExtensionBusConfig(target);
            // Equality here is whatever the options' Equals defines, independent of the three
            // fields GetDetailedDifferencesInformation reports.
            return configTarget.StackOptions.Equals(sourceConfig.StackOptions);
        }
    }
}
