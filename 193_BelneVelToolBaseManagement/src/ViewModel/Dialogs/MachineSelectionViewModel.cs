/*
 * Backs a dialog for picking one kinematic machine: the given machines are copied into an
 * observable collection, the first one is preselected, and each change of selection raises a
 * property notification. The header text comes from the resources.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.CoreUtil.Windows;
using BelneVel.ToolBaseManagement.Properties;

namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
    public class MachineSelectionViewModel : NotifyPropertyChanged, IOkCancelViewModel
    {
        private IKinematicMachine selectedMachine;

        public MachineSelectionViewModel([NotNull] IEnumerable<IKinematicMachine> kinematicMachines)
        {
            Machines = new ObservableCollection<IKinematicMachine>(kinematicMachines);
            // With an empty sequence, FirstOrDefault gives null, so no machine is selected and no
            // notification fires.
            SelectedMachine = Machines.FirstOrDefault();
        }

        public ObservableCollection<IKinematicMachine> Machines { get; set; }

        public IKinematicMachine SelectedMachine
        {
            get { return selectedMachine; }
            set
            {
                // The static Equals also copes with null on either side; assigning the already
                // selected machine returns early and raises no notification.
                if (Equals(selectedMachine, value))
                {
                    return;
                }

                selectedMachine = value;

                FirePropertyChanged(() => SelectedMachine);
            }
        }

        public event EventHandler<CancelEventArgs> RequestClose;
        public string Header
        {
            get
            {
                return Resources.SelectMachineTitle;
            }
        }

        public System.Windows.Input.ICommand OkCommand { get; private set; }
    }
}
