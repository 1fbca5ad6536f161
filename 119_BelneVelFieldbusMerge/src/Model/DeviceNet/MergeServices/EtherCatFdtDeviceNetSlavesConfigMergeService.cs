using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.Devicenet;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeServices
{
    /// <summary>
    /// An <see cref="IConfigMergeService"/> implementation for EtherCat (Fdt) slaves settings.
    /// </summary>
    /// <remarks>
    /// A implementation that doesn't support the AddNode action!
    /// </remarks>
    internal class EtherCatFdtDeviceNetSlavesConfigMergeService : IConfigMergeService
    {
        private readonly IPipeline<IEtherCatConfig> configurationTransfer;

        internal EtherCatFdtDeviceNetSlavesConfigMergeService(IPipeline<IEtherCatConfig> configTransfer)
        {
            configurationTransfer = configTransfer;
        }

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
            // Only SyncDfToFdt is handled; the add, remove and check actions throw, as the class
            // remarks say.
            switch (action)
            {
                case MergeAction.SyncDfToFdt:
                    // A source that is not a gateway DTM skips the copy and the commit but still
                    // reports success.
                    var ethercatNodeDtm = source.GetDtmInstance as IEtherCatDevicenetMasterGatewayDtm;
                    if (ethercatNodeDtm != null)
                    {
                        var diffNode = target.GetDtmInstance as IUpdateUserDefinedBus;
                        if (diffNode != null)
                        {
                            // Pushes the source device settings into the target bus, then Update
                            // applies them before the changes are committed.
                            diffNode.SetDeviceSettings(ethercatNodeDtm.DeviceSettings);

                            diffNode.Update();
                        }

                        ((IDtmTreeNodeProxy)target).CommitChanges();
                    }

                    // Returns true even when the target lacks IUpdateUserDefinedBus and nothing
                    // was copied.
                    return true;

                case MergeAction.CheckPreconditions:
                case MergeAction.Add:
                case MergeAction.Delete:
                    throw new System.NotSupportedException("action");

                default:
                    throw new System.ArgumentOutOfRangeException("action", action, null);
            }
        }

        /// <summary>
        /// Gets the detailed information about the differences between <paramref name="source"/> and <paramref name="target"/> node.
        /// </summary>
        /// <param name="filter"><see cref="DifferenceInformationType"/> filter.</param>
        /// <param name="source">Source node.</param>
        /// <param name="target">Target node.</param>
        /// <returns>A <see cref="IDifferenceInformation"/> IEnumerable.</returns>
        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(
            System.Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            
            var comparer = new EtherCatDeviceNetSlaveControllerComparer(
                source.GetDtmInstance as IEtherCatDevicenetMasterGatewayDtm,
                target.GetDtmInstance as IEtherCatDevicenetMasterGatewayDtm);

            // Materialised once so the count can be checked without running the comparison again.
            List<IDifferenceInformation> detailChanges = comparer.GetDetailChanges().ToList();
            if (detailChanges.Any())
            {
                // A single change is returned as it stands; several are grouped under one Modified
                // entry titled with the comparer description.
                if (detailChanges.Count == 1)
                {
                    yield return detailChanges.First();
                }
                else
                {
                    yield return new DifferenceInformation(comparer.Description, detailChanges, DifferenceInformationType.Modified);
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
            // Equality is decided by a comparison pipeline that holds both configurations plus the
            // slave-settings comparer, which turns its result false when any device differs.
            var comparer
                = new EtherCatDeviceNetSlaveControllerComparer(
                    source.GetDtmInstance as IEtherCatDevicenetMasterGatewayDtm,
                    target.GetDtmInstance as IEtherCatDevicenetMasterGatewayDtm);
            
            EtherCatConfig configSource = new EtherCatConfig(source);
            EtherCatConfig configTarget = new EtherCatConfig(target);
            
            var pipeline
                = new EtherCatConfigComparison(
                    configSource,
                    configTarget,
                    configurationTransfer);

            pipeline.Register(comparer);

            // Process(true) starts from "equal", and each registered step may turn it false.
            if (!pipeline.Process(true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the transfer pipeline on the target, clears its registered steps so they do not run
        /// again next time, and only then saves.
        /// </summary>
        private void UpdateFdtUserDefinedBus(IEtherCatConfig configTarget)
        {
            // Save config.
            configurationTransfer.Process(configTarget);
            configurationTransfer.DeregisterAll();
            configTarget.Save();
        }
    }
}
