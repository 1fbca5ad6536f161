/*
 * Builds one slot description for each physical slot of the device access point, for use in the
 * module editor. Each slot gets the IDs of the useable modules allowed in it. If a DTM module
 * carries that slot number, the slot also gets the mapped module view model and a fixed flag. A
 * slot without a matching module keeps a null module and stays unfixed.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common
{
    public class SlotViewModelsProvider
    {
        private readonly IGsdmlProxy gsdmlProxy;

        private readonly IModuleToViewModelMapper<Module> moduleMapper;

        public SlotViewModelsProvider(IGsdmlProxy gsdmlProxy, IModuleToViewModelMapper<Module> moduleMapper)
        {
            this.gsdmlProxy = gsdmlProxy;
            this.moduleMapper = moduleMapper;
        }

        private IDeviceAccessPointItem DeviceAccessPointItem => gsdmlProxy.DeviceAccessPointItem;

        public IEnumerable<SlotDescription> GetSlotViewModels(ICollection<Module> dtmModules,
            ModuleEditorViewModel slotsOwner)
        {
            var physicalSlots = new List<SlotDescription>();
            foreach (var slot in DeviceAccessPointItem.PhysicalSlots.Values)
            {
                var index = slot;
                // When several DTM modules carry the same slot number, the first one wins and the
                // others are ignored.
                var module = dtmModules.FirstOrDefault(module => module.slotNumber == index);
                var pluggableModuleIds = GetPluggableModuleIds(slot);
                var viewModel = new SlotDescription(slotsOwner, slot, null, pluggableModuleIds, false);
                if (module != null)
                {
                    viewModel.Fixed = IsModuleFixedInSlot(slot, module.fdt_name);
                    viewModel.Module = moduleMapper.MapToModuleViewModel(module);
                }

                physicalSlots.Add(viewModel);
            }

            return physicalSlots;
        }


        private IEnumerable<string> GetPluggableModuleIds(ushort slotId)
        {
            // A useable module whose AllowedInSlots is null is never offered for any slot. The
            // result is materialised, so each slot holds its own finished list.
            return DeviceAccessPointItem.UseableModules.Where(m => m.AllowedInSlots != null && m.AllowedInSlots.Values.Contains(slotId)).Select(m => m.ModuleItemTarget).ToList();
        }
        
        /// <summary>
        /// A slot counts as fixed when it equals the first entry of the access point's own
        /// FixedInSlots, whatever module sits there. Otherwise it is fixed when a useable module
        /// whose target equals the DTM module's fdt_name lists the slot in its FixedInSlots. For
        /// example, target "M1" fixed in slots 1 and 3 makes slot 3 fixed and slot 2 not.
        /// </summary>
        private bool IsModuleFixedInSlot(ushort slotIndex, string moduleItemTarget)
        {
            if (slotIndex == DeviceAccessPointItem.FixedInSlots.Values[0])
            {
                return true;
            }
            
            return DeviceAccessPointItem.UseableModules
                .Where(x => x.ModuleItemTarget == moduleItemTarget && x.FixedInSlots is not null)
                .SelectMany(x => x.FixedInSlots!.Values)
                .ToList()
                .Contains(slotIndex);
        }
    }
}
