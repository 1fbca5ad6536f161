/*
 * Merges the settings of an EtherCAT Profibus master gateway DTM. TransportInformation supports
 * only Replace: it copies the source gateway's device settings into a target that can update its
 * user-defined bus, then commits the target. Differences come from a slave controller comparer.
 * Sameness comes from an EtherCAT config comparison that runs the injected pipeline with that
 * comparer registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.Devicenet;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices
{
    internal class EtherCatFdtProfibusSlavesConfigMergeService : IConfigMergeService
    {
        private readonly IPipeline<IEtherCatConfig> configurationTransfer;

        internal EtherCatFdtProfibusSlavesConfigMergeService(IPipeline<IEtherCatConfig> configTransfer)
        {
            configurationTransfer = configTransfer;
        }
        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            switch (action)
            {
                case MergeAction.Replace:

                    // When the source is not a gateway DTM, nothing is copied or committed, yet
                    // the call still reports success. When it is a gateway, the target is
                    // committed even if it cannot take the settings.
                    var sourceDtm = source.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm;
                    if (sourceDtm != null)
                    {
                        var targetDtm = target.GetDtmInstance as IUpdateUserDefinedBus;
                        if (targetDtm != null)
                        {
                            targetDtm.SetDeviceSettings(sourceDtm.DeviceSettings);
                            targetDtm.Update();
                        }

                        ((IDtmTreeNodeProxy)target).CommitChanges();
                    }

                    return true;
                case MergeAction.None:
                case MergeAction.Add:
                case MergeAction.Delete:
                    // Only Replace is meaningful here; the other known actions throw
                    // NotSupportedException with the parameter name as the message.
                    throw new NotSupportedException(nameof(action));
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }

        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(Predicate<DifferenceInformationType> filter,
            IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {

            // The method is an iterator, so the comparer is built and queried only when the result
            // is enumerated.
            var comparer = new EtherCatProfibusSlaveControllerComparer(source.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm,
                target.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm);
            List<IDifferenceInformation> results = comparer.GetDetailChanges().ToList();

            if (results.Any())
            {
                // A single difference is yielded as is, two or more are grouped under the
                // comparer's description as one Changed entry, and none yields an empty sequence.
                if (results.Count == 1)
                {
                    yield return results.First();
                }
                else
                {
                    yield return new DifferenceInformation(comparer.Description, results, DifferenceInformationType.Changed);
                }
            }
        }

        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceConfig = new EtherCatConfig(source);
            var targetConfig = new EtherCatConfig(target);

            var configComparison = new EtherCatConfigComparison(sourceConfig, targetConfig, configurationTransfer);
            configComparison.Register(new EtherCatProfibusSlaveControllerComparer(source.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm,target.GetDtmInstance as IEtherCatProfibusMasterGatewayDtm));

            // The result of Process is returned directly as the sameness answer.
            if (!configComparison.Process(true))
            {
                return false;
            }

            return true;
        }

        private void UpdateFdtUserDefinedBus(IEtherCatConfig configTarget)
        {
            // The pipeline is applied to the target, then emptied with DeregisterAll so later use
            // starts clean, and only then is the target saved.
            configurationTransfer.Process(configTarget);
            configurationTransfer.DeregisterAll();
            configTarget.Save();
        }
    }
}
