/*
 * Exposes the modules, slots and parameters of a Profinet device DTM to scripts, by position and
 * by case-insensitive name lookup. The module catalog and the slot list are each built once, on
 * first read, from a GsdmlProxy over the device's profile and access point. Both are then held in
 * lists that every other member reads. Lookups walk slot, subslot, category and parameter by
 * index, so a caller usually finds a category index, then a parameter index, before it reads or
 * sets a value. SetModuleInSlot edits the cached slot descriptions and then writes all slots back
 * into the first device's first AR.
 */
namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetDeviceDtm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Interfaces.Profinet.ProfinetDeviceDtm;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
    using BelneVel.Dtms.Common.UserInterface.ModuleEditor;
    using BelneVel.Dtms.Profinet;
    using BelneVel.Dtms.Profinet.Infrastructure;
    using BelneVel.Dtms.Profinet.UserInterface.Mappers;
    using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common;
    using BelneVel.Dtms.Profinet.Xml.Gsdml;

    public class ScriptingProfinetDeviceDtmModules : IScriptingProfinetDeviceDtmModules
    {
        private readonly GenericProfinetDeviceDtm deviceDtm;
        /// <summary>
        /// Filled on the first read of ModulesCatalog and empty until then.
        /// </summary>
        private readonly IList<IScriptingModule> modulesCatalog = new List<IScriptingModule>();
        /// <summary>
        /// Cache of slot wrappers, built on the first read of ScriptingSlots. All the index-based
        /// methods read slots through it.
        /// </summary>
        private readonly IList<IScriptingSlot> scriptingSlots = new List<IScriptingSlot>();

        public ScriptingProfinetDeviceDtmModules(GenericProfinetDeviceDtm deviceDtm)
        {
            this.deviceDtm = deviceDtm;
        }

        public IEnumerable<IScriptingModule> ModulesCatalog
        {
            get
            {
                // Emptiness is the only built-once marker, so a device whose catalog maps to no
                // modules rebuilds the whole chain on every read.
                if (!this.modulesCatalog.Any())
                {
                    // Each build makes its own proxy, providers and mappers, and none of them is
                    // kept after this block.
                    GsdmlProxy gsdmlProxy = new GsdmlProxy(this.deviceDtm.Profile, this.deviceDtm.DeviceAccessPointItem);
                    ParametersProvider parametersProvider = new ParametersProvider(
                        gsdmlProxy,
                        this.deviceDtm.DtmMessageNotifier);

                    GsdmlModuleToViewModelMapper gsdmlModuleToViewModelMapper =
                        new GsdmlModuleToViewModelMapper(gsdmlProxy, parametersProvider);

                    GsdmlSubmoduleToViewModelMapper gsdmlSubModuleToViewModelMapper =
                        new GsdmlSubmoduleToViewModelMapper(gsdmlProxy, parametersProvider);

                    ModulesCatalogProvider modulesCatalogProvider =
                        new ModulesCatalogProvider(
                            gsdmlProxy,
                            gsdmlModuleToViewModelMapper,
                            gsdmlSubModuleToViewModelMapper);

                    IEnumerable<ModuleDescriptionViewModel> viewModelCatalog =
                        modulesCatalogProvider.GetModulesCatalog();

                    viewModelCatalog.ForEach(x => this.modulesCatalog.Add(new ScriptingModule(x)));

                }

                return this.modulesCatalog;
            }
        }

        public IEnumerable<IScriptingSlot> ScriptingSlots
        {
            get
            {
                // Uses the same empty-list check as the catalog. Slots come only from the module
                // list of Device[0].AR[0], so other devices or ARs in DeviceList are not read
                // here.
                if (!this.scriptingSlots.Any())
                {
                    GsdmlProxy gsdmlProxy = new GsdmlProxy(this.deviceDtm.Profile, this.deviceDtm.DeviceAccessPointItem);
                    ParametersProvider parametersProvider = new ParametersProvider(
                        gsdmlProxy,
                        this.deviceDtm.DtmMessageNotifier);

                    DtmModuleToViewModelMapper dtmModuleToViewModelMapper =
                        new DtmModuleToViewModelMapper(gsdmlProxy, parametersProvider);

                    SlotViewModelsProvider modulesCatalogProvider = new SlotViewModelsProvider(
                        gsdmlProxy,
                        dtmModuleToViewModelMapper);

                    IEnumerable<SlotDescription> slotViewModels = modulesCatalogProvider.GetSlotViewModels(
                        this.deviceDtm.DeviceList.Device[0].AR[0].ModuleList,
                        null);

                    slotViewModels.ToList().ForEach(x => this.scriptingSlots.Add(new ScriptingSlot(x)));
                }

                return this.scriptingSlots;
            }
        }

        /// <summary>
        /// Returns the position of the first parameter whose DisplayName contains propName,
        /// ignoring case, within category catInd of the given subslot. It returns -1 when nothing
        /// matches or the subslot is null. With parameters "Gain" and "Input Offset" and propName
        /// "offset", the result is 1. An out-of-range slotInd throws, because it indexes an array.
        /// </summary>
        public int GetParameterIndex(int slotInd, int subSlotInd, int catInd, string propName)
        {
            Parameter[] parameters = this.ScriptingSlots.Select(x => x.Slot)
                    .ToArray()[slotInd].Subslots[subSlotInd]?.Parameters[catInd].Parameters;

            Parameter parameter = parameters?.FirstOrDefault(x => x.DisplayName.Contains(propName, StringComparison.OrdinalIgnoreCase));

            if (parameter == null)
            {
                return -1;
            }

            return parameters.GetFirstIndexOf(x => x == parameter);
        }

        /// <summary>
        /// Takes parameter paramInd, numbered the same way GetParameterIndex numbers it, and
        /// returns its first value whose DisplayText contains propName, ignoring case. It returns
        /// null when the subslot is null or nothing matches.
        /// </summary>
        public object GetValueObject(int slotInd, int subSlotInd, int catInd, int paramInd, string propName)
        {
            Parameter parameter = this.ScriptingSlots.Select(x => x.Slot)
                    .ToArray()[slotInd].Subslots[subSlotInd]?.Parameters[catInd].Parameters[paramInd];

            if (parameter == null)
            {
                return null;
            }

            return parameter.Values.FirstOrDefault(x => x.DisplayText.Contains(propName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// subSlotInd 0 tests the slot itself and any other index tests that subslot, so
        /// Subslots[0] is never tested here. Plugging is allowed only when the target is neither
        /// read-only nor fixed and has a pluggable-id list that contains moduleId.
        /// </summary>
        public bool IsModuleCanBePluggedInSlot(int slotInd, int subSlotInd, string moduleId)
        {
            SlotDescription moduleDescription = this.ScriptingSlots.Select(x => x.Slot).ToArray()[slotInd];
            if (subSlotInd == 0)
            {
                return
                    !moduleDescription.IsReadOnly &&
                    moduleDescription.PluggableModuleIds != null &&
                    !moduleDescription.Fixed &&
                    moduleDescription.PluggableModuleIds.Contains(moduleId);
            }

            SlotDescription subModuleDescription = moduleDescription.Subslots[subSlotInd];
            return
                    !subModuleDescription.IsReadOnly &&
                    subModuleDescription.PluggableModuleIds != null &&
                    !subModuleDescription.Fixed &&
                    subModuleDescription.PluggableModuleIds.Contains(moduleId);
        }

        /// <summary>
        /// Places the module, or clears it when module is null. It then rebuilds the DTM modules
        /// from all slot descriptions and writes their parameter data to Device[0].AR[0].
        /// </summary>
        public void SetModuleInSlot(int slotInd, int subSlotInd, IScriptingModule module)
        {
            SlotDescription[] slotDescriptions = this.ScriptingSlots.Select(x => x.Slot).ToArray();
            SlotDescription moduleDescription = slotDescriptions[slotInd];

            // A subslot is used when one exists at subSlotInd; otherwise the module goes on the
            // slot. With two subslots, index 1 targets Subslots[1] and index 5 falls back to the
            // slot. Unlike IsModuleCanBePluggedInSlot, index 0 targets Subslots[0] whenever
            // subslots exist.
            if (moduleDescription.Subslots.Any() && moduleDescription.Subslots.Count > subSlotInd)
            {
                moduleDescription.Subslots[subSlotInd].Module = module?.ModuleDescription;
            }
            else
            {
                moduleDescription.Module = module?.ModuleDescription;
            }

            GsdmlProxy gsdmlProxy = new GsdmlProxy(this.deviceDtm.Profile, this.deviceDtm.DeviceAccessPointItem);
            DtmModuleWrappersProvider moduleWrappersProvider = new DtmModuleWrappersProvider(gsdmlProxy);
            // The mapper reads slotDescriptions after the edit above, so that edit must come first
            // for the change to reach the DTM modules.
            SlotViewModelToDtmModuleMapper mapper = new SlotViewModelToDtmModuleMapper(
                gsdmlProxy,
                moduleWrappersProvider,
                this.deviceDtm.DeviceList.Device[0].AR[0].ModuleList);

            List<BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema.Module> dtmModulesNew =
                    mapper.MapSlotViewModelsToDtmModules(slotDescriptions)
                        .Select(m => m.OriginalModule).ToList();

            ProfinetParameterSerializer profinetParameterSerializer = new ProfinetParameterSerializer();

            ParametersWriter parametersWriter = new ParametersWriter(
                this.deviceDtm.DeviceList.Device[0].AR[0],
                dtmModulesNew,
                gsdmlProxy,
                profinetParameterSerializer);

            parametersWriter.WriteParameterDataToDtm(slotDescriptions);
        }

        /// <summary>
        /// Stores value in the subslot's Values table at [catInd][paramInd] and does nothing when
        /// that table is null. No writer is called here; in this class, writing to the DTM happens
        /// only in SetModuleInSlot.
        /// </summary>
        public void SetValue(int slotInd, int subSlotInd, int catInd, int paramInd, object value)
        {
            object[][] values = this.ScriptingSlots.Select(x => x.Slot).ToArray()[slotInd].Subslots[subSlotInd].Values;

            if (values != null)
            {
                values[catInd][paramInd] = value;
            }
        }

        /// <summary>
        /// Works like GetParameterIndex one level up: it returns the index of the first category
        /// whose DisplayName contains catName, ignoring case, or -1.
        /// </summary>
        public int GetCategoryIndex(int slotInd, int subSlotInd, string catName)
        {
            IList<ParameterCategory> parameters =
                    this.ScriptingSlots.Select(x => x.Slot).ToArray()[slotInd].Subslots[subSlotInd]?.Parameters;

            ParameterCategory parameter =
                parameters?.FirstOrDefault(x => x.DisplayName.Contains(catName, StringComparison.OrdinalIgnoreCase));

            if (parameter == null)
            {
                return -1;
            }

            return parameters.IndexOf(parameter);
        }

        /// <summary>
        /// Reads ModulesCatalog, so the first call builds the catalog. Returns the first module
        /// whose DisplayName contains moduleIdent, ignoring case, or null. A short ident can match
        /// an earlier, longer name.
        /// </summary>
        public IScriptingModule GetModuleFromCatalog(string moduleIdent)
        {
            return this.ModulesCatalog.FirstOrDefault(
                    x => x.ModuleDescription.DisplayName.Contains(
                        moduleIdent,
                        StringComparison.OrdinalIgnoreCase));
        }
    }
}
