/*
 * Compares and transfers the configuration of an EtherCAT-to-Profibus gateway between two DTM tree
 * nodes through two pipelines: one for EtherCAT configuration transfers and one for the gateway's
 * Profibus device ID. HasSameInformation runs a comparison chain whose comparers can register
 * transfers into these pipelines, such as the DeviceIdTransfer that ProfibusDeviceIdComparer adds
 * when IDs differ. TransportInformation then processes the pipelines on the target, saves and
 * commits. It therefore depends on an earlier HasSameInformation call having queued the transfers.
 * GetDetailedDifferencesInformation builds fresh comparers that only report and queue nothing for
 * the device ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices
{
    internal class EtherCatFdtProfibusGatewayConfigMergeService : IConfigMergeService
    {
        /// <summary>
        /// Transfers queued for the EtherCAT configuration; emptied each time
        /// UpdateFdtUserDefinedBus processes them.
        /// </summary>
        private readonly IPipeline<IEtherCatConfig> configurationTransfer;

        /// <summary>
        /// Transfers queued for the gateway DTM; cleared at the start of every HasSameInformation
        /// call.
        /// </summary>
        private readonly IPipeline<IEtherCatProfibusMasterGatewayDtm> deviceIdTransfer;

        /// <summary>
        /// Built on the first HasSameInformation call and kept afterwards; it holds the comparers
        /// that feed both pipelines.
        /// </summary>
        private EtherCatConfigComparison configurationComparer;

        internal EtherCatFdtProfibusGatewayConfigMergeService(
            IPipeline<IEtherCatConfig> configTransfer, IPipeline<IEtherCatProfibusMasterGatewayDtm> deviceIdTransfer)
        {
            this.configurationTransfer = configTransfer;
            this.deviceIdTransfer = deviceIdTransfer;
        }

        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            switch (action)
            {
                case MergeAction.Change:
                    var configurationTarget = new EtherCatConfig(target);

                    // overwrite generic variables
                    if (!this.UpdateFdtUserDefinedBus(configurationTarget))
                    {
                        return false;
                    }
                    // Reached only after the configuration was saved. A failed save returns false
                    // before the device ID is touched or any changes are committed.
                    this.deviceIdTransfer.Process(target.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm);

                    (target as IDtmTreeNodeProxy).CommitChanges();
                    return true;
                case MergeAction.None:
                case MergeAction.SetMissing:
                case MergeAction.Ignore:
                    // Only Change moves data; None, SetMissing and Ignore are rejected with
                    // NotSupportedException.
                    throw new NotSupportedException($"action");
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }

        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(
            Predicate<DifferenceInformationType> filter,
            IActiveDtmTreeNode source, 
            IActiveDtmTreeNode target)
        {
            var configurationSource = new EtherCatConfig(source);
            var configurationTarget = new EtherCatConfig(target);

            // A new DtmVariablesComparer is built on each call, so this listing does not use
            // configurationComparer.
            var variablesComparison = new DtmVariablesComparer(configurationSource, configurationTarget, this.configurationTransfer);
            var assemblyConfigUpdateNeeded = variablesComparison.GetDetailChanges().ToList();

            if (assemblyConfigUpdateNeeded.Any())
            {
                // A single change is yielded as is; several are grouped under one entry titled
                // with the comparer's Description.
                if (assemblyConfigUpdateNeeded.Count == 1)
                {
                    yield return assemblyConfigUpdateNeeded.First();
                }
                else
                {
                    yield return new DifferenceInformation(variablesComparison.Description, assemblyConfigUpdateNeeded);
                }
            }

            // compare device Id
            var deviceIdComparer = new ProfibusDeviceIdComparer(source.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm, target.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm, null);
            // With a null pipeline this comparer has nowhere to queue a transfer; only its detail
            // list is read here.
            foreach (var deviceInfo in deviceIdComparer.GetDetailChanges())
            {
                yield return deviceInfo;
            }
        }

        /// <inheritdoc />
        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var configurationSource = new EtherCatConfig(source);
            var configurationTarget = new EtherCatConfig(target);
            // das pipe object muss bei eiem erneuten test resetted werden 
            this.deviceIdTransfer?.DeregisterAll();

            // Later calls skip this block and reuse the comparers built here from the first call's
            // nodes and DTMs.
            if (this.configurationComparer == null)
            {
                // das configurationComparer objekt darf nicht neu gesetzt werden, sonst wird die gesamte pipe kaputt gemacht
                this.configurationComparer = new EtherCatConfigComparison(configurationSource, configurationTarget, this.configurationTransfer);
                this.configurationComparer.Register(new DtmVariablesComparer(configurationSource, configurationTarget, this.configurationTransfer));
                this.configurationComparer.Register(new ProfibusDeviceIdComparer(source.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm, target.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm, this.deviceIdTransfer));
            }

            // A false result from the chain means a difference; ProfibusDeviceIdComparer
            // contributes false when the IDs differ.
            if (!this.configurationComparer.Process(true))
            {
                return false;
            }

            return true;
        }

        private bool UpdateFdtUserDefinedBus(IEtherCatConfig configTarget)
        {
            // Processes the queued configuration transfers on the target, then clears the pipeline
            // so a later run does not apply them again. The result tells whether the target
            // configuration saved.
            configurationTransfer.Process(configTarget);
            this.configurationTransfer.DeregisterAll();
            return configTarget.Save();
        }
    }
}
