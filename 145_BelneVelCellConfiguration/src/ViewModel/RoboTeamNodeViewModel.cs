/*
 * Presents a robot team as a subgraph node of the cell configuration, keyed by its robots network.
 * It listens to the team, to its semaphore and controller lists, and to the network it had at
 * construction. Their changes become property notifications or a call to the owner's Update. The
 * shared-pendant flag is mirrored in a field and written back to the team only when the two
 * differ. Dispose detaches every handler the constructor attached.
 */
using System.ComponentModel;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CellConfiguration.Properties;

namespace BelneVel.CellConfiguration.ViewModel
{
    public sealed class RoboTeamNodeViewModel : NodeViewModel
    {
        private readonly IDomainObjectList<IDeviceController> controllersList;
        private readonly IDomainObjectList<ISemaphore> semaphoresList;
        /// <summary>
        /// Kept so that Dispose unsubscribes from the same network instance even if
        /// RoboTeam.Network has changed since construction; may be null.
        /// </summary>
        private readonly IRobotsNetwork subscribedNetwork;
        private bool groupsVisible;
        private bool isSharedPendantDisabled;
        private bool semaphoresVisible;

        public RoboTeamNodeViewModel(CellConfigurationViewModel owner, IRoboTeam domainObject, bool groupsVisible, bool semaphoresVisible) : base(owner, domainObject)
        {
            this.groupsVisible = groupsVisible;
            this.semaphoresVisible = semaphoresVisible;

            IsSubGraph = true;
            // The subgraph key comes from the team's network and is recomputed in
            // OnRobotsNetworkChanged.
            SubGraphKey = GetKey(domainObject.Network);

            RoboTeam = domainObject;

            semaphoresList = RoboTeam.Semaphores;
            controllersList = RoboTeam.Controllers;

            isSharedPendantDisabled = RoboTeam.IsSharedPendantDisabled;

            RoboTeam.ObjectChanged += OnObjectChanged;

            semaphoresList.ListChanged += OnSemaphoresChanged;

            subscribedNetwork = RoboTeam.Network;
            if (subscribedNetwork != null)
                subscribedNetwork.ObjectChanged += OnRobotsNetworkChanged;
            controllersList.ListChanged += OnControllersListChanged;
        }

        public bool GroupsVisible
        {
            get { return groupsVisible; }
            set
            {
                if (value == groupsVisible)
                    return;

                groupsVisible = value;
                RaisePropertyChanged("GroupsVisible", null, null);
                RaisePropertyChanged("SemaphoresAvailable", null, null);
            }
        }

        /// <summary>
        /// Uses the plain name when the team has no network or its network node is visible;
        /// otherwise prefixes the network's display name, as in "Net - Team", because no visible
        /// network node groups the team.
        /// </summary>
        public override string Name
        {
            get
            {
                if (RoboTeam.Network == null)
                    return base.Name;

                var networkNode = Owner.FindNodeViewModel(RoboTeam.Network) as RobotsNetworkNodeViewModel;
                if (networkNode != null && networkNode.IsVisible)
                    return base.Name;

                return RoboTeam.Network.DisplayName + " - " + RoboTeam.DisplayName;
            }
        }

        public bool RestoreWorkspaces
        {
            get { return RoboTeam.WorkspaceRestore; }
            set
            {
                if (value == RoboTeam.WorkspaceRestore)
                    return;

                RoboTeam.WorkspaceRestore = value;
                RaisePropertyChanged("RestoreWorkspaces", null, null);
            }
        }

        public bool IsSharedPendantDisabled
        {
            get
            {
                return isSharedPendantDisabled;
            }
            // Compares with the field rather than the team, so a sync from OnObjectChanged stops
            // here when nothing changed; the team is written only when it differs, and the owner
            // graph is updated after the notification.
            set
            {
                if (isSharedPendantDisabled == value)
                    return;

                isSharedPendantDisabled = value;

                if (RoboTeam.IsSharedPendantDisabled != value)
                    RoboTeam.IsSharedPendantDisabled = value;

                RaisePropertyChanged("IsSharedPendantDisabled", null, null);

                Owner.Update(false);
            }
        }

        public IRoboTeam RoboTeam { get; }

        /// <summary>
        /// True only when the team has at least one semaphore and the owner's semaphore and group
        /// visibility flags are both set; this node's own flags are not consulted.
        /// </summary>
        public bool SemaphoresAvailable
        {
            get { return semaphoresList.Count > 0 && Owner.SemaphoresVisible && Owner.GroupsVisible; }
        }

        public bool SemaphoresVisible
        {
            get { return semaphoresVisible; }
            set
            {
                if (value == semaphoresVisible)
                    return;

                semaphoresVisible = value;
                RaisePropertyChanged("SemaphoresVisible", null, null);
                RaisePropertyChanged("SemaphoresAvailable", null, null);
            }
        }

        public override string TemplateKey
        {
            get { return "RoboteamTemplate"; }
        }

        /// <summary>
        /// Each handler attached in the constructor is removed here when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RoboTeam.ObjectChanged -= OnObjectChanged;

                semaphoresList.ListChanged -= OnSemaphoresChanged;

                // The network subscribed to at construction may be null; the check avoids a null dereference on unsubscribe.
                if (subscribedNetwork != null)
                    subscribedNetwork.ObjectChanged -= OnRobotsNetworkChanged;

                controllersList.ListChanged -= OnControllersListChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Assigning through the property raises a notification and updates the owner only when the
        /// team's flag actually changed.
        /// </summary>
        private void OnObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            RaisePropertyChanged("Text", null, null);
            RaisePropertyChanged("RestoreWorkspaces", null, null);

            IsSharedPendantDisabled = RoboTeam.IsSharedPendantDisabled;
        }

        /// <summary>
        /// The sender is the subscribed network; its key is recomputed before Name and SubGraphKey
        /// are raised, so bindings read the new values.
        /// </summary>
        private void OnRobotsNetworkChanged(object sender, ObjectChangedEventArgs e)
        {
            var network = (IRobotsNetwork)sender;
            SubGraphKey = GetKey(network);

            OnObjectChanged(sender, e);

            RaisePropertyChanged("Name", null, null);
            RaisePropertyChanged("SubGraphKey", null, null);
        }

        /// <summary>
        /// Any change in the team's controllers updates the owner graph.
        /// </summary>
        private void OnControllersListChanged(object sender, ListChangedEventArgs e)
        {
            Owner.Update(false);
        }

        private void OnSemaphoresChanged(object sender, ListChangedEventArgs e)
        {
            RaisePropertyChanged("SemaphoresAvailable", null, null);
        }
    }
}
