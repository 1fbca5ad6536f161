/*
 * Supplies a module editor whose slot editor is the Profinet subclass, built from the editor's own
 * Slots with CategoriesListViewModel passed as the modules provider; that subclass adds no
 * behaviour and hands both straight to its base.
 */
using System.Collections.ObjectModel;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

namespace BelneVel.Dtms.Profinet.UserInterface.DeviceSettings
{
    internal class ProfinetModuleEditorViewModel : ModuleEditorViewModel
    {
        protected override SlotEditorViewModel CreateSlotEditorViewModel()
        {
            return new ProfinetSlotEditorViewModel(Slots, CategoriesListViewModel);
        }
    }

    internal class ProfinetSlotEditorViewModel : SlotEditorViewModel
    {
        public ProfinetSlotEditorViewModel(ObservableCollection<SlotDescription> slots, IModuleDescriptionsProvider modulesProvider)
            : base(slots, modulesProvider)
        {
        }
    }
}
