using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServicesInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// This command creates a new RoboTeam domain object in the robots network. If no network is given a new network is created in the cell.
    /// </summary>
    public class AddRoboTeamCommand : CommandBase, IAddRoboTeamCommand
    {
        #region members

        private string displayName;

        #endregion members

        /// <summary>
        /// Initializes a new instance of the <see cref="AddRoboTeamCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddRoboTeamCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// The cell in which a new network is created if no network is given. If this property is not set, the cell of the atoms services is used on execution.
        /// </summary>
        /// <value>The cell.</value><since>5.5</since>
        public ICell Cell { get; set; }

        /// <summary>
        /// Gets or sets the display name. If no display name is set it will be set to an unique name.
        /// </summary>
        /// <value>The display name.</value><since>5.5</since>
        public string DisplayName
        {
            // Without a network the first standard name is returned, even when a new network is
            // about to be created during execution.
            get
            {
                if (displayName == null)
                {
                    if (Network == null)
                    {
                        return String.Format("{0} 1", Resources.TxtRoboTeamStandard);
                    }
                    else
                    {
                        return new List<string>(
                            from f in Network.RoboTeams
                            select f.DisplayName).GetUniqueName(Resources.TxtRoboTeamStandard);
                    }
                }

                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// This property is used when command is executed and stores the newly created RoboTeam domain object.
        /// </summary>
        /// <value>The created team.</value><since>5.5</since>
        public IRoboTeam CreatedTeam { get; private set; }

        /// <summary>
        /// Execute command with a given display name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void Execute(string name)
        {
            Execute(name, Enumerable.Empty<IDeviceController>());
        }

        /// <summary>
        /// Execute with a given display name and a list of given teams's controllers.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="teamMembers">The members of the future team.</param>
        public void Execute(string name, IEnumerable<IDeviceController> teamMembers)
        {
            DisplayName = name;
            // The members are copied into an array here, so later changes to the caller's sequence
            // do not affect this execution.
            TeamMembers = teamMembers.ToArray();
            Execute();
        }

        /// <summary>
        /// The network where the new team should be added in.
        /// </summary>
        /// <value>The network.</value>
        /// <since>5.5</since>
        public IRobotsNetwork Network { get; set; }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get { return "BelneVel.AddRoboTeamCommand"; }
        }

        /// <summary>
        /// This optional list defines controllers which will be added to the created RoboTeam automatically.
        /// </summary>
        /// <value>The team members.</value>
        /// <since>5.5</since>
        public IList<IDeviceController> TeamMembers { get; set; }

        /// <summary>
        /// The DoExecute method must be implemented by the derived class.
        /// </summary>
        protected override void DoExecute()
        {
            // The cell is resolved before a network can be created, and the network command
            // requires one.
            EnsureCell();

            if (Network == null)
            {
                // The network created here gets its own default name and no controllers.
                var command = new AddRobotsNetworkCommand(ObjectStore) { Cell = Cell };
                command.Execute();

                Network = command.CreatedNetwork;
            }

            IRoboTeam team = ObjectStore.CreateDomainObject<IRoboTeam>();
            team.DisplayName = DisplayName;

            // The team is added to the network before its members, so team.GetSafetyId runs on a
            // team that is already attached.
            CreatedTeam = Network.RoboTeams.Add(team);

            if (TeamMembers != null)
            {
                foreach (IDeviceController member in TeamMembers)
                {
                    // Membership is checked against the network's cell, which may differ from the
                    // Cell property when a network was given.
                    if (member != null && Network.Cell.DeviceControllers.Contains(member))
                    {
                        // Leaving the old team and network first keeps each controller in only one
                        // of them.
                        if (member.Team != null)
                        {
                            member.Team.Controllers.Remove(member);
                        }

                        if (member.Network != null)
                        {
                            member.Network.Controllers.Remove(member);
                        }

                        // The safety id is set before the controller joins the team.
                        member.SafetyDescription.SafetyId = team.GetSafetyId(member);

                        team.Controllers.Add(member);
                    }
                }
            }
        }

        private void EnsureCell()
        {
            if (Cell == null)
            {
                Cell = ObjectStore.GetService<IAtomsServices>().TheCell;
            }
        }
    }
}
