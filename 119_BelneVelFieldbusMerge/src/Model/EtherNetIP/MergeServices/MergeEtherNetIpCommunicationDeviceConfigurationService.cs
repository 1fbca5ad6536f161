/*
 * Compares and copies configuration between two EtherNet/IP communication DTM nodes in two parts:
 * signals, handled by the injected signal merger with children whose display name starts with
 * "Slave" filtered out on both sides, and a fixed set of TCP settings parameters read through each
 * node's encapsulated settings administration. HasSameInformation gives a yes/no answer,
 * GetDetailedDifferencesInformation lists each difference, and TransportInformation copies source
 * to target. All three walk the same parameter ID list and compare a parameter by its raw
 * description first, then by the value taken from it. The methods keep no state between calls, so
 * they may be called in any order.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeServices
{
    /// <summary>
    /// Service zum Mergen/Vergleichen von Ethernet/IP-Kommunkationsschnittstellen
    /// </summary>
    internal class MergeEtherNetIpCommunicationDeviceConfigurationService : IConfigMergeService
    {
        private readonly IMessageLogger logger;
        /// <summary>
        /// Six parameter IDs, fixed in the constructor and read by all three public methods; a
        /// parameter missing from this list is neither compared nor transferred.
        /// </summary>
        private readonly IEnumerable<uint> paramIdsToTransfer;
        /// <summary>
        /// May be null, in which case signals are skipped and only the TCP parameters are compared
        /// or transferred.
        /// </summary>
        private readonly IFieldBusSignalMerger signalMerger;

        public MergeEtherNetIpCommunicationDeviceConfigurationService(IFieldBusSignalMerger signalMerger)
        {
            this.signalMerger = signalMerger;
            logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
            paramIdsToTransfer = new List<uint> { 32, 48, 64, 80, 96, 112 };
        }

        //Daten übertragen
        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // Only source-to-target transport is supported; any other action throws instead of
            // returning false.
            if (action != MergeAction.TransportSourceToTarget)
            {
                throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }

            var targetDtm = target as IDtmTreeNodeProxy;
            var sourceDtm = source as IDtmTreeNodeProxy;
            // Either node not being a DTM proxy is reported as a failed transfer, with nothing
            // changed.
            if (targetDtm == null || sourceDtm == null)
            {
                return false;
            }

            if (signalMerger != null)
            {
                // Signals are copied only when they differ, and a failed signal transfer returns
                // false before any TCP parameter is touched.
                if (!signalMerger.HasSameSignal(sourceDtm, targetDtm, x => !x.DisplayName.StartsWith(@"Slave"),
                    x => !x.DisplayName.StartsWith(@"Slave")))
                {
                    if (!signalMerger.TransferSignal(sourceDtm, targetDtm, x => !x.DisplayName.StartsWith(@"Slave"),
                        x => !x.DisplayName.StartsWith(@"Slave")))
                    {
                        return false;
                    }
                }
            }


            var destination = targetDtm.GetEncapsulation() as Interop.LandaliaEIPDTMInterfaces.ITCPSettingsAdministration;
            var origin = sourceDtm.GetEncapsulation() as Interop.LandaliaEIPDTMInterfaces.ITCPSettingsAdministration;
            if (destination == null || origin == null)
            {
                return false;
            }

            // Each parameter is written on its own; a rejected write is logged and the loop goes
            // on, so the method can still return true after some parameters failed.
            foreach (var paramId in paramIdsToTransfer)
            {
                // The source description is reduced to its value before writing, because the
                // destination takes an engineering value, not a description.
                var value = EtherNetIpParameterValueProvider.GetValueFromDescription(
                    origin.GetTCPSettingsParameterDescription(paramId));

                var result = destination.SetTCPSettingsParameterEngineeringValue(paramId, value);
                // A non-empty string from the setter is the error text; the log entry holds the
                // value the target now holds, the value that was sent, and that text.
                if (!string.IsNullOrEmpty(result))
                {
                    var settedValue = EtherNetIpParameterValueProvider.GetValueFromDescription(
                        destination.GetTCPSettingsParameterDescription(paramId));
                    logger.AddError(nameof(Resources.TransferedConfigurationError), settedValue, value, result);
                }
            }

            // The changed settings are applied to the target's instance data set only if its DTM
            // instance offers the administration interface; otherwise this step is skipped
            // silently.
            var dtmTarget = target.GetDtmInstance as Interop.LandaliaEIPDTMInterfaces.IDTMInstanceDataAdministration;
            dtmTarget?.ApplyModificationsToInstanceDataSet();
            logger.AddInfo(nameof(Resources.TransferedConfigurationFromTo), source.DisplayName, target.DisplayName);
            return true;
        }

        // Unterschiede zwischen zwei DTMs ermitteln 
        public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(
            Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceDtm = source as IDtmTreeNodeProxy;
            var targetDtm = target as IDtmTreeNodeProxy;
            // A missing proxy yields one generic configuration difference, and execution goes on;
            // the null-conditional calls below then leave both admins null.
            if (sourceDtm == null || targetDtm == null)
            {
                yield return new DifferenceInformation(Resources.DiffResultConfiguration);
            }

            var targetadmin
                = targetDtm?.GetEncapsulation() as Interop.LandaliaEIPDTMInterfaces.ITCPSettingsAdministration;
            var sourceadmin
                = sourceDtm?.GetEncapsulation() as Interop.LandaliaEIPDTMInterfaces.ITCPSettingsAdministration;
            // With no admins, the descriptions in the loop are both null and compare equal, so no
            // parameter differences are added after this generic one.
            if (targetadmin == null || sourceadmin == null)
            {
                yield return new DifferenceInformation(Resources.DiffResultConfiguration);
            }

            foreach (var paramId in paramIdsToTransfer)
            {
                var targetValue = targetadmin?.GetTCPSettingsParameterDescription(paramId);
                var sourceValue = sourceadmin?.GetTCPSettingsParameterDescription(paramId);

                // Equal raw descriptions end the check cheaply; otherwise only the extracted
                // values decide, so descriptions that differ in text but carry the same value, for
                // example "5" and "5 ms", would count as equal if both yield "5".
                if (!string.Equals(sourceValue, targetValue))
                {
                    var origValue = EtherNetIpParameterValueProvider.GetValueFromDescription(sourceValue);
                    var destValue = EtherNetIpParameterValueProvider.GetValueFromDescription(targetValue);
                    if (!string.Equals(origValue, destValue))
                    {
                        // Each entry carries the parameter's resource text, the target value first
                        // and the source value second.
                        yield return new DifferenceInformation(EtherNetIpResources.GetEnetIpResourceText(paramId),
                            destValue, origValue);
                    }
                }
            }

            if (signalMerger != null)
            {
                if (!signalMerger.HasSameSignal(sourceDtm, targetDtm, x => !x.DisplayName.StartsWith(@"Slave"),
                    x => !x.DisplayName.StartsWith(@"Slave")))
                {
                    // All signal differences are grouped under one sub-configuration entry, and
                    // the caller's filter is passed on to the signal merger.
                    yield return new DifferenceInformation(Resources.DiffResultSignals,
                        signalMerger.GetSignalDifferences(filter, sourceDtm, targetDtm,
                            x => !x.DisplayName.StartsWith(@"Slave"), x => !x.DisplayName.StartsWith(@"Slave")),
                        DifferenceInformationType.SubConfigurationChanged);
                }
            }
        }

        //Prüft, ob die beiden Knoten die selben Werte haben
        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            var sourceDtm = source as IDtmTreeNodeProxy;
            var targetDtm = target as IDtmTreeNodeProxy;
            if (sourceDtm == null || targetDtm == null)
            {
                return false;
            }

            // Signals are checked before the TCP parameters, so a signal mismatch returns false
            // without reading any parameter.
            if (signalMerger != null)
            {
                if (!signalMerger.HasSameSignal(sourceDtm, targetDtm, x => !x.DisplayName.StartsWith(@"Slave"),
                    x => !x.DisplayName.StartsWith(@"Slave")))
                {
                    return false;
                }
            }

            var targetadmin
                = targetDtm.GetEncapsulation() as Interop.LandaliaEIPDTMInterfaces.ITCPSettingsAdministration;
            var sourceadmin
                = sourceDtm.GetEncapsulation() as Interop.LandaliaEIPDTMInterfaces.ITCPSettingsAdministration;
            if (targetadmin == null || sourceadmin == null)
            {
                return false;
            }

            // Uses the same two-stage comparison as GetDetailedDifferencesInformation and returns
            // false at the first parameter whose values differ.
            foreach (var paramId in paramIdsToTransfer)
            {
                var targetValue = targetadmin.GetTCPSettingsParameterDescription(paramId);
                var sourceValue = sourceadmin.GetTCPSettingsParameterDescription(paramId);

                if (!string.Equals(sourceValue, targetValue))
                {
                    var origValue = EtherNetIpParameterValueProvider.GetValueFromDescription(sourceValue);
                    var destValue = EtherNetIpParameterValueProvider.GetValueFromDescription(targetValue);
                    if (!string.Equals(origValue, destValue))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
