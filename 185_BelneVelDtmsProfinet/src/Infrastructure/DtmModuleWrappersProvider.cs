/*
 * Builds the wrapper trees that pair FDT Profinet schema modules and submodules with GSDML data
 * from the injected proxy. GetDefaultDeviceModuleWrappers builds a fresh configuration: first the
 * device access point module, then one module per slot of each usable module, each filled with its
 * default submodules through CompleteModuleWithSubmodules and CreateSubModuleWrapper.
 * GetDeviceModuleWrappers takes schema modules read from an existing file and attaches the
 * matching GSDML io data to their submodules. That path can rename a module in place when it is
 * found only by fallback. The proxy is the only state shared across calls.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    #region using

    using FDTProfinetIOParameterSchema = Common.Xml.FDTProfinetIOParameterSchema;

    #endregion

    public class DtmModuleWrappersProvider : IDtmModuleWrappersProvider
    {
        public DtmModuleWrappersProvider(IGsdmlProxy gsdmlProxy)
        {
            this.gsdmlProxy = gsdmlProxy;
        }

        /// <summary>
        /// Every GSDML lookup in this class goes through this proxy; no other state is kept between
        /// calls.
        /// </summary>
        private readonly IGsdmlProxy gsdmlProxy;

        /// <summary>
        /// Create a DtmModuleWrapper. It contains a "dtm-Module" in the original form.
        /// </summary>                
        public DtmModuleWrapper CreateModuleWrapper(ushort slotNumber, string moduleId, IModuleItem gsdmlModuleItem)
        {
            // gsdmlModuleItem and its ModuleInfo are dereferenced, so both must be non-null. The
            // descriptor falls back to an empty string when there is no order number.
            // SubModuleList starts empty and is filled later when the call comes from
            // CreateModule.
            return new DtmModuleWrapper(
                new FDTProfinetIOParameterSchema.Module
                {
                    slotNumber = slotNumber,
                    fdt_name = moduleId,
                    fdt_descriptor = gsdmlModuleItem.ModuleInfo.OrderNumber == null ? string.Empty : gsdmlModuleItem.ModuleInfo.OrderNumber.Value,
                    moduleIdentNumber = gsdmlModuleItem.ModuleIdentNumber,
                    SubModuleList = new List<FDTProfinetIOParameterSchema.SubModule>()
                });
        }

        /// <summary>
        /// Create a SubModule wrapper by passing a gsdml submodule item.
        /// </summary>
        public DtmSubmoduleWrapper CreateSubModuleWrapper(ushort subslotNumber, IAnySubmoduleItemBase submoduleItem, bool fullAccess, string name)
        {
            // Only ISubmoduleItemBase carries the PROFIsafe flag and the API, so other submodule
            // kinds get false and API 0.
            ISubmoduleItemBase submodule = submoduleItem as ISubmoduleItemBase;
            bool profisafeSupported = submodule != null ? submodule.PROFIsafeSupported : false;
            IIoData ioData = submoduleItem.GetIoData();

            // The subslot is clamped to at least 1, so 0 becomes 1 while 3 stays 3. The watchdog
            // factor is fixed at 3 and the other timing factors at 0. The same ioData object sets
            // ioType and is stored on the wrapper.
            return new DtmSubmoduleWrapper(
                new FDTProfinetIOParameterSchema.SubModule
                {
                    subSlotNumber = System.Math.Max((ushort)1, subslotNumber),
                    api = submodule != null ? submodule.Api : 0U,
                    fullAccess = fullAccess,
                    fullAccessSpecified = true,
                    sendClockFactor = 0,
                    reductionRatio = 0,
                    watchdogFactor = 3,
                    dataHoldFactor = 0,
                    fdt_name = name,
                    subModuleIdentNumber = submoduleItem.SubmoduleIdentNumber,
                    RecordParamDataList = GetRecordParamData(submoduleItem),
                    PartnerConnections = new List<FDTProfinetIOParameterSchema.PartnerConnection>(),
                    SubModuleProperties = new FDTProfinetIOParameterSchema.SubModuleProperties
                    {
                        ioType = GetIoType(ioData),
                        sharedInput = FDTProfinetIOParameterSchema.sharedInput.no,
                        reduceInputSubmoduleDataLength = FDTProfinetIOParameterSchema.reduceInputSubmoduleDataLength.Item1,
                        reduceOutputSubmoduleDataLength = FDTProfinetIOParameterSchema.reduceOutputSubmoduleDataLength.Item1,
                        discardIOXS = FDTProfinetIOParameterSchema.discardIOXS.Item1
                    }
                },
                ioData,
                profisafeSupported);
        }

        /// <summary>
        /// Create the default module and the submodules of the device which are always available.
        /// </summary>
        public IEnumerable<DtmModuleWrapper> GetDefaultDeviceModuleWrappers()
        {
            // The access point module is added first, so it always comes before the usable modules
            // in the result.
            List<DtmModuleWrapper> modules = new List<DtmModuleWrapper>();
            DtmModuleWrapper subDevice = CreateDeviceAccessPointModule();
            modules.Add(subDevice);
            // When the access point lists no usable modules, the result holds only the access
            // point module.
            if (gsdmlProxy.DeviceAccessPointItem.UseableModules != null)
            {
                foreach (var usableModule in gsdmlProxy.DeviceAccessPointItem.UseableModules)
                {
                    // Missing slot lists count as empty. Union removes duplicates, so fixed {1,2}
                    // with used {2,3} yields one module each for slots 1, 2 and 3.
                    var fixedInSlots = usableModule.FixedInSlots != null ? usableModule.FixedInSlots.Values : new List<ushort>();
                    var usedInSlots = usableModule.UsedInSlots != null ? usableModule.UsedInSlots.Values : new List<ushort>();
                    // The lambda captures this per-iteration copy, and AddRange enumerates the
                    // deferred Select at once, so each module is created inside its own iteration.
                    var localUsableModule = usableModule;
                    modules.AddRange(fixedInSlots.Union(usedInSlots)
                            .Select(slotIndex => CreateModule(slotIndex, localUsableModule.ModuleItemTarget)));
                }
            }            
            return modules;
        }

        /// <summary>
        /// Completes DtmModuleWrappers with DtmSubmoduleWrappers (with IoData).
        /// </summary>
        /// <param name="availableDtmModules">A list of "dtm-Module"s that are found in a profinet xml file.</param>        
        public IEnumerable<DtmModuleWrapper> GetDeviceModuleWrappers(IEnumerable<FDTProfinetIOParameterSchema.Module> availableDtmModules)
        {
            List<DtmModuleWrapper> deviceModules = new List<DtmModuleWrapper>();
            availableDtmModules.ForEach(dtmModule =>
            {
                DtmModuleWrapper moduleWrapper = new DtmModuleWrapper(dtmModule);
                IModuleItem gsdmlModule = gsdmlProxy.GetModule(dtmModule.fdt_name);
                // The lookup chain runs by module name, then by the first submodule's name, then
                // by the access point ID. The found Id then overwrites fdt_name on the caller's
                // schema module. With no submodules there is no fallback and gsdmlModule may stay
                // null.
                if (gsdmlModule == null && dtmModule.SubModuleList.Any())
                {
                    // second chance - search the module for the first submodule
                    gsdmlModule = gsdmlProxy.GetModule(dtmModule.SubModuleList[0].fdt_name);
                    if(gsdmlModule == null)
                    {
                        // Devices Access point is handled like a module.
                        gsdmlModule = gsdmlProxy.GetModule(gsdmlProxy.DeviceAccessPointItem.ID);
                    }
                    dtmModule.fdt_name = gsdmlModule.Id;
                }
                // Materialised once, so the per-submodule searches below do not enumerate the
                // proxy's result again.
                var allSubmoduleItems = gsdmlProxy.GetAllAvailableSubmodules(gsdmlModule).ToList();
                dtmModule.SubModuleList.ForEach(submodule =>
                {
                    var localSubmodule = submodule;
                    // A match needs both the ident number and a TextId equal to the submodule's
                    // fdt_name.
                    IAnySubmoduleItemBase subModule = allSubmoduleItems.FirstOrDefault(s => s.SubmoduleIdentNumber == localSubmodule.subModuleIdentNumber && s.TextId == localSubmodule.fdt_name);
                    // if it was not found, take the first virtual submodule item
                    if (subModule == null && localSubmodule.fdt_name == dtmModule.fdt_name)
                    {
                        // This applies only when the submodule shares the module's (possibly
                        // rewritten) name. First throws InvalidOperationException if the module
                        // has no VirtualSubmoduleItem.
                        subModule = allSubmoduleItems.OfType<VirtualSubmoduleItem>().First();
                    }
                    // Unmatched submodules get no wrapper, so DtmSubmoduleWrappers can be shorter
                    // than the unchanged SubModuleList.
                    if (subModule != null)
                    {
                        var submoduleItem = subModule as ISubmoduleItemBase;
                        bool profisafeSupported = submoduleItem != null ? submoduleItem.PROFIsafeSupported : false;
                        DtmSubmoduleWrapper subModuleWrapper = new DtmSubmoduleWrapper(submodule, subModule.GetIoData(), profisafeSupported);
                        moduleWrapper.DtmSubmoduleWrappers.Add(subModuleWrapper);
                    }
                });
                deviceModules.Add(moduleWrapper);
            });
            return deviceModules;
        }

        /// <summary>
        /// With input and output data the result is both, with input only it is input, and with
        /// output only it is output. With neither, including null ioData, it is also output,
        /// because the check is just !hasInput.
        /// </summary>
        private static FDTProfinetIOParameterSchema.ioType GetIoType(IIoData ioData)
        {
            // An array counts only when it is non-null and has at least one item.
            bool hasInput = ioData?.Input?.DataItems != null && ioData.Input.DataItems.Length > 0;
            bool hasOutput = ioData?.Output?.DataItems != null && ioData.Output.DataItems.Length > 0;
            if (hasInput && hasOutput)
            {
                return FDTProfinetIOParameterSchema.ioType.both;
            }
            if (!hasInput)
            {
                return FDTProfinetIOParameterSchema.ioType.output;
            }
            return FDTProfinetIOParameterSchema.ioType.input;
        }

        private static List<FDTProfinetIOParameterSchema.RecordParamData> GetRecordParamData(IAnySubmoduleItemBase submoduleItem)
        {
            var recordParamDataList = new List<FDTProfinetIOParameterSchema.RecordParamData>();
            // These casts only decide whether a missing record list is replaced by an empty one
            // below.
            var virtualSubmoduleItem = submoduleItem as IVirtualSubmoduleItem;
            var portSubmoduleItem = submoduleItem as IPortSubmoduleItemBase;
            var interfaceSubmoduleItem = submoduleItem as IInterfaceSubmoduleItem;

            var recordDataItem = submoduleItem.RecordDataList;

            // For virtual, port and interface submodules a missing record list becomes one with no
            // items, so the loop runs zero times. Other kinds return at the null check instead,
            // and both cases yield an empty list.
            if (recordDataItem == null && (virtualSubmoduleItem != null || portSubmoduleItem != null || interfaceSubmoduleItem != null))
            {
                recordDataItem = new RecordDataList { ParameterRecordItems = new ParameterRecordDataItem[0] };
            }

            if (recordDataItem == null)
            {
                return recordParamDataList;
            }

            // Produces one RecordParamData per parameter record, in record order, with the index
            // and the bytes from GetData.
            foreach (var paramRecord in recordDataItem.ParameterRecordItems)
            {
                var recordParamData = new FDTProfinetIOParameterSchema.RecordParamData
                {
                    index = paramRecord.Index,
                    recordData = paramRecord.GetData()
                };
                recordParamDataList.Add(recordParamData);
            }

            return recordParamDataList;
        }

        /// <summary>
        /// Each dictionary key is used as the subslot number. Full access comes from
        /// IsParameterizationAllowed and the name comes from TextId.
        /// </summary>
        private void CompleteModuleWithSubmodules(DtmModuleWrapper module, Dictionary<ushort, IAnySubmoduleItemBase> defaultSubmoduleItems)
        {
            List<DtmSubmoduleWrapper> subModules = new List<DtmSubmoduleWrapper>();

            // Create the sub-"module list" of the "dtm-Module"
            foreach (var pair in defaultSubmoduleItems)
            {
                var defaultSubmoduleItem = pair.Value;
                DtmSubmoduleWrapper subModule = CreateSubModuleWrapper(pair.Key, defaultSubmoduleItem, defaultSubmoduleItem.IsParameterizationAllowed(), defaultSubmoduleItem.TextId);
                subModules.Add(subModule);
            }

            // Both lists are replaced together, so the schema module and the wrapper refer to the
            // same SubModule objects in the same order. Any earlier SubModuleList is discarded.
            module.OriginalModule.SubModuleList = subModules.Select(s => s.OriginalSubModule).ToList();
            module.DtmSubmoduleWrappers = subModules;            
        }

        private DtmModuleWrapper CreateModule(ushort slotNumber, string moduleId)
        {
            // The module found here must be non-null, since CreateModuleWrapper dereferences it.
            var gsdmlModule = gsdmlProxy.GetModule(moduleId);
            var module = CreateModuleWrapper(slotNumber, moduleId, gsdmlModule);            
            var defaultSubmoduleItems = gsdmlProxy.GetDefaultSubmoduleItems(gsdmlModule);
            CompleteModuleWithSubmodules(module, defaultSubmoduleItems);
            return module;
        }

        private DtmModuleWrapper CreateDeviceAccessPointModule()
        {
            var deviceAccessPointItem = gsdmlProxy.DeviceAccessPointItem;
            // The slot is the first entry of FixedInSlots, which must therefore be non-null and
            // non-empty. The descriptor is always "Main", not an order number.
            DtmModuleWrapper module = new DtmModuleWrapper(
                new FDTProfinetIOParameterSchema.Module()
                {
                    slotNumber = deviceAccessPointItem.FixedInSlots.Values[0],
                    fdt_name = deviceAccessPointItem.ID,
                    fdt_descriptor = "Main",
                    moduleIdentNumber = deviceAccessPointItem.ModuleIdentNumber,
                    SubModuleList = new List<FDTProfinetIOParameterSchema.SubModule>()
                });
            // The access point takes its default submodules from a dedicated proxy call rather
            // than GetDefaultSubmoduleItems.
            var defaultSubmoduleItems = gsdmlProxy.GetDeviceAccessPointDefaultSubmoduleItems();
            CompleteModuleWithSubmodules(module, defaultSubmoduleItems);
            return module;
        }
    }
}
