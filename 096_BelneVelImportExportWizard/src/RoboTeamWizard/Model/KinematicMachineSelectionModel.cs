/*
 * Holds one kinematic machine choice on a wizard page, either the main robot of a controller or
 * one external kinematic, and turns that choice into a device in the object store. A parent model
 * fills KinematicMachines, subscribes to NameChanged, KinematicMachineSelected and
 * DeleteButtonPushed, and checks Validate. GetKinematicMachineForSolution then resolves the
 * selected reference to a variant, creates the machine, attaches it to a controller through an add
 * command and names it after Name.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.ImportExportWizard.RoboTeamWizard.Model
{
    public class KinematicMachineSelectionModel : DefaultPageModel
    {
        // event that is fired when the name of the robot is changed
        public event EventHandler NameChanged;

        // event that is fired when the user selected a kinematic machine for the robot
        public event EventHandler KinematicMachineSelected;

        // event that is fired when the delete button is pushed
        public event EventHandler DeleteButtonPushed;



        public KinematicMachineSelectionModel(string nameValue, int kinematicNumberValue)
        {
            kinematicNumber = kinematicNumberValue;
            name = nameValue;
        }


        private Visibility deleteButtonVisible = Visibility.Visible;

        #region Properties

        /// <summary>
        /// Only raises DeleteButtonPushed; removal is left to whichever parent subscribed, such as
        /// the robot model for an external kinematic.
        /// </summary>
        public void Delete()
        {
            if (DeleteButtonPushed != null)
            {
                DeleteButtonPushed(this, null);
            }
        }

        private IList<IKinematicMachineReference> kinematicMachines;
        public IList<IKinematicMachineReference> KinematicMachines
        {
            get { return kinematicMachines; }
            set
            {
                kinematicMachines = value;
                FirePropertyChanged("KinematicMachines");
            }
        }

        private IKinematicMachineReference selectedKinematicMachine;
        public IKinematicMachineReference SelectedKinematicMachine
        {
            get { return selectedKinematicMachine; }
            // Assigning null still notifies bindings but does not raise KinematicMachineSelected,
            // so parents react only to a real choice.
            set 
            { 
                selectedKinematicMachine = value;
                FirePropertyChanged("SelectedKinematicMachine");
                if (selectedKinematicMachine != null && KinematicMachineSelected != null)
                {
                    KinematicMachineSelected(this, null);
                }
            }
        }

        private bool nameEdited = false;
        private string name;

        /// <summary>
        /// Until the setter runs, name is used as a resource key and the number is appended. For
        /// example, key ExtKin_DisplayName with number 2 yields the resource text followed by " 2".
        /// After any set, the stored string is returned as is.
        /// </summary>
        public string Name
        {
            get
            {
                if (nameEdited)
                {
                    return name;
                }
                else
                {
                    return ImportExportWizard.Properties.Resources.ResourceManager.GetString(name) + " " + kinematicNumber;
                }
            }
            set
            {
                name = value;
                nameEdited = true;
                FirePropertyChanged("Name");
                if (this.NameChanged != null)
                {
                    NameChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Exposed as a string for binding; the setter needs an exact Visibility member name such
        /// as Collapsed, and Enum.Parse throws on anything else.
        /// </summary>
        public String DeleteButtonVisible
        {
            get { return deleteButtonVisible.ToString(); }
            set
            {
                deleteButtonVisible = (Visibility)Enum.Parse(typeof(Visibility), value);
                FirePropertyChanged("DeleteButtonVisible");
            }
        }

        /// <summary>
        /// Hides the base property, so the delete button collapses only when the value is set
        /// through this type; setting false later leaves the button as it is.
        /// </summary>
        public new bool IsPreConfigured
        {
            get { return base.IsPreConfigured; }
            set
            {
                if (value)
                {
                    DeleteButtonVisible = Visibility.Collapsed.ToString();
                }

                base.IsPreConfigured = value;
            }
        }

        public bool IsRobotSelection { get; set; }

        public string CatalogName { get; set; }

        #endregion

        /// <summary>
        /// Checks the stored name, not the resource-based display name, and requires a selected
        /// machine.
        /// </summary>
        public bool Validate()
        {
            return (name != "" && selectedKinematicMachine != null);
        }

        /// <summary>
        /// SelectedKinematicMachine is used without a null check, so call this only after Validate
        /// succeeds. The variant is fixed to the controller generation, firmware and version passed
        /// below.
        /// </summary>
        public Atoms.Device.IActiveDevice GetKinematicMachineForSolution(Syritia.ObjectStore.IObjectStore objectStore, IDeviceController deviceController, ICell cell)
        {
            var kinitem = SelectedKinematicMachine.GetVariant(
                    ControllerGenerationType.KRC4,
                    ControllerFirmwareType.KSS,
                    "8.6",
                    SupplyVoltage.NotDefined,
                    KinematicMachineSelectionMode.UserSelection);
            var kinMachine = kinitem.CreateKinematicMachine(objectStore);
            var addExtKinCommand = new
                BelneVel.AtomsServices.Commands.Implementation.AddKinematicMachineToControllerCommand(
                objectStore,
                objectStore.GetService<IAtomsServices>());
            addExtKinCommand.Execute(deviceController, kinMachine, new AddOptionCommandDefaultBehavior(objectStore));
            kinMachine.DisplayName = Name;
            return kinMachine;
        }

        #region private
        private int kinematicNumber;
        #endregion
    }
}
