/*
 * Builds a module editor view model from a GSDML module and its submodules, and leaves three
 * things to subclasses: how the source object T yields the GSDML module, which submodule sits in
 * each subslot, and any stored parameter values. MapToModuleViewModel first creates slots from the
 * module's declared and physical subslots. It then walks the subclass's map from subslot to
 * submodule, filling an existing slot or adding a new one, and finally sorts all slots by index.
 * Pluggable lists and fixed flags come from the GSDML module's usable-submodule entries, matched
 * by subslot number.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Common.UserInterface.ModuleEditor;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using ModuleItem = BelneVel.Dtms.Profinet.Xml.Gsdml.ModuleItem;
using SubmoduleItem = BelneVel.Dtms.Profinet.Xml.Gsdml.SubmoduleItem;
using SubslotItem = BelneVel.Dtms.Profinet.Xml.Gsdml.SubslotItem;

namespace BelneVel.Dtms.Profinet.UserInterface.Mappers
{
    public abstract class ModuleToViewModelMapper<T> : ViewModelMapperBase, IModuleToViewModelMapper<T>
    {
        protected ModuleToViewModelMapper(IGsdmlProxy gsdmlProxy, IParametersProvider parametersProvider)
            : base(gsdmlProxy, parametersProvider)
        {
        }

        public ModuleDescriptionViewModel MapToModuleViewModel(T moduleToMap)
        {
            IModuleItem gsdmlModuleItem = GetGsdmlModule(moduleToMap);
            IModuleInfo moduleInfo = gsdmlModuleItem.ModuleInfo;
            ModuleDescriptionViewModel module = this.GetModuleViewModel(moduleInfo, gsdmlModuleItem.Id, false);
            module.Subslots.AddRange(GetModuleSlots(gsdmlModuleItem));

            foreach (var keyValuePair in GetSubmodulesBySubslotNumber(moduleToMap))
            {
                ushort subslotId = keyValuePair.Key;
                IAnySubmoduleItemBase gsdmlSubmodule = keyValuePair.Value;

                ModuleDescriptionViewModel submoduleViewModel = MapGsdmlSubmoduleToModuleViewModel(gsdmlSubmodule, module.OrderNumber);

                // The placed submodule's Id comes first and Union drops duplicates, so for a
                // subslot whose usable list is B then A, with A placed, the result is A then B.
                IEnumerable<string> pluggableSubmoduleIds = new List<string> { gsdmlSubmodule.Id }.Union(GetPluggableSubmoduleIds(gsdmlModuleItem, subslotId)).ToList();

                // A submodule placed in a subslot the module does not declare gets a new slot,
                // described from the submodule's own data, rather than being dropped.
                SlotDescription subslot = module.Subslots.FirstOrDefault(s => s.Index == subslotId);
                if (subslot == null)
                {
                    subslot = new SlotDescription(null, subslotId, GetSubslotDescription(gsdmlSubmodule, subslotId), pluggableSubmoduleIds, false);
                    module.Subslots.Add(subslot);
                }
                // These properties are overwritten even on an existing slot, so the pluggable list
                // that GetModuleSlots set for a declared slot is replaced by the one computed
                // above.
                subslot.Fixed = IsFixedInSubslot(subslotId, gsdmlSubmodule, gsdmlModuleItem);
                subslot.PluggableModuleIds = pluggableSubmoduleIds;
                subslot.Parameters = ParametersProvider.GetSubmoduleParameterCategories(gsdmlSubmodule);
                subslot.Module = submoduleViewModel;
                subslot.ParameterizationDisallowed = !gsdmlSubmodule.IsParameterizationAllowed();

                object[][] values = GetParameterValues(moduleToMap, subslotId, gsdmlSubmodule, subslot.Parameters);
                // Null or empty values leave the slot's Values as they were, which is how
                // GSDML-only mappers end up showing no stored values.
                if (values != null && values.Any())
                {
                    subslot.Values = values;
                }
            }

            // Slots created in the loop are appended at the end, so sorting by Index puts all
            // slots back in ascending order.
            module.Subslots.Sort((s1, s2) => s1.Index.CompareTo(s2.Index));
            return module;
        }

        protected abstract IModuleItem GetGsdmlModule(T moduleToMap);

        protected abstract object[][] GetParameterValues(T moduleToMap, ushort subslotNumber, IAnySubmoduleItemBase gsdmlSubmodule, ICollection<ParameterCategory> parameterCategories);

        protected abstract IDictionary<ushort, IAnySubmoduleItemBase> GetSubmodulesBySubslotNumber(T moduleToMap);

        private static IEnumerable<string> GetPluggableSubmoduleIds(IModuleItem gsdmlModuleItem, ushort subslotId)
        {
            // Each usable submodule whose allowed subslot range contains the number adds its
            // target Id; a subslot that no usable submodule allows gets an empty list.
            return gsdmlModuleItem.UseableSubmodules.Where(s => s.AllowedInSubslots.Values.Contains(subslotId)).Select(s => s.SubmoduleItemTarget).ToList();
        }

        private static bool IsFixedInSubslot(ushort subslotNumber, IAnySubmoduleItemBase gsdmlSubmodule, IModuleItem moduleItem)
        {
            // A concrete SubmoduleItem takes its fixed range from the module's usable-submodule
            // entry that targets it, and First throws if there is none; any other submodule, such
            // as a virtual one, carries its own range.
            Range<ushort> rangeUshort = gsdmlSubmodule is SubmoduleItem
                ? moduleItem.UseableSubmodules.First(s => s.SubmoduleItemTarget == gsdmlSubmodule.Id).FixedInSubslots
                : gsdmlSubmodule.FixedInSubslots;
            // A missing range means the submodule is fixed in no subslot.
            return rangeUshort != null && rangeUshort.Values.Contains(subslotNumber);
        }

        private IEnumerable<SlotDescription> GetModuleSlots(IModuleItem gsdmlModuleItem)
        {
            var slotDescriptions = gsdmlModuleItem.SubslotList.Select(s => MapToSubslotViewModel(s, gsdmlModuleItem)).ToList();
            // This query is lazy and reads slotDescriptions again on each Contains, so a slot
            // added earlier in the loop below also counts as present. Example: declared subslots 1
            // and 2 with physical subslots 1 to 4 add slots 3 and 4.
            IEnumerable<uint> subslotIndexes = slotDescriptions.Select(s => s.Index);

            // Add the subslots which only have a corresponding physical subslot entry.
            if (gsdmlModuleItem.PhysicalSubslots != null)
            {
                foreach (ushort physicalSubslotNumber in gsdmlModuleItem.PhysicalSubslots.Values
                    .Where(v => !subslotIndexes.Contains(v)))
                {
                    // A subslot known only from the physical list has no text of its own, so it is
                    // built with a null TextId.
                    slotDescriptions.Add(MapToSubslotViewModel(new SubslotItem { SubslotNumber = physicalSubslotNumber, TextId = null }, gsdmlModuleItem));
                }
            }

            return slotDescriptions;
        }

        private string GetSubslotDescription(IAnySubmoduleItemBase submoduleItem, uint index)
        {
            var virtualSubmodule = submoduleItem as IVirtualSubmoduleItem;
            if (index == 1 && virtualSubmodule?.ModuleInfo?.Name != null)
            {
                // Use virtual submodule name for description of first subslot.
                return GsdmlProxy.TranslateGsdmlText(virtualSubmodule.ModuleInfo.Name.TextId);
            }
            // Any other subslot is described by its number, e.g. index 3 gives "3" in every
            // culture.
            return index.ToString(CultureInfo.InvariantCulture);
        }

        private SlotDescription MapToSubslotViewModel(ISubslotItem gsdmlSubslot, IModuleItem gsdmlModuleItem)
        {
            // The subslot number is cast to ushort to find the usable submodules whose allowed
            // range contains it.
            return new SlotDescription(null, gsdmlSubslot.SubslotNumber, GsdmlProxy.TranslateGsdmlText(gsdmlSubslot.TextId), GetPluggableSubmoduleIds(gsdmlModuleItem, (ushort)gsdmlSubslot.SubslotNumber), false);
        }
    }
}
