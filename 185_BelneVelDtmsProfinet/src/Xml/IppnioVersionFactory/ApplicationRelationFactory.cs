/*
 * Builds one application relation per device DTM and chooses Ippnio1 or Ippnio2 object shapes from
 * the controller version. For each DTM, CreateApplicationRelations reads the first device and AR,
 * generates interface records and groups accessible submodules into submodule parameters. It then
 * picks the real-time class, send clock and server ID, and builds the controller records. Only
 * after every relation exists are the controller records of both directions spread over phases and
 * the AR UUIDs set for the whole array, so those steps see all devices at once. AR IDs come from a
 * stored DTM variable, or are the lowest free value counting up from 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.UserInterface;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;
using BelneVel.Dtms.Profinet.Xml.Ippnio2;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    using Network = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema.Network;

    internal class ApplicationRelationFactory
    {
        /// <summary>
        /// FastStartupTimeout returns this when byte 19 of the record with index 0x8090 is nonzero,
        /// and returns the off value when that byte is zero.
        /// </summary>
        private const UInt16 FastStartUpOnMilliseconds = 2000;
        private const UInt16 FastStartUpOffMilliseconds = 0;

        private readonly IApplicationRelationParameterFactory applicationRelationParameterFactory;
        /// <summary>
        /// Compared against version thresholds to choose between Ippnio1 and Ippnio2 objects, how
        /// server IDs are numbered, and whether a generic device's real-time settings apply.
        /// </summary>
        private readonly Version controllerVersion;
        private readonly ISubmoduleFactory submoduleFactory;

        internal ApplicationRelationFactory(Version controller,
                                            IApplicationRelationParameterFactory applicationRelationParameterFactory,
                                            ISubmoduleFactory submoduleFactory)
        {
            controllerVersion = controller;
            this.applicationRelationParameterFactory = applicationRelationParameterFactory;
            this.submoduleFactory = submoduleFactory;
        }

        /// <summary>
        /// Builds one relation per DTM in list order. Each DTM must have at least one bus
        /// information entry, device and AR, because only the first of each is read. forceRtc2 lets
        /// a generic device's frame ID range and communication class apply even on controllers
        /// below the IsHigherThanOrEqualTo836 threshold.
        /// </summary>
        internal IApplicationRelation[] CreateApplicationRelations(IReadOnlyList<IDtm> dtms, bool forceRtc2)
        {
            var applicationRelations = new IApplicationRelation[dtms.Count];

            //All IDs start at 2
            var arIds = GetArIds(dtms);

            var i = 0;

            // Holds the next send clock value for each frame ID range; the entry used is
            // incremented after each relation, so devices sharing a range get consecutive values.
            // For example, two non-generic devices both use range 7 and receive 0xC000 and 0xC001.
            // A generic device's FrameIdRange must be 3, 6 or 7, or the lookup throws
            // KeyNotFoundException.
            var sendClockByFrameId = new Dictionary<UInt16, UInt32>
            {
                {3, 0x100},
                {6, 0x9000},
                {7, 0xC000}
            };

            // Computed once over all DTMs and passed to each device's interface records, so every
            // device sees the same value.
            var nameOfStationSupport = IsNameOfStationSupported(dtms);

            for (var each = 0; each < dtms.Count; each++)
            {
                var dtm = dtms[each];

                var dtmParameters = dtm.GetParameters();

                var deviceParameters = dtmParameters.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList;
                var device = deviceParameters.Device[0];

                var ar = device.AR[0];

                var dap = dtm.GetDeviceAccessPoint();
                GenerateInterfaceRecords(dap, ar, device, nameOfStationSupport);

                var modules = ar.ModuleList;

                var submoduleParameters = CreateSubmoduleParameters(modules.ToArray(), dtm);

                // These defaults, range 7 and RT class 1, stay in place for non-generic devices
                // and for generic ones on older controllers without forceRtc2.
                UInt16 frameIdRange = 0x7;

                var realtimeClass = RealTimeClass.RtClass1Rtc;

                var genericProfinetDevice = dtm as GenericProfinetDeviceDtm;

                UInt16 arServerId = 0;
                if (genericProfinetDevice != null)
                {
                    if (controllerVersion.IsHigherThanOrEqualTo836())
                    {
                        // On newer controllers a generic device gets a server ID from its 1-based
                        // position in dtms, so the third DTM gets 3. Every other device falls back
                        // to its AR ID below.
                        arServerId = (UInt16) (each + 1);
                    }

                    if (controllerVersion.IsHigherThanOrEqualTo836() || forceRtc2)
                    {
                        frameIdRange = genericProfinetDevice.FrameIdRange;
                        // Communication classes other than these four keep RtClass1Rtc.
                        switch (genericProfinetDevice.CommunicationClass)
                        {
                            case SupportedRealtimeClasses.RT_CLASS_1:
                                realtimeClass = RealTimeClass.RtClass1Rtc;
                                break;
                            case SupportedRealtimeClasses.RT_CLASS_2:
                                realtimeClass = RealTimeClass.RtClass2Rtc;
                                break;
                            case SupportedRealtimeClasses.RT_CLASS_3:
                                realtimeClass = RealTimeClass.RtClass3Rtc;
                                break;
                            case SupportedRealtimeClasses.RT_CLASS_UDP:
                                realtimeClass = RealTimeClass.RtClass1Udp;
                                break;
                        }
                    }
                }

                if(arServerId == 0)
                {
                    arServerId = arIds[dtm];
                }

                IDeviceParameter[] deviceParameterXml =
                {
                    CreateVersionDeviceParameter(device.Identification, deviceParameters.Network)
                };
                var controllerRecords = ControllerRecordFactory.CreateControllerRecords(submoduleParameters,
                                                                                        deviceParameters, realtimeClass,
                                                                                        sendClockByFrameId[frameIdRange],
                                                                                        UInt16.MaxValue,
                                                                                        arServerId);

                var multipleWriteSupported =
                    MultipleWriteSupported(dtmParameters.DtmDevice.ExportedVariables.fdt_DtmVariables.DtmVariable);

                var startupMode = device.startupMode;
                // The relation receives the AR ID from arIds even when arServerId came from the
                // device position.
                applicationRelations[i++] = CreateVersionApplicationRelation(ar, arIds[dtm], multipleWriteSupported,
                                                                             startupMode, deviceParameterXml,
                                                                             submoduleParameters,
                                                                             controllerRecords,
                                                                             modules);
                sendClockByFrameId[frameIdRange]++;
            }

            // Each call builds its own phase counts and touches only records of its own direction,
            // so phasing outputs before inputs does not change either result.
            OptimizePhase(applicationRelations, ControllerRecordDirection.Outputs);
            OptimizePhase(applicationRelations, ControllerRecordDirection.Inputs);
            UuidCalculator.SetAruuIDs(applicationRelations);
            return applicationRelations;
        }


        /// <summary>
        /// A module gets a ModuleParameter when at least one of its submodules has fullAccess true
        /// or unspecified. Modules whose submodules all have fullAccess explicitly false, or that
        /// have no submodules at all, are left out. This is only used for Ippnio1 relations.
        /// </summary>
        private static ModuleParameter[] CreateModuleParameters(IEnumerable<Module> modules)
        {
            var result = new List<ModuleParameter>();

            foreach (var module in modules)
            {
                var allSubmodulesHaveFullAccessSet = true;
                foreach (var submodule in module.SubModuleList)
                {
                    if (submodule.fullAccess || !submodule.fullAccessSpecified)
                    {
                        allSubmodulesHaveFullAccessSet = false;
                        break;
                    }
                }
                if (!allSubmodulesHaveFullAccessSet)
                {
                    result.Add(new ModuleParameter(module.slotNumber));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Walks the accessible submodules in module order and uses the first record with index
        /// 0x8090: a nonzero byte at offset 19 gives 2000 ms and zero gives 0. With no such record
        /// the result is 0. The record data must be at least 20 bytes long.
        /// </summary>
        private static UInt16 FastStartupTimeout(IEnumerable<Module> modules)
        {
            foreach (var module in modules)
            {
                foreach (var submodule in module.SubModuleList)
                {
                    if (submodule.fullAccess || !submodule.fullAccessSpecified)
                    {
                        foreach (var param in submodule.RecordParamDataList)
                        {
                            if (param.index == 0x8090)
                            {
                                return (param.recordData[19] != 0) ? FastStartUpOnMilliseconds : FastStartUpOffMilliseconds;
                            }
                        }
                    }
                }
            }
            return 0;
        }


        /// <summary>
        /// A DTM with a stored ArId keeps it. The others take the lowest value from 2 up that is
        /// not already in use, checked against stored and newly assigned IDs alike. For example,
        /// stored IDs 2 and 4 plus two DTMs without an ID give those two 3 and 5.
        /// </summary>
        private static Dictionary<IDtm, ushort> GetArIds(IEnumerable<IDtm> dtms)
        {
            var arIds = new Dictionary<IDtm, ushort>();
            var arIdProperty = "ArId";

            var dtmWithoutStoredId = new List<IDtm>();
            foreach (var dtm in dtms)
            {
                // A null result means no ID has been stored for this DTM.
                var rawValue = dtm.GetVariable(arIdProperty, typeof(UInt16));
                if (rawValue == null)
                {
                    dtmWithoutStoredId.Add(dtm);
                    continue;
                }
                arIds.Add(dtm, (UInt16) rawValue);
            }

            ushort availableArId = 2;
            foreach (var dtmWithoutId in dtmWithoutStoredId)
            {
                while (arIds.ContainsValue(availableArId))
                {
                    availableArId++;
                }
                arIds.Add(dtmWithoutId, availableArId);
            }
            return arIds;
        }


        /// <summary>
        /// Returns false only when the DAP declares no interface submodule. Otherwise the submodule
        /// is looked up in the AR at the DAP's first fixed slot and at the interface item's
        /// subslot.
        /// </summary>
        private static bool TryGetInterfaceSubModule(IDeviceAccessPointItem dap, AR ar, out SubModule interfaceSubModule)
        {
            interfaceSubModule = null;
            if (dap.SystemDefinedSubmoduleList?.InterfaceSubmoduleItem == null)
            {
                return false;
            }

            interfaceSubModule =
                ar.GetModuleInSlot(dap.FixedInSlots.Values[0])
                  .GetSubModuleInSubSlot(dap.SystemDefinedSubmoduleList.InterfaceSubmoduleItem.SubslotNumber);
            return true;
        }

        private static bool MediaRedundancyExists(IDeviceAccessPointItem dap)
        {
            return dap.SystemDefinedSubmoduleList?.InterfaceSubmoduleItem?.MediaRedundancy != null;
        }

        /// <summary>
        /// True only if every DTM's first device reports multipleInterfaceSupported; an empty list
        /// gives true.
        /// </summary>
        internal static bool IsNameOfStationSupported(IReadOnlyList<IDtm> dtms)
        {
            return dtms.All(dtm =>
            {
                var parameters = dtm.GetParameters();
                return parameters.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList.Device[0]
                                 .multipleInterfaceSupported;
            });
        }

        /// <summary>
        /// Uses the first variable named MultipleWriteSupported, where any string other than
        /// exactly False counts as supported. With no such variable, FirstOrDefault returns false.
        /// </summary>
        private static bool MultipleWriteSupported(IEnumerable<Common.Xml.FDTDataTypesSchema.DtmVariable> variables)
        {
            return variables.Where(variable => variable.name == "MultipleWriteSupported")
                            .Select(variable => variable.Value.Variant.StringData.string_1 != "False")
                            .FirstOrDefault();
        }

        /// <summary>
        /// Groups this direction's controller records across all relations by reduction ratio.
        /// Working up from the smallest ratio, it gives each record the least-used phase among 1 to
        /// its ratio. For example, ratios 2, 2 and 4 give phases 1, 2 and 3. Each ratio must be at
        /// least 1, because phase 0 has no entry in phaseMap.
        /// </summary>
        private static void OptimizePhase(IEnumerable<IApplicationRelation> applicationRelations,
                                         ControllerRecordDirection direction)
        {
            var controllerRecordMap = new Dictionary<UInt16, List<ControllerRecord>>();
            foreach (var ar in applicationRelations)
            {
                foreach (var controllerRecord in ar.ControllerRecords)
                {
                    if (controllerRecord.ControllerRecordDirection != direction)
                    {
                        continue;
                    }

                    if (!controllerRecordMap.ContainsKey(controllerRecord.Reductionratio))
                    {
                        controllerRecordMap.Add(controllerRecord.Reductionratio, new List<ControllerRecord>());
                    }

                    controllerRecordMap[controllerRecord.Reductionratio].Add(controllerRecord);
                }
            }

            var reductionRatios = controllerRecordMap.Keys.ToList();
            reductionRatios.Sort();

            var phaseMap = new Dictionary<UInt16, UInt16>();
            if (reductionRatios.Count != 0)
            {
                // Creates one counter per phase up to the largest ratio, so the phase range of
                // every ratio has entries.
                for (UInt16 phase = 1; phase <= reductionRatios[reductionRatios.Count - 1]; phase++)
                {
                    phaseMap.Add(phase, 0);
                }
            }

            foreach (var reductionRatio in reductionRatios)
            {
                foreach (var controllerRecord in controllerRecordMap[reductionRatio])
                {
                    UInt16 minimumCount = 65535;
                    UInt16 minimumPhase = 0;
                    for (UInt16 phase = 1; phase <= reductionRatio; phase++)
                    {
                        // Only a strictly lower count replaces the current choice, so ties keep
                        // the lower phase number.
                        if (phaseMap[phase] < minimumCount)
                        {
                            minimumPhase = phase;
                            minimumCount = phaseMap[phase];
                        }
                    }

                    phaseMap[minimumPhase]++;
                    controllerRecord.Phase = minimumPhase;
                }
            }
        }

        /// <summary>
        /// Does nothing when the DAP has no interface submodule. Otherwise it generates the MRP
        /// check, MRP adjust and PD interface adjust records for that submodule, in that order,
        /// using the controller version.
        /// </summary>
        private void GenerateInterfaceRecords(IDeviceAccessPointItem dap,
                                              AR ar,
                                              Device deviceParameters,
                                              Boolean nameOfStationSupport)
        {
            SubModule interfaceSubModule;

            if (TryGetInterfaceSubModule(dap, ar, out interfaceSubModule))
            {
                var generator = new InterfaceRecordGenerator(this.controllerVersion);

                var mediaRedundancy = MediaRedundancyExists(dap);

                generator.GeneratePdInterfaceMrpDataCheck(interfaceSubModule, mediaRedundancy);

                generator.GeneratePdInterfaceMrpDataAdjust(interfaceSubModule, mediaRedundancy);

                generator.GeneratePdInterfaceAdjust(interfaceSubModule,
                                                    deviceParameters.multipleInterfaceSupported,
                                                    nameOfStationSupport);
            }
        }

        /// <summary>
        /// Builds one SubmoduleParameter for each module that has at least one submodule with
        /// fullAccess true or unspecified. Within a module, submodules are grouped by API and the
        /// APIs are sorted ascending. Each API becomes one RelatedApiSubModule carrying the
        /// module's slot, ident number and properties. For example, submodules on APIs 5, 0 and 5
        /// give two entries: API 0, then API 5 with two submodules.
        /// </summary>
        private SubmoduleParameter[] CreateSubmoduleParameters(IEnumerable<Module> modules, IDtm dtm)
        {
            var submoduleParameters = new List<SubmoduleParameter>();
            foreach (var module in modules)
            {
                var submoduleListMap = new Dictionary<uint, List<ISubmodule>>();
                foreach (var submodule in module.SubModuleList)
                {
                    if (submodule.fullAccess || !submodule.fullAccessSpecified)
                    {
                        if (!submoduleListMap.ContainsKey(submodule.api))
                        {
                            submoduleListMap.Add(submodule.api, new List<ISubmodule>());
                        }

                        submoduleListMap[submodule.api].Add(this.submoduleFactory.CreateSubmodule(dtm, module,
                                                                                                  submodule));
                    }
                }

                if (submoduleListMap.Count == 0)
                {
                    continue;
                }

                var relatedApiSubModules = new List<RelatedApiSubModule>();
                var apiIds = submoduleListMap.Keys.ToList();
                apiIds.Sort();
                foreach (var apiId in apiIds)
                {
                    relatedApiSubModules.Add(new RelatedApiSubModule
                    {
                        Api = apiId,
                        SlotNumber = module.slotNumber,
                        ModuleId = module.moduleIdentNumber,
                        ModuleProperties = module.moduleProperties,
                        Submodules = submoduleListMap[apiId].ToArray()
                    });
                }

                submoduleParameters.Add(new SubmoduleParameter
                {
                    BlVers = 0x100,
                    RelatedApiSubModules = relatedApiSubModules.ToArray()
                });
            }

            return submoduleParameters.ToArray();
        }

        /// <summary>
        /// Controllers at or above the IsHigherThanOrEqualTo85 threshold get an Ippnio2 relation,
        /// which takes no module parameters. Older ones get an Ippnio1 relation with module
        /// parameters from CreateModuleParameters. The fast startup timeout is computed once and
        /// passed both to the relation parameters and to the relation itself.
        /// </summary>
        private IApplicationRelation CreateVersionApplicationRelation(
            AR ar,
            UInt16 applicationRelationId,
            bool multipleWriteSupported,
            startupMode startupMode,
            IDeviceParameter[] deviceParameters,
            SubmoduleParameter[] submoduleParameters,
            ControllerRecord[] controllerRecords,
            IList<Module> modules)
        {
            var fastStartupTimeout = FastStartupTimeout(modules);

            var applicationRelationParameter =
                this.applicationRelationParameterFactory.CreateApplicationRelationParameters(modules,
                                                                                             fastStartupTimeout);
            if (controllerVersion.IsHigherThanOrEqualTo85())
            {
                return new Ippnio2.ApplicationRelation(ar, applicationRelationId, multipleWriteSupported,
                                               fastStartupTimeout, startupMode,
                                               deviceParameters,
                                               submoduleParameters, applicationRelationParameter,
                                               controllerRecords);
            }
            var moduleParameters = CreateModuleParameters(modules);
            return new Ippnio1.ApplicationRelation(ar, applicationRelationId, multipleWriteSupported, fastStartupTimeout,
                                     startupMode,
                                     deviceParameters, moduleParameters, submoduleParameters, applicationRelationParameter,
                                     controllerRecords);
        }

        /// <summary>
        /// Uses the same version test as CreateVersionApplicationRelation, so the device and
        /// relation objects come from the same Ippnio version.
        /// </summary>
        private IDeviceParameter CreateVersionDeviceParameter(Identification identification, Network network)
        {
            if (controllerVersion.IsHigherThanOrEqualTo85())
            {
                return new Ippnio2.DeviceParameter(identification, network);
            }
            return new Ippnio1.DeviceParameter(identification, network);
        }
    }
}
