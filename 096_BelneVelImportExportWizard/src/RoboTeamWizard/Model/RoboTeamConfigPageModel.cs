/*
 * Manages the robot models on one wizard page, either a robot team or a page of independent
 * robots, and turns them into controllers in the solution. AddRobot and RemoveRobot keep
 * SelectedRobots, RobotCount and the event subscriptions on each robot in step, and every change
 * ends in Validate. Validate sets Valid and, on team pages that are not preconfigured, the delete
 * button visibility. On a team page, a robot type chosen for one robot is copied to robots still
 * without a type and remembered for robots added later.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Windows;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.KrcTypes;

using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.ImportExportWizard.RoboTeamWizard.Model
{
    /// <summary>
    /// Model for the roboter configuration.
    /// It contains a list of RobotSelectionPageModel instances that contain all the information for 
    /// each selected robot.
    /// </summary>
    public class RoboTeamConfigPageModel : DefaultPageModel
    {
        #region Constructor
        public RoboTeamConfigPageModel()
        {
            SelectedRobots = new ObservableCollection<RobotSelectionPageModel>();
            Header = "ConfigRoboTeam_DisplayName";
            Valid = false;
        }
        #endregion


        private Visibility addButtonVisible = Visibility.Visible;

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

        ControllerTypeEnum controllerType;
        public string ControllerType
        {
            get { return controllerType.ToString(); }
            set
            {
                // Text that is not a ControllerTypeEnum member name is ignored and the previous
                // value is kept.
                try
                {
                    controllerType = (ControllerTypeEnum)Enum.Parse(typeof(ControllerTypeEnum), value);
                }
                catch (Exception) { }
            }
        }

        public string Header
        {
            // header holds a resource key; for a positive RoboTeamNumber the number is appended to
            // the looked-up text, e.g. team 3 gives the text followed by " 3".
            get
            {
                if (RoboTeamNumber > 0)
                {
                    return ImportExportWizard.Properties.Resources.ResourceManager.GetString(header) + " " + RoboTeamNumber;
                }
                else
                {
                    return ImportExportWizard.Properties.Resources.ResourceManager.GetString(header);
                }
            }
            set
            {                
                header = value;
                FirePropertyChanged("Header");
            }
        }

        private bool isIndependetRobotPage = false;
        public bool IsIndependetRobotPage
        {
            get { return isIndependetRobotPage; }

            // Setting true switches the header key and zeroes RoboTeamNumber so Header drops the
            // number; setting false changes neither.
            set
            {
                isIndependetRobotPage = value;
                if (isIndependetRobotPage)
                {
                    Header = "IndependentRoboConfiguration_DisplayName";
                    RoboTeamNumber = 0;
                }
            }
        }

        public new bool IsPreConfigured
        {
            get { return base.IsPreConfigured; }
            // Setting true hides the add button; setting false does not show it again.
            set
            {
                if (value)
                {
                    AddButtonVisible = Visibility.Hidden.ToString();
                }

                base.IsPreConfigured = value;
            }
        }

        private int robotCount;
        public int RobotCount
        {
            get { return robotCount; }
            private set
            {
                robotCount = value;
                FirePropertyChanged("RobotCount");
            }
        }

        public int RoboTeamNumber { get; set; }

        public ObservableCollection<RobotSelectionPageModel> SelectedRobots { get; private set; }
        #endregion

        /// <summary>
        /// Controllers are created in SelectedRobots order. An independent robot page stops there,
        /// while a team page also adds a team named after RoboTeamNumber, e.g. "Team 2", with those
        /// controllers as members.
        /// </summary>
        public void AddRoboTeamToSolution(IObjectStore objectStore, ObjectDescriptor descriptor, ICell cell)
        {
            var members = new List<IDeviceController>(RobotCount);
            foreach (var robot in SelectedRobots)
            {
                members.Add(robot.GetRobotForSolution(objectStore, descriptor, cell));
            }
            if (!IsIndependetRobotPage)
            {
                CommandBase command = new AddRoboTeamCommand(objectStore) { Cell = cell, DisplayName = String.Format("Team {0}", RoboTeamNumber), TeamMembers = members };
                command.Execute();
            }
        }

        public RobotSelectionPageModel AddRobot(string catalogName)
        {
            // robotsCreated only grows, so numbers are not reused after removals: after adding
            // robots 1 and 2 and removing 2, the next robot is 3.
            robotsCreated++;
            var robot = new RobotSelectionPageModel("Robot_DisplayName", robotsCreated) { AllRobots = RetrieveCatalogElements(catalogName), IsPreConfigured = IsPreConfigured, ObjectStore = ObjectStore };
            // The default type is assigned before this page subscribes to the robot's events, so
            // the assignment does not come back through robot_RobotTypeSelected.
            if (!IsIndependetRobotPage && defaultRobot != null)
            {
                robot.SelectedRobot.SelectedKinematicMachine = defaultRobot;
            }
            SelectedRobots.Add(robot);
            robot.RobotPropertyChanged += robot_RobotPropertyChanged;
            robot.DeleteButtonPushed += robot_DeleteButtonPushed;
            robot.ExternalKinematics.CollectionChanged += ExternalKinematics_CollectionChanged;
            robot.RobotTypeSelected += robot_RobotTypeSelected;
            // From here on, changes to the robot or its external kinematics list, and its delete
            // request, lead to Validate or RemoveRobot.
            RobotCount++;
            this.Validate();
            return robot;
        }
        public void AddRobot()
        {
            // When its the RoboTeam and we exceeded the maximum amount of controllers allowed in a RoboTeam just return.
            if (!IsIndependetRobotPage)
            {
                int maxControllersInRoboteam;
                // A missing or non-numeric MaxControllersInRoboTeam setting means no limit; with a
                // limit of 4 and four robots present, the call adds nothing.
                if (!int.TryParse(ConfigurationManager.AppSettings["MaxControllersInRoboTeam"], out maxControllersInRoboteam))
                {
                    maxControllersInRoboteam = int.MaxValue;
                }
                if (SelectedRobots.Count >= maxControllersInRoboteam)
                {
                    return;
                }
            }
            AddRobot(KinematicCatalogs.AllRobotsContainerCatalogFileName);

        }

        public List<RobotSelectionPageModel> AddRobots(int count)
        {
            var addedRobots = new List<RobotSelectionPageModel>();
            for (int i = 0; i < count; i++)
            {
                addedRobots.Add(AddRobot(KinematicCatalogs.AllRobotsContainerName));
            }
            return addedRobots;
        }

        public List<RobotSelectionPageModel> AddRobots(int count, string catalogName)
        {
            var addedRobots = new List<RobotSelectionPageModel>();
            for (int i = 0; i < count; i++)
            {
                addedRobots.Add(AddRobot(catalogName));
            }
            return addedRobots;
        }

        /// <summary>
        /// Removes the last robot; on an empty list nothing is removed.
        /// </summary>
        public void RemoveRobot()
        {
            if (SelectedRobots.Count > 0)
            {
                var robot = SelectedRobots[SelectedRobots.Count - 1];
                RemoveRobot(robot);
            }
        }

        public void RemoveRobot(RobotSelectionPageModel model)
        {
            // A model not in the list is ignored, but Validate still runs below.
            if (SelectedRobots.Count > 0 && SelectedRobots.Contains(model))
            {
                model.RobotPropertyChanged -= robot_RobotPropertyChanged;
                model.DeleteButtonPushed -= robot_DeleteButtonPushed;
                model.ExternalKinematics.CollectionChanged -= ExternalKinematics_CollectionChanged;
                SelectedRobots.Remove(model);
                RobotCount--;
            }
            this.Validate();

        }

        void ExternalKinematics_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.Validate();
        }

        private IList<IKinematicMachineReference> RetrieveCatalogElements(string catalogName)
        {
            return RoboTeamWizard.GetCatalogElements(ObjectStore, catalogName).ToList();
        }

        private void Validate()
        {
            // Valid needs at least one robot and every robot valid, so an empty page is never
            // valid.
            bool valid = SelectedRobots.Count > 0;
            foreach (var robot in SelectedRobots)
            {
                valid &= robot.Validate();
            }
            Valid = valid;
            if (!IsPreConfigured && !IsIndependetRobotPage)
            {
                // With three robots every delete button is Visible; once removal leaves two, all
                // become Collapsed.
                Visibility visiblity = SelectedRobots.Count > 2 ? Visibility.Visible : Visibility.Collapsed;
                foreach (var robot in SelectedRobots)
                {
                    robot.DeleteButtonVisible = visiblity.ToString();
                }
            }
        }

        #region private

        private int robotsCreated = 0;

        /// <summary>
        /// Type last chosen on a team page; set in robot_RobotTypeSelected and applied by AddRobot
        /// to robots added afterwards.
        /// </summary>
        private IKinematicMachineReference defaultRobot;

        private void robot_DeleteButtonPushed(object sender, EventArgs e)
        {
            var robot = sender as RobotSelectionPageModel;
            if (robot != null)
            {
                RemoveRobot(robot);
            }
        }

        private void robot_RobotPropertyChanged(object sender, EventArgs e)
        {
            this.Validate();
        }

        private void robot_RobotTypeSelected(object sender, EventArgs e)
        {
            var robot = sender as RobotSelectionPageModel;
            if (robot != null && !IsIndependetRobotPage)
            {
                // Each assignment in the loop raises that robot's RobotTypeSelected and re-enters
                // this handler with the same type. The recursion ends because only robots without
                // a type are assigned.
                defaultRobot = robot.SelectedRobot.SelectedKinematicMachine;
                
                foreach (var otherRobot in SelectedRobots)
                {
                    // Only change robots without a type. This prevents changing user defined
                    // robot configurations.
                    if ((otherRobot.SelectedRobot.SelectedKinematicMachine == null) )
                    {
                        otherRobot.SelectedRobot.SelectedKinematicMachine =
                            defaultRobot;
                    }
                }
            }
            this.Validate();

        }

        #endregion

    }
}
