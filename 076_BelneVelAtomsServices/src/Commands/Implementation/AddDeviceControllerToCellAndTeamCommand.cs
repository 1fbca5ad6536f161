using System;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    /// Copies a controller into a cell, then puts the copy into a robot team; RoboTeam is
    /// overwritten with the team the team command reports.
    /// </summary>
    public class AddDeviceControllerToCellAndTeamCommand : CommandBase, IAddDeviceControllerToCellAndTeamCommand
    {
        public AddDeviceControllerToCellAndTeamCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            // -1 is the default value for Index; this command never reads it.
            Index = -1;
            // Checking team size is on by default; it is meant to be cleared when the team does
            // not exist yet.
            CheckNumberOfControllers = true;
        }

        public AddDeviceControllerToCellAndTeamCommand(IObjectStore objectStore, IDeviceController deviceController, ICell parentCell, IRoboTeam roboTeam)
            : base(objectStore)
        {
            Index = -1;
            OriginalDeviceController = deviceController;
            ParentCell = parentCell;
            RoboTeam = roboTeam;
            CheckNumberOfControllers = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the command should check the number of controllers in robo team.<br/>
        /// Please note that in various cases when robo team is yet to be created, this value should be cleared.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the command checks the number of controllers in the team; otherwise, <c>false</c>.
        /// </value>
        public bool CheckNumberOfControllers { get; set; }

        /// <summary>
        /// Gets the name of the command. It is unique.
        /// </summary>
        public override string CommandName
        {
            get { return "BelneVel.AddDeviceControllerToCellAndTeamCommand"; }
        }

        /// <summary>
        /// Gets the added device controller. 
        /// </summary>
        public IDeviceController DeviceController { get; private set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether files of the device controller are outofdate.
        /// </summary>
        public bool IsOutofDate { get; set; }

        /// <summary>
        /// Gets or sets the device controller from which the device controller is to be copied.
        /// </summary>
        public IDeviceController OriginalDeviceController { get; set; }

        /// <summary>
        /// Gets the parent cell. 
        /// </summary>
        public ICell ParentCell { get; private set; }

        /// <summary>
        /// Gets the robot team. 
        /// </summary>
        public IRoboTeam RoboTeam { get; private set; }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        /// <param name="displayName">The display name.</param>
        public void Execute(IDeviceController deviceController, string displayName)
        {
            // Overloads assign only the properties they take; others keep values from the
            // constructor or from an earlier execution of this instance.
            OriginalDeviceController = deviceController;
            DisplayName = displayName;
            Execute();
        }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="roboTeam">The robo team to which the device controller will be added.</param>
        public void Execute(IDeviceController deviceController, string displayName, IRoboTeam roboTeam)
        {
            // RoboTeam is set here only for this run; DoExecute later replaces it with the team
            // the team command settles on.
            OriginalDeviceController = deviceController;
            DisplayName = displayName;
            RoboTeam = roboTeam;
            Execute();
        }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="isOutofDate">if set to <c>true</c> then the files are outofdate.</param>
        public void Execute(IDeviceController deviceController, string displayName, bool isOutofDate)
        {
            // IsOutofDate is passed through to the cell command and is not reset afterwards, so a
            // later overload without the flag reuses the last value.
            OriginalDeviceController = deviceController;
            DisplayName = displayName;
            IsOutofDate = isOutofDate;
            Execute();
        }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        /// <param name="isOutofDate">if set to <c>true</c> then the files are outofdate.</param>
        public void Execute(IDeviceController deviceController, bool isOutofDate)
        {
            OriginalDeviceController = deviceController;
            IsOutofDate = isOutofDate;
            Execute();
        }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        /// <param name="isOutofDate">if set to <c>true</c> then the files are outofdate.</param>
        /// <param name="roboTeam">The robo team.</param>
        public void Execute(IDeviceController deviceController, bool isOutofDate, IRoboTeam roboTeam)
        {
            OriginalDeviceController = deviceController;
            IsOutofDate = isOutofDate;
            RoboTeam = roboTeam;
            Execute();
        }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        public void Execute(IDeviceController deviceController)
        {
            // Leaves DisplayName, IsOutofDate and RoboTeam as they were, so values from an earlier
            // run or the constructor carry over.
            OriginalDeviceController = deviceController;
            Execute();
        }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        /// <param name="roboTeam">The robo team to which the device controller will be added.</param>
        public void Execute(IDeviceController deviceController, IRoboTeam roboTeam)
        {
            OriginalDeviceController = deviceController;
            RoboTeam = roboTeam;
            Execute();
        }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller from which the device controller is to be copied.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="isOutofDate">if set to <c>true</c> then the files are outofdate.</param>
        /// <param name="roboTeam">The robo team to which the device controller will be added. The roboTeam can be null.</param>
        public void Execute(IDeviceController deviceController, string displayName, bool isOutofDate, IRoboTeam roboTeam)
        {
            OriginalDeviceController = deviceController;
            DisplayName = displayName;
            IsOutofDate = isOutofDate;
            // A null team leaves the copy in the cell only; otherwise the resulting team is read
            // back after the team command runs.
            RoboTeam = roboTeam;
            Execute();
        }

        protected override void DoExecute()
        {
            // Every Execute overload sets this, so the exception is only reached by running the
            // command without first setting the copy source.
            if (OriginalDeviceController == null)
            {
                throw new InvalidOperationException("Please set the OriginalDeviceController property before attempting to execute the command.");
            }

            // A null ParentCell is passed on unchanged; which cell is then used is up to the cell
            // command.
            var command = new AddDeviceControllerToCellCommand(ObjectStore, OriginalDeviceController, ParentCell);

            // The copy source goes to the command twice, once in the constructor and once in
            // Execute.
            command.Execute(OriginalDeviceController, DisplayName, IsOutofDate);

            // The team is given the copy made in the cell, never the original controller.
            DeviceController = command.DeviceController;

            if (RoboTeam != null)
            {
                var roboTeamCommand = new AddControllerToTeamCommand(ObjectStore);
                // CheckNumberOfControllers is not passed to the team command.
                roboTeamCommand.Execute(DeviceController, RoboTeam);
                RoboTeam = roboTeamCommand.RoboTeam;
            }
        }
    }
}
