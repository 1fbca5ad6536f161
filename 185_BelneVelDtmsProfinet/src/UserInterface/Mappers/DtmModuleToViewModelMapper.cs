/*
 * Maps a stored DTM Module to its module editor view model by finding the matching GSDML module
 * and submodules, using the shared template in ModuleToViewModelMapper. The base
 * MapToModuleViewModel calls GetGsdmlModule, then GetSubmodulesBySubslotNumber, then
 * GetParameterValues once for each subslot returned. GetGsdmlModule runs in each of the first two
 * steps, so the one-entry cache lets the second call reuse the first lookup. Parameter values come
 * from the configured submodule stored in the Module and are read through the parameters provider.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Common.UserInterface.ModuleEditor;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.Mappers
{
    public class DtmModuleToViewModelMapper : ModuleToViewModelMapper<Module>
    {
        /// <summary>
        /// Holds the last GSDML module returned by GetGsdmlModule. It is reused only while its Id
        /// equals the fdt_name being mapped, and it is replaced for any other name.
        /// </summary>
        private IModuleItem cachedGsdmlModuleItem;

        public DtmModuleToViewModelMapper(IGsdmlProxy gsdmlProxy, IParametersProvider parametersProvider)
            : base(gsdmlProxy, parametersProvider)
        {
        }

        protected override object[][] GetParameterValues(Module moduleToMap, ushort subslotNumber, IAnySubmoduleItemBase gsdmlSubmodule,
            ICollection<ParameterCategory> parameterCategories)
        {
            // First throws when the module has no submodule with this subslot number; the base
            // asks only for subslots that GetSubmodulesBySubslotNumber built from this same list.
            SubModule submoduleToMap = moduleToMap.SubModuleList.First(s => s.subSlotNumber == subslotNumber);
            return ParametersProvider.GetSubmoduleParameterValues(submoduleToMap, gsdmlSubmodule, parameterCategories);
        }

        protected override IDictionary<ushort, IAnySubmoduleItemBase> GetSubmodulesBySubslotNumber(Module moduleToMap)
        {
            Dictionary<ushort, IAnySubmoduleItemBase> submodulesBySubslotNumber = new Dictionary<ushort, IAnySubmoduleItemBase>();
            IModuleItem gsdmlModule = GetGsdmlModule(moduleToMap);
            List<IAnySubmoduleItemBase> availableSubmodules = GsdmlProxy.GetAllAvailableSubmodules(gsdmlModule).ToList();

            // When a real submodule is missing we need to use the virtual submodule as fallback.
            foreach (SubModule submodule in moduleToMap.SubModuleList)
            {
                ushort subslotId = submodule.subSlotNumber;
                SubModule localSubmodule = submodule;
                // A GSDML submodule matches only when both its ident number and its TextId agree
                // with the stored submodule.
                IAnySubmoduleItemBase gsdmlSubmodule = availableSubmodules.FirstOrDefault(s => s.SubmoduleIdentNumber == localSubmodule.subModuleIdentNumber && s.TextId == localSubmodule.fdt_name);

                // The fallback applies only when the submodule carries the module's own fdt_name;
                // otherwise an unmatched submodule is left out of the result.
                if (gsdmlSubmodule == null && localSubmodule.fdt_name == moduleToMap.fdt_name)
                {
                    // First throws if the GSDML module offers no virtual submodule.
                    gsdmlSubmodule = availableSubmodules.OfType<VirtualSubmoduleItem>().First();
                }

                if (gsdmlSubmodule == null)
                {
                    continue;
                }

                // Add throws if two stored submodules share a subslot number.
                submodulesBySubslotNumber.Add(subslotId, gsdmlSubmodule);
            }
            return submodulesBySubslotNumber;
        }

        protected override IModuleItem GetGsdmlModule(Module moduleToMap)
        {
            if (cachedGsdmlModuleItem != null && cachedGsdmlModuleItem.Id == moduleToMap.fdt_name)
            {
                return cachedGsdmlModuleItem;
            }
            return cachedGsdmlModuleItem = GsdmlProxy.GetModule(moduleToMap.fdt_name);
        }
    }
}
