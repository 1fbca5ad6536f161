/*
 * Represents one robot controller entry in the wizard: a main robot choice plus any number of
 * external kinematics, each held in a KinematicMachineSelectionModel. Events from those child
 * models become this model's events. A type chosen for the main robot raises RobotTypeSelected,
 * while name changes and external kinematic choices raise RobotPropertyChanged, which the page
 * model uses to revalidate. GetRobotForSolution copies a controller from the clipboard into the
 * cell and fills it with the main robot, then the external kinematics.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;

using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
namespace BelneVel.ImportExportWizard.RoboTeamWizard.Model
{
    /// <summary>
    /// Model for the RobotSelection wizard page.
    /// </summary>
    public class RobotSelectionPageModel : DefaultPageModel
    {
        // This event is fired when the delete button is pushed
        public event EventHandler DeleteButtonPushed;

        // This event is fired when some property of the element is changed
        public event EventHandler RobotPropertyChanged;

        // This event is fired when the robot type is selected
        public event EventHandler RobotTypeSelected;

        /// <summary>
        /// name is a resource key passed to the main robot model, which builds the display name
        /// from it and robotNumberValue; that model's own delete button is collapsed, and the entry
        /// as a whole is removed through Delete.
        /// </summary>
        public RobotSelectionPageModel(string nameValue, int robotNumberValue)
        {
            name = nameValue;
            ExternalKinematics = new ObservableCollection<KinematicMachineSelectionModel>();
            selectedRobot = new KinematicMachineSelectionModel(name, robotNumberValue)
            {
                DeleteButtonVisible = Visibility.Collapsed.ToString(),
                IsRobotSelection = true
            };
            selectedRobot.KinematicMachineSelected += Model_KinematicMachineSelected;
            selectedRobot.NameChanged += SelectedRobot_NameChanged;
        }

        #region Properties

        public String AddButtonVisible
        {
            get { return addButtonVisible.ToString(); }
            private set
            {
                addButtonVisible = (Visibility)Enum.Parse(typeof(Visibility), value);
                FirePropertyChanged("AddButtonVisible");
            }
        }

        private IList<IKinematicMachineReference> allExtKinematicMachines;
        public IList<IKinematicMachineReference> AllExtKinematicMachines
        {
            get { return allExtKinematicMachines; }
            set
            {
                allExtKinematicMachines = value;
                FirePropertyChanged("AllExtKinematicMachines");
            }
        }
        /// <summary>
        /// Delegates to the main robot model's list, so setting it raises that model's
        /// KinematicMachines change notification.
        /// </summary>
        public IList<IKinematicMachineReference> AllRobots
        {
            get { return selectedRobot.KinematicMachines; }
            set { selectedRobot.KinematicMachines = value; }
        }
        public String DeleteButtonVisible
        {
            get { return deleteButtonVisible.ToString(); }
            set
            {
                deleteButtonVisible = (Visibility)Enum.Parse(typeof(Visibility), value);
                FirePropertyChanged("DeleteButtonVisible");
            }
        }
        public int ExtKinCount
        {
            get { return extKinCount; }
            private set
            {
                extKinCount = value;
                FirePropertyChanged("ExtKinCount");
            }
        }
        public ObservableCollection<KinematicMachineSelectionModel> ExternalKinematics { get; private set; }

        public new bool IsPreConfigured
        {
            get { return base.IsPreConfigured; }
            set
            {
                if (value)
                {
                    DeleteButtonVisible = Visibility.Collapsed.ToString();
                    AddButtonVisible = Visibility.Hidden.ToString();
                }

                base.IsPreConfigured = value;
            }
        }
        /// <summary>
        /// Always returns the main robot's name; the private setter is called to raise the Name
        /// change notification when that name changes.
        /// </summary>
        public string Name
        {
            get
            {
                return selectedRobot.Name;
            }
            private set
            {
                name = value;
                FirePropertyChanged("Name");
            }
        }
        public KinematicMachineSelectionModel SelectedRobot
        {
            get { return selectedRobot; }
            set { selectedRobot = value; }
        }
        #endregion

        /// <summary>
        /// ExtKinCount is raised before creation, so numbering starts at 1. Removal lowers it, so
        /// after adding 1 and 2 and deleting 1, the next one is numbered 2.
        /// </summary>
        public KinematicMachineSelectionModel AddExtKin(string catalogName)
        {
            ExtKinCount++;
            var extKin = new KinematicMachineSelectionModel("ExtKin_DisplayName", extKinCount) { CatalogName = catalogName, KinematicMachines = AllExtKinTypes(catalogName), IsPreConfigured = IsPreConfigured, IsRobotSelection = false };
            extKin.KinematicMachineSelected += Model_KinematicMachineSelected;
            extKin.DeleteButtonPushed += ExtKin_DeleteButtonPushed;
            extKin.NameChanged += ExtKin_NameChanged;
            // Adding raises ExternalKinematics.CollectionChanged, which the page model handles by
            // revalidating.
            ExternalKinematics.Add(extKin);
            return extKin;
        }

        public void Delete()
        {
            if (DeleteButtonPushed != null)
            {
                DeleteButtonPushed(this, null);
            }
        }

        /// <summary>
        /// The new controller copies the clipboard object found by descriptor in this model's own
        /// ObjectStore, not the objectStore argument. The main robot is added to ActiveDevices
        /// first, then each external kinematic in list order.
        /// </summary>
        public IDeviceController GetRobotForSolution(IObjectStore objectStore, ObjectDescriptor descriptor, ICell cell)
        {
            var deviceControllerAddCommand = objectStore.GetService<BelneVel.AtomsServices.Interfaces.ICommandProvider>().GetCommand<IAddDeviceControllerToCellCommand>(objectStore);
            var sourceDeviceController = this.ObjectStore.ClipboardManager.GetObject(descriptor) as IDeviceController;
            deviceControllerAddCommand.Execute(sourceDeviceController);

            var deviceController = deviceControllerAddCommand.DeviceController;

            deviceController.ActiveDevices.Add(selectedRobot.GetKinematicMachineForSolution(objectStore, deviceController, cell));
            deviceController.DisplayName = selectedRobot.Name;

            foreach (var extKin in ExternalKinematics)
            {
                deviceController.ActiveDevices.Add(extKin.GetKinematicMachineForSolution(objectStore, deviceController, cell));
            }
            return deviceController;
        }

        /// <summary>
        /// The main robot must be valid, and the loop returns false at the first invalid external
        /// kinematic.
        /// </summary>
        public bool Validate()
        {
            bool validRobot = selectedRobot.Validate();
            foreach (var extKin in ExternalKinematics)
            {
                validRobot &= extKin.Validate();
                if (!validRobot)
                {
                    return false;
                }
            }
            return validRobot;
        }
        #region private
        private Visibility addButtonVisible = Visibility.Visible;
        private Visibility deleteButtonVisible = Visibility.Visible;
        private int extKinCount;
        string name;
        private KinematicMachineSelectionModel selectedRobot;

        /// <summary>
        /// Keeps the loaded list in the field behind AllExtKinematicMachines, so that property
        /// returns the catalog loaded last.
        /// </summary>
        private IList<IKinematicMachineReference> AllExtKinTypes(string catalogName)
        {
            allExtKinematicMachines = RoboTeamWizard.GetCatalogElements(ObjectStore, catalogName).ToList();
            return allExtKinematicMachines;
        }

        #region Event Handling
        private void FireRobotPropertyChanged()
        {
            if (RobotPropertyChanged != null)
            {
                RobotPropertyChanged(this, null);
            }
        }

        private void FireRobotTypeSelected()
        {
            if (RobotTypeSelected != null)
            {
                RobotTypeSelected(this, null);
            }
        }

        private void RemoveExtKin(KinematicMachineSelectionModel extKin)
        {
            // Removal raises ExternalKinematics.CollectionChanged; no RobotPropertyChanged is
            // raised here, so that collection event is what reaches the page model.
            if (ExternalKinematics.Count > 0 && ExternalKinematics.Contains(extKin))
            {
                extKin.KinematicMachineSelected -= Model_KinematicMachineSelected;
                extKin.DeleteButtonPushed -= ExtKin_DeleteButtonPushed;
                extKin.NameChanged -= ExtKin_NameChanged;
                ExternalKinematics.Remove(extKin);
                ExtKinCount--;

            }
        }

        private void ExtKin_DeleteButtonPushed(object sender, EventArgs e)
        {
            var extKin = sender as KinematicMachineSelectionModel;
            if (extKin != null)
            {
                RemoveExtKin(extKin);
            }
        }

        private void ExtKin_NameChanged(object sender, EventArgs e)
        {
            FireRobotPropertyChanged();
        }

        /// <summary>
        /// The main robot and the external kinematics share this handler, so the sender decides the
        /// event. The main robot refreshes Name and raises RobotTypeSelected; an external kinematic
        /// raises RobotPropertyChanged.
        /// </summary>
        private void Model_KinematicMachineSelected(object sender, EventArgs e)
        {
            var selectedItem = sender as KinematicMachineSelectionModel;
            if (selectedItem != null)
            {
                if (selectedItem == selectedRobot)
                {
                    Name = selectedRobot.Name;
                    FireRobotTypeSelected();
                }
                else
                {
                    FireRobotPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Renaming the main robot first raises this model's Name notification, then asks the page
        /// to revalidate.
        /// </summary>
        private void SelectedRobot_NameChanged(object sender, EventArgs e)
        {
            Name = selectedRobot.Name;
            FireRobotPropertyChanged();
        }
        #endregion
        #endregion
    }
}
