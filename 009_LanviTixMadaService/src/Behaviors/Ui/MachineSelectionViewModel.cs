/*
 * Wraps one MachineInformation together with a checkable flag for a machine selection list.
 * IsSelected raises PropertyChanged only on a real change, so bound views refresh without
 * redundant notifications.
 */
namespace LanviTix.MadaService.Behaviors.Ui
{
    using System.ComponentModel;
    using Landalia.MachineConfig.Model;

    public class MachineSelectionViewModel : INotifyPropertyChanged
    {
        private bool isSelected;

        public MachineSelectionViewModel(MachineInformation machine)
        {
            Machine = machine;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public MachineInformation Machine { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Setting the current value again raises no event.
                if (value == isSelected)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
