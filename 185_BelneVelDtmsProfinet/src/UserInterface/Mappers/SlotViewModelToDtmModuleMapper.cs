/*
 * Turns the module editor's slot view models into DTM module wrappers, reusing module and
 * submodule entries already in the stored model and creating new ones through the wrappers
 * provider where none match. For each slot holding a module, the GSDML proxy supplies the module
 * item and its available submodules, and each occupied subslot is matched to one of those by id
 * and wrapped. After its subslots are processed, the stored module's submodule list is replaced by
 * the wrapped ones, so entries no longer shown in the editor are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.Mappers
{
	public class SlotViewModelToDtmModuleMapper
	{
		/// <summary>
		/// Modules from the stored model, searched by slot number and GSDML module id to find one
		/// to reuse.
		/// </summary>
		private readonly IEnumerable<Module>                              availableModules;
		private readonly IGsdmlProxy                                      gsdmlProxy;
		private readonly IDtmModuleWrappersProvider                       moduleWrappersProvider;

		public SlotViewModelToDtmModuleMapper(
			IGsdmlProxy gsdmlProxy,
			IDtmModuleWrappersProvider moduleWrappersProvider,
			IEnumerable<Module> availableModules)
		{
			this.gsdmlProxy               = gsdmlProxy;
			this.moduleWrappersProvider   = moduleWrappersProvider;
			this.availableModules         = availableModules;
		}

		public IEnumerable<DtmModuleWrapper> MapSlotViewModelsToDtmModules(IEnumerable<SlotDescription> slotsCollection)
		{
			List<DtmModuleWrapper> dtmModuleWrappers = new List<DtmModuleWrapper>();
			// Empty slots are skipped. Subslots edited on the slot take precedence, and the
			// module's own default subslots are used only when the slot has none.
			foreach (SlotDescription slot in slotsCollection.Where(s => s.Module != null))		
			{
				// Modules could contain additional slots 
				IEnumerable<SlotDescription> usedSubslots = slot.Subslots.Any() ? slot.Subslots.ToList() : slot.Module.Subslots;
				IModuleItem gsdmlModuleItem = gsdmlProxy.GetModule(slot.Module.Id);
				DtmModuleWrapper dtmModuleWrapper = GetDtmModuleWrapper(gsdmlModuleItem, (ushort)slot.Index, slot.Module.Id);
				
				List<IAnySubmoduleItemBase> availableSubmodules = gsdmlProxy.GetAllAvailableSubmodules(gsdmlModuleItem).ToList();
				foreach (SlotDescription courentSubslot in usedSubslots.Where(s => s.Module != null))
				{
					// First throws if no available GSDML submodule has the subslot's module id, so
					// every plugged submodule must come from this module's GSDML list.
					var localSubslot = courentSubslot;
					// Find the submodule info from the available ones
					IAnySubmoduleItemBase gsdmlSubmodule =
						availableSubmodules.First(s => s.Id == localSubslot.Module.Id); 
		
					// Submodules are fully accessible unless the parent slot disallows
					// parameterization.
					DtmSubmoduleWrapper dtmSubmoduleWrapper = GetDtmSubmoduleWrapper(dtmModuleWrapper, gsdmlSubmodule, (ushort)courentSubslot.Index,
						!slot.ParameterizationDisallowed);
					dtmModuleWrapper.DtmSubmoduleWrappers.Add(dtmSubmoduleWrapper);
				}

				// Synchronize the original model with our updated submodule wrappers
				dtmModuleWrapper.OriginalModule.SubModuleList = dtmModuleWrapper.DtmSubmoduleWrappers
					.Select(s => s.OriginalSubModule).ToList();

				// The SubModuleList replacement just above must come after the loop, because
				// GetDtmSubmoduleWrapper looks up reusable submodules in the old list.
				dtmModuleWrappers.Add(dtmModuleWrapper);
			}
			return dtmModuleWrappers;
		}

		private DtmModuleWrapper GetDtmModuleWrapper(IModuleItem gsdmlModuleItem, ushort slotIndex, string moduleId)
		{
			// If the model contains this module, then return it.
			Module moduleFromModel = availableModules.FirstOrDefault(
				m => m.slotNumber == slotIndex && m.fdt_name == gsdmlModuleItem.Id);
			if (moduleFromModel != null)
			{
				return new DtmModuleWrapper(moduleFromModel);
			}
   
			// Otherwise create new wrapper
			return moduleWrappersProvider.CreateModuleWrapper(slotIndex, moduleId, gsdmlModuleItem);
		}

		private DtmSubmoduleWrapper GetDtmSubmoduleWrapper(DtmModuleWrapper dtmModuleWrapper, 
															IAnySubmoduleItemBase gsdmlSubmodule,
															ushort subslotIndex, 
															bool isAccessible)
		{
			var submoduleItem = gsdmlSubmodule as ISubmoduleItemBase;

			// If model already holds this submodule, then return it
			SubModule subModuleFromModel = dtmModuleWrapper.OriginalModule.SubModuleList.FirstOrDefault(
				s => s.subSlotNumber == subslotIndex 
					&& s.subModuleIdentNumber == gsdmlSubmodule.SubmoduleIdentNumber
					&& s.fdt_name == gsdmlSubmodule.TextId);
			DtmSubmoduleWrapper dtmSubmoduleWrapper;
			// An existing submodule is reused only when the subslot number, ident number and text
			// id all match.
			if (subModuleFromModel == null)
			{
				//or create a new one
				dtmSubmoduleWrapper = moduleWrappersProvider.CreateSubModuleWrapper(subslotIndex, gsdmlSubmodule, isAccessible, gsdmlSubmodule.TextId);
				//Set port data of parent module wrapper
				if (gsdmlSubmodule is PortSubmoduleItemPluggable)
				{
					var portPluggableSubModuleFromModel = dtmModuleWrapper.OriginalModule.SubModuleList.FirstOrDefault(
						s => s.subSlotNumber == subslotIndex);

					// For a newly plugged port, the partner connections of whatever submodule
					// previously sat in the same subslot are carried over, so port
					// interconnections survive swapping the port submodule.
					if (portPluggableSubModuleFromModel != null)
					{
						dtmSubmoduleWrapper.OriginalSubModule.PartnerConnections = portPluggableSubModuleFromModel.PartnerConnections;
					}
				}
			}
			else
			{
				// A reused submodule gets its access flag refreshed explicitly. The PROFIsafe flag
				// is set only for ISubmoduleItemBase items that declare support, so port
				// submodules get false.
				subModuleFromModel.fullAccess = isAccessible;
				subModuleFromModel.fullAccessSpecified = true;
				dtmSubmoduleWrapper = new DtmSubmoduleWrapper(subModuleFromModel, gsdmlSubmodule.GetIoData(), (submoduleItem != null) && submoduleItem.PROFIsafeSupported);
			}

			return dtmSubmoduleWrapper;
		}
	}
}
