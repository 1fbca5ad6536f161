using System.Collections.ObjectModel;
using System.Linq;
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
    }
}
