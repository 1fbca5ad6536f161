using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// This command creates a new RobotsNetwork domain object in the cell.
    /// </summary>
    public class AddRobotsNetworkCommand : CommandBase, IAddRobotsNetworkCommand
    {
        #region members

        private string displayName;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AddRobotsNetworkCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddRobotsNetworkCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// The cell the new network will be added to on execution. It must be set before execution.
        /// </summary>
        /// <value>The cell.</value><since>5.5</since>
        public ICell Cell { get; set; }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get { return "BelneVel.AddRobotsNetworkCommand"; }
        }

        /// <summary>
        /// A reference to the created RobotsNetwork domain object (or null if the command hasn't been executed or has been failed).
        /// </summary>
        /// <value>The created network.</value>
        public IRobotsNetwork CreatedNetwork { get; private set; }

        /// <summary>
        /// Gets or sets the display name. If no display name is set it will be set to an unique name.
        /// </summary>
        /// <value>The display name.</value><since>5.5</since>
        public string DisplayName
        {
            // The default is recomputed on every read until a name is set, so it follows the
            // networks currently in the cell; without a cell it falls back to the first standard
            // name.
            get
            {
                if (displayName == null)
                {
                    if (Cell == null)
                    {
                        return String.Format("{0} 1", Resources.TxtNetworkStandard);
                    }
                    else
                    {
                        // Only names of networks already in the cell are considered, so the
                        // default avoids those names but not names elsewhere in the store.
                        return new List<string>(
                            from f in Cell.RobotNetworks
                            select f.DisplayName).GetUniqueName(Resources.TxtNetworkStandard);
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
        /// Execute with a given display name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void Execute(string name)
        {
            Execute(name, Enumerable.Empty<IDeviceController>());
        }

        /// <summary>
        /// Execute with a given display name and a list of given network's controllers.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="networkMembers">The members of the future network.</param>
        public void Execute(string name, IEnumerable<IDeviceController> networkMembers)
        {
            DisplayName = name;
            // The members are copied into an array here, so later changes to the caller's sequence
            // do not affect this execution.
            NetworkMembers = networkMembers.ToArray();
            Execute();
        }

        /// <summary>
        /// This optional list defines controllers which will be added to the created RobotsNetwork automatically.
        /// </summary>
        /// <value>The team members.</value>
        /// <since>5.5</since>
        public IList<IDeviceController> NetworkMembers { get; set; }

        /// <summary>
        /// Does the execute.
        /// </summary>
        protected override void DoExecute()
        {
            // The cell is required because both the membership check and the final add go through
            // it.
            if (Cell == null)
            {
                throw new InvalidOperationException("You must provide a valid Cell.");
            }

            IRobotsNetwork network = ObjectStore.CreateDomainObject<IRobotsNetwork>();
            network.DisplayName = DisplayName;
            if (NetworkMembers != null)
            {
                // Null entries and controllers that are not in this cell are skipped without
                // error.
                foreach (IDeviceController member in NetworkMembers)
                {
                    if (member != null && Cell.DeviceControllers.Contains(member))
                    {
                        // A controller is taken out of its previous network and team first, so it
                        // never belongs to two at once after this command.
                        if (member.Network != null)
                        {
                            member.Network.Controllers.Remove(member);
                        }

                        if (member.Team != null)
                        {
                            member.Team.Controllers.Remove(member);
                        }

                        network.Controllers.Add(member);
                    }
                }
            }

            // The network is stored as returned by Add, which is the instance callers should use
            // from here on.
            CreatedNetwork = Cell.RobotNetworks.Add(network);
        }
    }
}
