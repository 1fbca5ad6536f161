/*
 * Turns two kinds of PROFINET device data into lists of PnioAlarm objects with localized text:
 * module/submodule comparison results from a ModuleDiffBlock, and diagnosis records from
 * DiagnosisData. For a ModuleDiffBlock, the code walks every API, module and submodule, and maps
 * each state to a resource key. For DiagnosisData, the code branches on the user structure
 * identifier. Channel and extended channel records are grouped, groups with a disappearing entry
 * are dropped, and each remaining record is mapped to a key through a switch on its error type.
 * Codes with no fixed key fall back to GSDML lookups through GsdmlExtension or to generic
 * "unknown" keys. The station name stored by the diagnosis entry point is shared state: the
 * extended-channel helpers read it as their default message parameter.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    /// <summary>
    /// Not thread-safe per instance, because the diagnosis entry point overwrites nameOfStation on
    /// each call and the helpers read it later in that call. Concurrent calls on one instance can
    /// mix station names.
    /// </summary>
    internal class PnioAlarmResponse
    {
        #region Variables

        /// <summary>
        /// Name of Station (Name) of the device.
        /// </summary>
        private ITopologyNameOfStation nameOfStation;
        #endregion

        #region Client Interface
        /// <summary>
        /// Builds one module-level alarm per module, followed by that module's submodule alarms, so
        /// the output order follows the API, module and submodule order of the block. Returns null
        /// for null input, unlike the diagnosis overload, which returns an empty list.
        /// </summary>
        internal IList<PnioAlarm> ReadAlarm(ModuleDiffBlock data)
        {
            if (data == null)
            {
                return null;
            }

            List<PnioAlarm> pnioAlarms = new List<PnioAlarm>();

            // Declared once, outside both loops, and assigned only in the default branch of the
            // module-state switch.
            object param = null;
            foreach (ModuleDiffBlock.Api api in data.Apis)
            {
                foreach (ModuleDiffBlock.Module module in api.Modules)
                {
                    string resourceIdentifier;
                    // Every branch assigns a non-empty key, so each module produces an alarm with
                    // Error severity, including modules in the ProperModule state. Only the
                    // submodule path uses a different severity.
                    switch (module.ModuleState)
                    {
                        case ModuleState.NoModule:
                            resourceIdentifier = "Profinet_Alarm_ModuleMissing";
                            break;
                        case ModuleState.WrongModule:
                            resourceIdentifier = "Profinet_Alarm_WrongModule";
                            break;
                        case ModuleState.ProperModule:
                            resourceIdentifier = "Profinet_Alarm_ModuleState_ProperModule";
                            break;
                        case ModuleState.SubstituteModule:
                            resourceIdentifier = "Profinet_Alarm_SubstituteModule";
                            break;
                        default:
                            // An unrecognized state is passed to the alarm as its raw numeric
                            // value. For example, a state value of 5 becomes the boxed ushort 5
                            // and is shown with the generic unknown-error text.
                            param = (ushort)module.ModuleState;
                            // This returns a resource key, not text. The key is localized a few
                            // lines below, along with the keys from the other branches.
                            resourceIdentifier = GetErrorMessageByErrorNumber();
                            break;
                    }

                    if (!string.IsNullOrEmpty(resourceIdentifier))
                    {
                        string errorLocation = GetLocalizedResourceValue(resourceIdentifier);
                        // The location is the slot number with a leading space and invariant
                        // formatting; slot 3 gives " 3". The text that uses it is expected to
                        // supply the label in front.
                        string location = string.Format(CultureInfo.InvariantCulture, " {0}", module.SlotNumber);

                        // Module alarms carry the subslot of the first listed submodule, or 0 when
                        // the submodule array is null or empty. A module with subslots 1 and 2 is
                        // reported with subslot 1.
                        ushort subslotNumber = module.Submodules != null && module.Submodules.Length > 0 ? module.Submodules[0].SubslotNumber : (ushort)0;

                        pnioAlarms.Add(new PnioAlarm(AlarmSeverity.Error, errorLocation, location, module.SlotNumber, subslotNumber, param));
                    }
                    // Runs for every module, whatever its state. Submodule alarms are therefore
                    // appended right after their module's alarm.
                    ReadSubmoduleAlarms(module, pnioAlarms);
                }
            }
            return pnioAlarms;
        }

        /// <summary>
        /// Returns an empty list for null input, so callers can enumerate the result without a null
        /// check. The station name must be stored before any extended-channel helper runs, because
        /// those helpers read the field rather than a parameter.
        /// </summary>
        internal IList<PnioAlarm> ReadAlarm(DiagnosisData diagnosisData, ITopologyNameOfStation stationName, IGsdmlProxy gsdmlProxy)
        {
            if (diagnosisData == null)
            {
                return new List<PnioAlarm>();
            }

            nameOfStation = stationName;
            List<PnioAlarm> pnioAlarms = new List<PnioAlarm>();

            // Casting to ushort puts identifiers 0 to 32767 (top bit clear) into the
            // manufacturer-specific path. All higher values are compared against the two channel
            // structure identifiers, and anything else falls through to the unit-type branch.
            if ((ushort)diagnosisData.UserStructureIdentifier < 32768)
            {
                // Adds exactly one alarm, which is never null: it comes either from the GSDML text
                // or from the generic user-structure error text.
                pnioAlarms.Add(ReadManufacturerSpecificData(diagnosisData, gsdmlProxy));
            }
            else if (diagnosisData.UserStructureIdentifier == UserStructureIdentifier.ExtChannelDiagnosis)
            {
                // The extended records are grouped by both error type and extended error type
                // before mapping. A record whose extended code has no specific handler still gets
                // the plain channel-type text.
                pnioAlarms.AddRange(ReadData(diagnosisData, diagnosisData.ExtChannelDiagnosis, gsdmlProxy));
            }
            else if (diagnosisData.UserStructureIdentifier == UserStructureIdentifier.ChannelDiagnosis)
            {
                // The channel records are grouped by error type only, and each record that
                // survives the disappear filter becomes one alarm.
                pnioAlarms.AddRange(ReadData(diagnosisData, diagnosisData.ChannelDiagnosis, gsdmlProxy));
            }
            else
            {
                // Only the first user structure is used. First throws if the collection is empty,
                // and the cast throws if that entry is not a UnitTypeDiagnosis. A null first entry
                // results in a null element in the returned list.
                pnioAlarms.Add(ReadData(diagnosisData, (UnitTypeDiagnosis)diagnosisData.UserStructures.First()));
            }

            return pnioAlarms;
        }
        #endregion

        /// <summary>
        /// Load string from resource.
        /// </summary>
        /// <param name="resourceName">Name of the resource key.</param>
        /// <returns>The resource for the given key <paramref name="resourceName"/>.</returns>
        private static string GetLocalizedResourceValue(string resourceName)
        {
            // ResourceManager.GetString uses the current UI culture and returns null for an
            // unknown key. A missing resource therefore gives an alarm with null text rather than
            // an exception.
            return Resources.ProfinetWrapperDtmResources.ResourceManager.GetString(resourceName);
        }

        /// <summary>
        /// Fallback for channel error types that have no fixed resource key. The numeric error type
        /// is looked up in the device's GSDML data through the proxy. If the lookup fails, the
        /// generic unknown-error text is used instead. Severity comes from the channel properties
        /// in both cases.
        /// </summary>
        private static PnioAlarm ReadDeviceSpecificData(DiagnosisData data, ChannelDiagnosisData userStructure, IGsdmlProxy gsdmlProxy)
        {
            string location;
            // On success, the out value holds the message text from the GSDML data and becomes the
            // alarm text. On failure, the out value is ignored.
            if (GsdmlExtension.GetDeviceSpecificMessage((ushort)userStructure.ChannelErrorType, gsdmlProxy, out location))
            {
                return new PnioAlarm(userStructure.ChannelProperties.Severity, location, data.Location, data.SlotNumber, data.SubslotNumber, data.SlotNumber);
            }

            string errorLocation = GetLocalizedResourceValue("Profinet_Error_Unknown");
            return new PnioAlarm(userStructure.ChannelProperties.Severity, errorLocation, data.Location, data.SlotNumber, data.SubslotNumber, data.SlotNumber);
        }

        /// <summary>
        /// Each extended-channel helper below follows the same pattern. Recognized extended codes
        /// choose a specific key and keep the stored station name as the parameter. Any other code
        /// chooses the group's Unspecified key and passes the raw code as the parameter, so the
        /// text can show it. For example, 0x8003 here gives the Unspecified key with param 0x8003.
        /// </summary>
        private PnioAlarm GetDataTransmissionImpossibleAlarm(ushort index, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            // The station name is the default parameter. It is replaced only in the default
            // branch.
            object param = nameOfStation;

            switch (index)
            {
                case 0x8002:
                    resourceKey = "Profinet_Alarm_DataTransmission_LineDelayMismatch";
                    break;
                case 0x8000:
                    resourceKey = "Profinet_Alarm_DataTransmission_LinkDown";
                    break;
                case 0x8001:
                    resourceKey = "Profinet_Alarm_DataTransmission_MauTypeMismatch";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_DataTransmission_Unspecified";
                    param = index;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            // This constructor receives the whole DiagnosisData rather than separate location,
            // slot and subslot values.
            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// 0x8100 and 0x8fff are the only recognized codes. Any other value, such as 0x8200, takes
        /// the Unspecified key with the raw code as its parameter.
        /// </summary>
        private PnioAlarm GetDynamicFramePackingAlarm(ushort extChannelErrorType, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (extChannelErrorType)
            {
                case 0x8100:
                    resourceKey = "Profinet_Alarm_DynamicFrame_FrameLateError100";
                    break;
                case 0x8fff:
                    resourceKey = "Profinet_Alarm_DynamicFrame_FrameLateErrorFFF";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_DynamicFrame_Unspecified";
                    param = extChannelErrorType;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// Returns a resource key that the caller must localize, while
        /// GetErrorMessageByUserStructureId returns text that is already localized. The two results
        /// cannot be used in each other's place.
        /// </summary>
        private string GetErrorMessageByErrorNumber()
        {
            return "Profinet_Error_Unknown";
        }

        /// <summary>
        /// Used only by the unit-type path. The user structure identifier itself is passed
        /// separately as the alarm parameter.
        /// </summary>
        private string GetErrorMessageByUserStructureId()
        {
            return GetLocalizedResourceValue("Profinet_Error_UserDefined");
        }

        /// <summary>
        /// Written as an if/else rather than a switch because only one extended code, 0x8000, is
        /// recognized. Both branches assign param, so no default value is needed.
        /// </summary>
        private PnioAlarm GetFiberOpticMatchAlarm(ushort extChannelErrorType, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            object param;

            if (extChannelErrorType == 0x8000)
            {
                resourceKey = "Profinet_Alarm_FiberOpticMismatch_PowerBudget";
                param = nameOfStation;
            }
            else
            {
                resourceKey = "Profinet_Alarm_FiberOpticMismatch_Unspecified";
                param = extChannelErrorType;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// The DiagnosisData parameter is named location here but plays the same role as
        /// diagnosisData in the other helpers. The whole record goes to the alarm constructor.
        /// </summary>
        private PnioAlarm GetIsochronousModeMismatchAlarm(ushort index, AlarmSeverity alarmSeverity, DiagnosisData location)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (index)
            {
                case 0x8001:
                    resourceKey = "Profinet_Alarm_IsonchronousMode_InputTimeFailure";
                    break;
                case 0x8000:
                    resourceKey = "Profinet_Alarm_IsonchronousMode_OutputUpdateMissing";
                    break;
                case 0x8002:
                    resourceKey = "Profinet_Alarm_IsonchronousMode_MasterLifeSignFailure";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_IsonchronousMode_Unspecified";
                    param = index;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, location, param);
        }

        /// <summary>
        /// Codes 0x8000, 0x8001 and 0x8003 are recognized. 0x8002 and any other value fall to the
        /// Unspecified key with the raw code as the parameter.
        /// </summary>
        private PnioAlarm GetMediaRedundancyMismatchAlarm(ushort index, AlarmSeverity alarmSeverity, DiagnosisData location)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (index)
            {
                case 0x8001:
                    resourceKey = "Profinet_Alarm_MRP_MRPRingOpen";
                    break;
                case 0x8000:
                    resourceKey = "Profinet_Alarm_MRP_ManagerRoleFail";
                    break;
                case 0x8003:
                    resourceKey = "Profinet_Alarm_MRP_MultipleManager";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_MRP_Unspecified";
                    param = index;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, location, param);
        }

        /// <summary>
        /// Codes 0x8000 and 0x8001 are recognized. The resource key spelling "Adress" has to match
        /// the resource file exactly, or GetString returns null.
        /// </summary>
        private PnioAlarm GetMulticastCrMismatchAlarm(ushort index, AlarmSeverity alarmSeverity, DiagnosisData location)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (index)
            {
                case 0x8000:
                    resourceKey = "Profinet_Alarm_MulticastCR_ConsumerTimeout";
                    break;
                case 0x8001:
                    resourceKey = "Profinet_Alarm_MulticastCR_AdressResolutionFailed";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_MulticastCR_Unspecified";
                    param = index;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, location, param);
        }

        /// <summary>
        /// Codes 0x8000 to 0x8003 are recognized. Case order in the switch has no effect; each code
        /// matches exactly one label.
        /// </summary>
        private PnioAlarm GetMultipleInterfaceMismatchAlarm(ushort extChannelErrorType, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (extChannelErrorType)
            {
                case 0x8002:
                    resourceKey = "Profinet_Alarm_MultipleInterface_IPAddressNotUnambiguous";
                    break;
                case 0x8001:
                    resourceKey = "Profinet_Alarm_MultipleInterface_NameOfStationNotUnambiguous";
                    break;
                case 0x8000:
                    resourceKey = "Profinet_Alarm_MultipleInterface_GatewayMismatch";
                    break;
                case 0x8003:
                    resourceKey = "Profinet_Alarm_MultipleInterface_ConflictMultipleInterfaceMode";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_MultipleInterface_Unspecified";
                    param = extChannelErrorType;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// 0x8000 is the only recognized code, handled by an if/else like the fiber-optic helper.
        /// Unlike that helper, param starts as the station name and is replaced only in the else
        /// branch.
        /// </summary>
        private PnioAlarm GetNetworkComponentFunctionMismatchAlarm(ushort extChannelErrorType, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            object param = nameOfStation;

            if (extChannelErrorType == 0x8000)
            {
                resourceKey = "Profinet_Alarm_NetworkMismatch_FrameDropped";
            }
            else
            {
                resourceKey = "Profinet_Alarm_NetworkMismatch_Unspecified";
                param = extChannelErrorType;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// This helper has the largest code table. 0x8006 is not listed, so it falls to the
        /// Unspecified key with param 0x8006, as any code outside the listed ones does.
        /// </summary>
        private PnioAlarm GetRemoteMismatchAlarm(ushort index, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (index)
            {
                case 0x8000:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerChassId";
                    break;
                case 0x8001:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerPortId";
                    break;
                case 0x8002:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerRTClass3";
                    break;
                case 0x8003:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerMauType";
                    break;
                case 0x8004:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerMRPDomain";
                    break;
                case 0x8005:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerNotDetected";
                    break;
                case 0x8007:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerLineDelay";
                    break;
                case 0x8008:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerPTCP";
                    break;
                case 0x8009:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerPreambleLength";
                    break;
                case 0x800a:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_PeerFragmentation";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_RemoteMismatch_Unspecified";
                    param = index;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// Only 0x8000 and 0x8003 are recognized. 0x8001 and 0x8002 take the Unspecified key with
        /// the raw code as the parameter.
        /// </summary>
        private PnioAlarm GetSyncMismatchAlarm(ushort index, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (index)
            {
                case 0x8000:
                    resourceKey = "Profinet_Alarm_SyncMismatch_NoSyncMessageReceived";
                    break;
                case 0x8003:
                    resourceKey = "Profinet_Alarm_SyncMismatch_JitterOutOfBoundary";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_SyncMismatch_Unspecified";
                    param = index;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// Recognized codes reuse the same resource keys as GetSyncMismatchAlarm. Only the
        /// unrecognized-code fallback uses a TimeMismatch key.
        /// </summary>
        private PnioAlarm GetTimeMismatchAlarm(ushort index, AlarmSeverity alarmSeverity, DiagnosisData diagnosisData)
        {
            string resourceKey;
            object param = nameOfStation;

            switch (index)
            {
                case 0x8000:
                    resourceKey = "Profinet_Alarm_SyncMismatch_NoSyncMessageReceived";
                    break;
                case 0x8003:
                    resourceKey = "Profinet_Alarm_SyncMismatch_JitterOutOfBoundary";
                    break;
                default:
                    resourceKey = "Profinet_Alarm_TimeMismatch_Unspecified";
                    param = index;
                    break;
            }

            string errorLocation = GetLocalizedResourceValue(resourceKey);

            return new PnioAlarm(alarmSeverity, errorLocation, diagnosisData, param);
        }

        /// <summary>
        /// Dispatches one extended channel record by its channel error type to the matching helper,
        /// which then refines the message by the extended error type. Types without a helper are
        /// treated as plain channel records.
        /// </summary>
        private PnioAlarm ReadData(DiagnosisData data, ExtChannelDiagnosis extChannelDiagnosis, IGsdmlProxy gsdmlProxy)
        {
            // Returns null for a null record. The list-building caller reads properties of each
            // record while grouping, so records that reach this method from there are not null.
            if (extChannelDiagnosis == null)
            {
                return null;
            }

            // The severity comes from the device's channel properties and is passed to every
            // helper unchanged. The helpers never raise or lower it.
            AlarmSeverity alarmSeverity = extChannelDiagnosis.ChannelProperties.Severity;
            switch (extChannelDiagnosis.ChannelErrorType)
            {
                case ChannelErrorType.DataTransmissionImpossible:
                    return GetDataTransmissionImpossibleAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.RemoteMismatch:
                    return GetRemoteMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.MediaRedundancyMismatch:
                    return GetMediaRedundancyMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.SyncMismatch:
                    return GetSyncMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.IsochronousModeMismatch:
                    return GetIsochronousModeMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.MulticastCrMismatch:
                    return GetMulticastCrMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.FiberOpticMismatch:
                    return GetFiberOpticMatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.NetworkComponentFunctionMismatch:
                    return GetNetworkComponentFunctionMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.TimeMismatch:
                    return GetTimeMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.DynamicFramePackingFunctionMismatch:
                    return GetDynamicFramePackingAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                case ChannelErrorType.MultipleInterfaceMismatch:
                    return GetMultipleInterfaceMismatchAlarm(extChannelDiagnosis.ExtChannelErrorType, alarmSeverity, data);
                default:
                    // The cast selects the ChannelDiagnosisData overload. That overload gives the
                    // fixed channel-type text, or the GSDML device-specific text for types with no
                    // resource key.
                    return ReadData(data, (ChannelDiagnosisData)extChannelDiagnosis, gsdmlProxy);
            }
        }

        /// <summary>
        /// Drops every error type that has a disappearing entry, and keeps the others record by
        /// record. For example, with two Appears records of type LineBreak and one Disappears
        /// record of the same type, no LineBreak alarm is produced. A lone Appears Overload record
        /// still gives one alarm.
        /// </summary>
        private IList<PnioAlarm> ReadData(DiagnosisData data, IEnumerable<ChannelDiagnosisData> channelDiagnosisData, IGsdmlProxy gsdmlProxy)
        {
            // Grouping follows the order in which each error type first appears in the input, so
            // the output keeps that order.
            IEnumerable<IGrouping<ChannelErrorType, ChannelDiagnosisData>> groupedChannelDiagnosisData = from x in channelDiagnosisData
                                                                                                         group x by x.ChannelErrorType;

            List<PnioAlarm> pnioAlarms = new List<PnioAlarm>();

            foreach (IGrouping<ChannelErrorType, ChannelDiagnosisData> groupedByErrorType in groupedChannelDiagnosisData)
            {
                // Materialized once, so the Any check and the Select below enumerate the same list
                // rather than the grouping again.
                List<ChannelDiagnosisData> item = groupedByErrorType.AsEnumerable().ToList();

                if (!item.Any(x => x.ChannelProperties.Specifier == Pnio.Enumerations.ChannelSpecifier.Disappears ||
                    x.ChannelProperties.Specifier == Pnio.Enumerations.ChannelSpecifier.DisappearsOtherRemain))
                {
                    // Each surviving record gives one alarm, so duplicates within a group give
                    // duplicate alarms. The lambda resolves to the single-record
                    // ChannelDiagnosisData overload.
                    pnioAlarms.AddRange(item.Select(x => this.ReadData(data, x, gsdmlProxy)));
                }
            }

            return pnioAlarms;
        }

        /// <summary>
        /// Same filter as the channel-record overload, except that the group key is the pair of
        /// error type and extended error type. A disappearing record only suppresses records with
        /// the same pair, not the whole channel error type.
        /// </summary>
        private IList<PnioAlarm> ReadData(DiagnosisData data, IEnumerable<ExtChannelDiagnosis> channelDiagnosisData, IGsdmlProxy gsdmlProxy)
        {
            // An anonymous type is used as the group key because its two fields are compared by
            // value, so records with equal type pairs fall into one group.
            var groupedChannelDiagnosisData = from x in channelDiagnosisData
                                              group x by new { x.ChannelErrorType, x.ExtChannelErrorType };

            List<PnioAlarm> pnioAlarms = new List<PnioAlarm>();

            foreach (var groupedByErrorType in groupedChannelDiagnosisData)
            {
                List<ExtChannelDiagnosis> item = groupedByErrorType.AsEnumerable().ToList();

                if (!item.Any(x => x.ChannelProperties.Specifier == Pnio.Enumerations.ChannelSpecifier.Disappears ||
                    x.ChannelProperties.Specifier == Pnio.Enumerations.ChannelSpecifier.DisappearsOtherRemain))
                {
                    // The lambda resolves to the single-record ExtChannelDiagnosis overload, which
                    // dispatches to the per-type helpers.
                    pnioAlarms.AddRange(item.Select(x => this.ReadData(data, x, gsdmlProxy)));
                }
            }

            return pnioAlarms;
        }

        /// <summary>
        /// Maps a standard channel error type to a fixed resource key. Any type missing from the
        /// switch, including types outside the enum, goes to the GSDML device-specific lookup
        /// instead.
        /// </summary>
        private PnioAlarm ReadData(DiagnosisData data, ChannelDiagnosisData userStructure, IGsdmlProxy gsdmlProxy)
        {
            if (userStructure == null)
            {
                return null;
            }

            string resourceKey;

            // The network-related types listed near the end of this switch are reached when an
            // extended record has no specific handler, or when plain channel records carry those
            // types. Here they get a general text with no extended-code detail.
            switch (userStructure.ChannelErrorType)
            {
                case ChannelErrorType.ShortCircuit:
                    resourceKey = "Profinet_Alarm_Shortcircuit";
                    break;
                case ChannelErrorType.UnderVoltage:
                    resourceKey = "Profinet_Alarm_DeviceUndervoltage";
                    break;
                case ChannelErrorType.OverVoltage:
                    resourceKey = "Profinet_Alarm_DeviceOvervoltage";
                    break;
                case ChannelErrorType.Overload:
                    resourceKey = "Profinet_Alarm_Overload";
                    break;
                case ChannelErrorType.Overtemperature:
                    resourceKey = "Profinet_Alarm_Overtemperature";
                    break;
                case ChannelErrorType.LineBreak:
                    resourceKey = "Profinet_Alarm_LineBreak";
                    break;
                case ChannelErrorType.UpperLimitValueExceeded:
                    resourceKey = "Profinet_Alarm_UpperLimitValueExceeded";
                    break;
                case ChannelErrorType.LowerLimitValueExceeded:
                    resourceKey = "Profinet_Alarm_LowerLimitValueExceeded";
                    break;
                case ChannelErrorType.SimulationActive:
                    resourceKey = "Profinet_Alarm_SimulationActive";
                    break;
                case ChannelErrorType.ParameterMissing:
                    resourceKey = "Profinet_Alarm_ParameterMissing";
                    break;
                case ChannelErrorType.ParameterizationFault:
                    resourceKey = "Profinet_Alarm_ParametrizationFault";
                    break;
                case ChannelErrorType.PowerSupplyFault:
                    resourceKey = "Profinet_Alarm_PowerSupplyFault";
                    break;
                case ChannelErrorType.FuseBlown:
                    resourceKey = "Profinet_Alarm_FuseBlown";
                    break;
                case ChannelErrorType.CommunicationFault:
                    resourceKey = "Profinet_Alarm_CommunicationFault";
                    break;
                case ChannelErrorType.GroundFault:
                    resourceKey = "Profinet_Alarm_GroundFault";
                    break;
                case ChannelErrorType.ReferencePointLost:
                    resourceKey = "Profinet_Alarm_ReferencePointLost";
                    break;
                case ChannelErrorType.OutputDisabled:
                    resourceKey = "Profinet_Alarm_OutputDisabled";
                    break;
                case ChannelErrorType.ProcessEventLost:
                    resourceKey = "Profinet_Alarm_ProcessEventLost";
                    break;
                case ChannelErrorType.ThresholdWarning:
                    resourceKey = "Profinet_Alarm_ThresholdWarning";
                    break;
                case ChannelErrorType.FunctionalSafetyEvent:
                    resourceKey = "Profinet_Alarm_FunctionalSafetyEvent";
                    break;
                case ChannelErrorType.ExternalFault:
                    resourceKey = "Profinet_Alarm_ExternalFault";
                    break;
                case ChannelErrorType.TemporaryFault:
                    resourceKey = "Profinet_Alarm_TemporaryFault";
                    break;
                case ChannelErrorType.FunctionalSafety0:
                    resourceKey = "Profinet_Alarm_Safety0";
                    break;
                case ChannelErrorType.FunctionalSafety1:
                    resourceKey = "Profinet_Alarm_Safety1";
                    break;
                case ChannelErrorType.FunctionalSafety2:
                    resourceKey = "Profinet_Alarm_Safety2";
                    break;
                case ChannelErrorType.FunctionalSafety3:
                    resourceKey = "Profinet_Alarm_Safety3";
                    break;
                case ChannelErrorType.FunctionalSafety4:
                    resourceKey = "Profinet_Alarm_Safety4";
                    break;
                case ChannelErrorType.FunctionalSafety5:
                    resourceKey = "Profinet_Alarm_Safety5";
                    break;
                case ChannelErrorType.FunctionalSafety6:
                    resourceKey = "Profinet_Alarm_Safety6";
                    break;
                case ChannelErrorType.FunctionalSafety7:
                    resourceKey = "Profinet_Alarm_Safety7";
                    break;
                case ChannelErrorType.FunctionalSafety8:
                    resourceKey = "Profinet_Alarm_Safety8";
                    break;
                case ChannelErrorType.FunctionalSafety9:
                    resourceKey = "Profinet_Alarm_Safety9";
                    break;
                case ChannelErrorType.FunctionalSafety10:
                    resourceKey = "Profinet_Alarm_Safety10";
                    break;
                case ChannelErrorType.FunctionalSafety11:
                    resourceKey = "Profinet_Alarm_Safety11";
                    break;
                case ChannelErrorType.FunctionalSafety12:
                    resourceKey = "Profinet_Alarm_Safety12";
                    break;
                case ChannelErrorType.FunctionalSafety13:
                    resourceKey = "Profinet_Alarm_Safety13";
                    break;
                case ChannelErrorType.FunctionalSafety14:
                    resourceKey = "Profinet_Alarm_Safety14";
                    break;
                case ChannelErrorType.FunctionalSafety15:
                    resourceKey = "Profinet_Alarm_Safety15";
                    break;
                case ChannelErrorType.DataTransmissionImpossible:
                    resourceKey = "Profinet_Alarm_DataTransmissionImpossible";
                    break;
                case ChannelErrorType.FiberOpticMismatch:
                    resourceKey = "Profinet_Alarm_FiberOpticMismatch";
                    break;
                case ChannelErrorType.MediaRedundancyMismatch:
                    resourceKey = "Profinet_Alarm_MediaRedundancyMismatch";
                    break;
                case ChannelErrorType.SyncMismatch:
                    resourceKey = "Profinet_Alarm_SyncMismatch";
                    break;
                case ChannelErrorType.IsochronousModeMismatch:
                    resourceKey = "Profinet_Alarm_IsochronousModeMismatch";
                    break;
                case ChannelErrorType.MulticastCrMismatch:
                    resourceKey = "Profinet_Alarm_MulticastCrMismatch";
                    break;
                case ChannelErrorType.MultipleInterfaceMismatch:
                    resourceKey = "Profinet_Alarm_MultipleInterfaceMismatch";
                    break;
                case ChannelErrorType.DynamicFramePackingFunctionMismatch:
                    resourceKey = "Profinet_Alarm_DynamicFramePackingFunctionMismatch";
                    break;
                default:
                    // A null key marks "no fixed text" and leads to the device-specific branch
                    // below.
                    resourceKey = null;
                    break;
            }

            if (!string.IsNullOrEmpty(resourceKey))
            {
                string errorLocation = GetLocalizedResourceValue(resourceKey);
                // Alarms with fixed text use slot 0, subslot 0 and no parameter, even though the
                // record carries slot data. Only the location string from DiagnosisData identifies
                // where the alarm came from.
                return new PnioAlarm(userStructure.ChannelProperties.Severity, errorLocation, data.Location, 0, 0, null);
            }
            else
            {
                return ReadDeviceSpecificData(data, userStructure, gsdmlProxy);
            }
        }

        /// <summary>
        /// Handles every user structure identifier above the two channel identifiers. The result is
        /// always an Error-severity alarm with the generic user-defined text, plus slot, subslot
        /// and identifier from the diagnosis record.
        /// </summary>
        private PnioAlarm ReadData(DiagnosisData data, UnitTypeDiagnosis userStructure)
        {
            if (userStructure == null)
            {
                return null;
            }

            // The identifier is passed as the alarm parameter so that the generic text can show
            // which structure was received.
            ushort param = (ushort)data.UserStructureIdentifier;

            string errorLocation = GetErrorMessageByUserStructureId();

            return new PnioAlarm(AlarmSeverity.Error, errorLocation, data.Location, data.SlotNumber, data.SubslotNumber, param);
        }

        /// <summary>
        /// Called for identifiers below 32768, with the identifier itself as the GSDML lookup key.
        /// Severity is always Error, whichever branch runs.
        /// </summary>
        private PnioAlarm ReadManufacturerSpecificData(DiagnosisData data, IGsdmlProxy gsdmlProxy)
        {
            string location;
            // On success, the GSDML text becomes the alarm text directly, with no resource lookup.
            if (GsdmlExtension.GetManufactureSpecificMessage((ushort)data.UserStructureIdentifier, gsdmlProxy, out location))
            {
                return new PnioAlarm(AlarmSeverity.Error, location, data.Location, data.SlotNumber, data.SubslotNumber, data.SlotNumber);
            }

            // The fallback uses a dedicated resource key, separate from the unknown-error key used
            // for device-specific channel types.
            string errorLocation = GetLocalizedResourceValue("Profinet_USI_Error");
            return new PnioAlarm(AlarmSeverity.Error, errorLocation, data.Location, data.SlotNumber, data.SubslotNumber, location);
        }

        /// <summary>
        /// Appends one alarm per submodule of the module, in array order, to the caller's list.
        /// Does nothing when the submodule array is null. The slot number comes from the parent
        /// module, and the subslot comes from each submodule.
        /// </summary>
        private void ReadSubmoduleAlarms(ModuleDiffBlock.Module module, ICollection<PnioAlarm> pnioAlarms)
        {
            if (module.Submodules == null)
            {
                return;
            }

            AlarmSeverity alarmSeverity = AlarmSeverity.Error;

            foreach (ModuleDiffBlock.Submodule submodule in module.Submodules)
            {
                object param = null;
                // Reset on every iteration so that an OK submodule's Information severity does not
                // carry over to the next submodule.
                alarmSeverity = AlarmSeverity.Error;

                string resourceIdentifier;
                switch (submodule.SubmoduleState.IdentInfo)
                {
                    // Only a submodule identified as OK gets Information severity. Every other
                    // state, including an unrecognized value, is reported as Error.
                    case IdentInfo.OK:
                        alarmSeverity = AlarmSeverity.Information;
                        resourceIdentifier = "Profinet_Alarm_SubmoduleOK";
                        break;
                    case IdentInfo.Substitute:
                        resourceIdentifier = "Profinet_Alarm_SubstituteSubmodule";
                        break;
                    case IdentInfo.Wrong:
                        resourceIdentifier = "Profinet_Alarm_WrongSubmodule";
                        break;
                    case IdentInfo.NoSubmodule:
                        resourceIdentifier = "Profinet_Alarm_SubmoduleMissing";
                        break;
                    default:
                        // An unrecognized IdentInfo is passed on as its raw numeric value with the
                        // generic unknown-error key, the same as an unknown module state.
                        param = (ushort)submodule.SubmoduleState.IdentInfo;
                        resourceIdentifier = GetErrorMessageByErrorNumber();
                        break;
                }

                if (!string.IsNullOrEmpty(resourceIdentifier))
                {
                    string location = GetLocalizedResourceValue(resourceIdentifier);

                    // The subslot number, formatted with a leading space and invariant culture,
                    // fills the location slot. Subslot 2 gives " 2".
                    string errorLocation = string.Format(CultureInfo.InvariantCulture, " {0}", submodule.SubslotNumber);

                    // The localized text and the subslot string take the same argument positions
                    // as the module alarm in ReadAlarm. The variable names here have the opposite
                    // meanings.
                    pnioAlarms.Add(new PnioAlarm(alarmSeverity, location, errorLocation, module.SlotNumber, submodule.SubslotNumber, param));
                }
            }
        }
    }
}
