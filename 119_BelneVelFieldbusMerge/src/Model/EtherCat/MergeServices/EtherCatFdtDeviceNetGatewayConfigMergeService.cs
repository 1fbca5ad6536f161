/*
 * Compares and merges the configuration and signals of a source and a target DTM node.
 * Configuration is handled through a shared IPipeline of IEtherCatConfig, signals through an
 * optional IFieldBusSignalMerger. HasSameInformation and GetDetailedDifferencesInformation run
 * DtmVariablesComparer on EtherCatConfig views of both nodes. TransportInformation processes the
 * target's configuration with the pipeline, saves and commits it, and then transfers signals when
 * they differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using BelneVel.FieldbusMerge.Properties;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices
{
    internal class EtherCatFdtDeviceNetGatewayConfigMergeService : IConfigMergeService
    {
        private readonly IPipeline<IEtherCatConfig> configurationTransfer;
        private readonly IFieldBusSignalMerger signalMerger;
        /// <summary>
        /// Result of the most recent save in UpdateFdtUserDefinedBus; TransportInformation checks
        /// it right after calling that method.
        /// </summary>
        private bool targetSaved;


        internal EtherCatFdtDeviceNetGatewayConfigMergeService(IPipeline<IEtherCatConfig> configTransfer, IFieldBusSignalMerger signalMerger)
        {
            this.configurationTransfer = configTransfer;
            this.signalMerger = signalMerger;
        }
        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            switch (action)
            {
                case MergeAction.Merge:
                    var config = new EtherCatConfig(target);
                    UpdateFdtUserDefinedBus(config);
                    // A failed save stops the merge before the commit and before any signal
                    // transfer.
                    if (!this.targetSaved)
                    {
                        return false;
                    }
                    ((IDtmTreeNodeProxy)target).CommitChanges();

                    // The configuration is already committed at this point, so a false result from
                    // the signal transfer leaves the committed configuration in place.
                    if (this.signalMerger != null && !this.signalMerger.HasSameSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy))
                    {
                        if (!this.signalMerger.TransferSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy))
                        {
                            return false;
                        }
                    }
                    return true;

                case MergeAction.DeleteTargetAddSource:
                case MergeAction.Add:
                case MergeAction.None:
                    throw new NotSupportedException("action");
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(System.Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceConfig = new EtherCatConfig(source);
            var targetConfig = new EtherCatConfig(target);
            // get details from dtm variables
            var dtmVariablesComparer = new DtmVariablesComparer(sourceConfig, targetConfig, configurationTransfer);
            var changes = dtmVariablesComparer.GetDetailChanges().ToList();
            if (changes.Any())
            {
                // A single change is returned on its own; two or more are wrapped in one group
                // titled by the comparer's Description.
                if (changes.Count == 1)
                {
                    yield return changes.First();
                }
                else
                {
                    // multiple changes grouped by subgroup
                    yield return new DifferenceInformation(dtmVariablesComparer.Description, changes);
                }
            }

            // get signal details
            if (this.signalMerger != null)
            {
                // The filter goes on to the signal merger and both extra predicates accept every
                // item, so all signal differences it returns are grouped under one signals entry.
                var signalResults = this.signalMerger.GetSignalDifferences(filter, source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy, x => true, x => true).ToList();
                if (signalResults.Any())
                {
                    yield return new DifferenceInformation(Resources.DiffResultSignals, signalResults);
                }
            }
        }
        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceCfg = new EtherCatConfig(source);
            var targetCfg = new EtherCatConfig(target);

            // The comparison pipeline is built on each call with a DtmVariablesComparer
            // registered; Process(true) returning false means the configurations differ, and
            // signals are compared only after it passes.
            var pipeline = new EtherCatConfigComparison(sourceCfg, targetCfg, configurationTransfer);
            pipeline.Register(new DtmVariablesComparer(sourceCfg, targetCfg, configurationTransfer));

            if (!pipeline.Process(true))
            {
                return false;
            }

            if (this.signalMerger != null && !this.signalMerger.HasSameSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the shared pipeline to the target configuration, calls DeregisterAll on it
        /// afterwards, then saves and records the result in targetSaved.
        /// </summary>
        private void UpdateFdtUserDefinedBus(IEtherCatConfig configTarget)
        {
            configurationTransfer.Process(configTarget);
            configurationTransfer.DeregisterAll();

            this.targetSaved = configTarget.Save();
        }
    }
}
