/*
 * Turns one GSDML submodule into a standalone module description, listed under the usable
 * submodules category, with a single slot that accepts only that submodule and carries its
 * parameter categories. It reuses MapGsdmlSubmoduleToModuleViewModel from ViewModelMapperBase,
 * passing no order number, and unlike the module mappers it sets no parameter values.
 */
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Resources;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using ModuleItem = BelneVel.Dtms.Profinet.Xml.Gsdml.ModuleItem;

namespace BelneVel.Dtms.Profinet.UserInterface.Mappers
{
    public class GsdmlSubmoduleToViewModelMapper : ViewModelMapperBase, IModuleToViewModelMapper<IAnySubmoduleItemBase>
    {
        public GsdmlSubmoduleToViewModelMapper(IGsdmlProxy gsdmlProxy, IParametersProvider parametersProvider) : base(gsdmlProxy, parametersProvider)
        {
        }

        public ModuleDescriptionViewModel MapToModuleViewModel(IAnySubmoduleItemBase gsdmlSubModule)
        {
            ModuleDescriptionViewModel module = MapGsdmlSubmoduleToModuleViewModel(gsdmlSubModule, null);
            module.Category = BelneVel.Dtms.Base.Resources.Resources.DeviceDtm_UsableSubmodules;

            // submodule/device can only be added into the device dtm/configurator itself, thus no external slot is needed.
            SlotDescription slotDescription = new SlotDescription(null, new[] { module.Id }, false)
            {
                Parameters = ParametersProvider.GetSubmoduleParameterCategories(gsdmlSubModule),
                Module = module,
                DisplayName = module.DisplayName,
                Description = module.DisplayName,
                ParameterizationDisallowed = !gsdmlSubModule.IsParameterizationAllowed(),
            };
            // The slot is added to the description it holds, so the returned module lists itself
            // as its own only pluggable entry.
            module.Subslots.Add(slotDescription);
            return module;
        }
    }
}
