using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    /// <summary>
    /// Owner of the top-level slots of a module editor. Slots ask it whether editing is allowed
    /// and tell it when their modified state changes.
    /// </summary>
    public class ModuleEditorViewModel : NotifyPropertyChanged
    {
        private bool isReadOnly;
        private bool modified;
        private SlotEditorViewModel slotEditorViewModel;

        public ModuleEditorViewModel()
        {
            CategoriesListViewModel = new CategoriesListViewModel(ModulesCatalog);
        }

        /// <summary>
        /// Asks the owner for the signal connections of a slot's signals (before a module is removed or replaced).
        /// </summary>
        public event Func<ISite, SlotDescription, ReadOnlyCollection<IDtmSignal>, IList<IConnection>> GetConnectionsFromSlot
        {
            add { SlotEditorViewModel.GetConnectionsFromModule += value; }
            remove { SlotEditorViewModel.GetConnectionsFromModule -= value; }
        }

        /// <summary>
        /// The modules that can be plugged, filled by the owner before <see cref="EndInit"/>.
        /// </summary>
        public List<ModuleDescriptionViewModel> ModulesCatalog { get; } = new List<ModuleDescriptionViewModel>();

        /// <summary>
        /// The catalog as the editor lists it, by category.
        /// </summary>
        public CategoriesListViewModel CategoriesListViewModel { get; }

        /// <summary>
        /// The editor of the slots; created on first use through <see cref="CreateSlotEditorViewModel"/>.
        /// </summary>
        public SlotEditorViewModel SlotEditorViewModel => slotEditorViewModel ?? (slotEditorViewModel = CreateSlotEditorViewModel());

        public ObservableCollection<SlotDescription> Slots { get; } = new ObservableCollection<SlotDescription>();

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                FirePropertyChanged(() => IsReadOnly);
            }
        }

        /// <summary>
        /// True while any slot holds a change that is not yet saved.
        /// </summary>
        public bool Modified
        {
            get { return modified; }
            private set
            {
                if (modified == value)
                    return;
                modified = value;
                FirePropertyChanged(() => Modified);
            }
        }

        public void UpdateModifiedState()
        {
            Modified = Slots.Any(slot => slot.Modified);
        }

        /// <summary>
        /// Called once the catalog and the slots are filled: the catalog shows the submodules the
        /// slots can take, and the editor starts unmodified.
        /// </summary>
        public void EndInit()
        {
            var pluggableSubmoduleIds = Slots.SelectMany(slot => slot.Subslots)
                                             .SelectMany(subslot => subslot.PluggableModuleIds ?? Enumerable.Empty<string>())
                                             .Distinct()
                                             .ToList();
            CategoriesListViewModel.RefreshModulesCatalog(pluggableSubmoduleIds);
            ResetModified();
        }

        /// <summary>
        /// Takes the current values of all slots as the saved ones.
        /// </summary>
        public void ResetModified()
        {
            foreach (var slot in Slots)
            {
                slot.ResetModified();
            }

            UpdateModifiedState();
        }

        protected virtual SlotEditorViewModel CreateSlotEditorViewModel()
        {
            return new SlotEditorViewModel(Slots, CategoriesListViewModel);
        }
    }
}
