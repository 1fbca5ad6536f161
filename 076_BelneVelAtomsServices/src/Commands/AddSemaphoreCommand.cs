using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Adds a semaphore to a team.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "It's a command.")]
    public class AddSemaphoreCommand : CommandBase, IAddSemaphoreCommand
    {
        #region members

        /// <summary>
        /// A place to store the set name.
        /// </summary>
        private string displayName;

        #endregion members

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSemaphoreCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddSemaphoreCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            // The name is built from the runtime type, so a derived class reports its own name.
            get { return String.Format("BelneVel.{0}", GetType().Name); }
        }

        /// <summary>
        /// Gets the team the controller is paired with (read only).
        /// </summary>
        /// <value>The team.</value>
        /// <since>5.5</since>
        public IRoboTeam Team
        {
            get
            {
                // The team is always taken from the master, so setting the master is the only way
                // to choose the team.
                return Master == null ? null : Master.Team;
            }
        }

        /// <summary>
        /// The master of a new semaphore has to be set before calling execute.
        /// </summary>
        /// <value>The controller.</value>
        /// <since>5.5</since>
        public IDeviceController Master { get; set; }

        /// <summary>
        /// Gets or sets the display name. If no display name is set it will be set to an unique name.
        /// </summary>
        /// <value>The display name.</value><since>5.5</since>
        public string DisplayName
        {
            get
            {
                if (displayName == null)
                {
                    if (Team == null)
                    {
                        // Unlike the network and team defaults, this name has no space between the
                        // text and the number.
                        return String.Format("{0}1", Resources.TxtKrcSemaphoreStandard);
                    }
                    else
                    {
                        // Spaces are stripped from the unique name as well, so a generated
                        // semaphore name never contains spaces.
                        return new List<string>(
                            from f in Team.Semaphores
                            select f.DisplayName).GetUniqueName(Resources.TxtKrcSemaphoreStandard, false, true, true).Replace(" ", String.Empty);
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
        /// A reference to the created semaphore (or null if the command hasn't been executed or has been failed).
        /// </summary>
        /// <value>The created semaphore.</value>
        /// <since>5.5</since>
        public ISemaphore CreatedSemaphore { get; private set; }

        #endregion properties

        #region methods

        /// <summary>
        /// Executes create with the given master.
        /// </summary>
        /// <param name="masterController">The master controller.</param>
        public void Execute(IDeviceController masterController)
        {
            Master = masterController;
            Execute();
        }

        /// <summary>
        /// The DoExecute method must be implemented by the derived class.
        /// </summary>
        protected override void DoExecute()
        {
            // A null master and a master without a team are both rejected here.
            if (Team == null)
            {
                throw new InvalidOperationException("Please set the Master property to a valid member of a Team.");
            }

            ISemaphore semaphore = ObjectStore.CreateDomainObject<ISemaphore>();
            semaphore.DisplayName = DisplayName;
            semaphore.Master = Master;
            // The master always comes first in the priority list.
            semaphore.PriorityList.Add(Master);
            semaphore.SequenceNumber = 0;

            // The other team controllers follow in team order, and the master is skipped so it
            // appears only once.
            foreach (IDeviceController controller in Team.Controllers)
            {
                if (!Equals(controller, Master))
                {
                    semaphore.PriorityList.Add(controller);
                }
            }

            CreatedSemaphore = Team.Semaphores.Add(semaphore);
        }

        #endregion methods
    }
}
