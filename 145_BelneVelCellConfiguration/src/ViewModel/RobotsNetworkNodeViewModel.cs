/*
 * Presents a robots network as a subgraph node whose visibility depends on both a groups flag and
 * whether the network has controllers.
 */
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;

namespace BelneVel.CellConfiguration.ViewModel
{
    public sealed class RobotsNetworkNodeViewModel : NodeViewModel
    {
        private bool groupsVisible;
        /// <summary>
        /// Stored visibility, false until the network first reports a change; reads hide it while
        /// groups are hidden.
        /// </summary>
        private bool isVisible;

        public RobotsNetworkNodeViewModel(CellConfigurationViewModel owner, IRobotsNetwork robotsNetwork, bool groupsVisible) : base(owner, robotsNetwork)
        {
            this.groupsVisible = groupsVisible;

            RobotsNetwork = robotsNetwork;
            RobotsNetwork.ObjectChanged += OnRobotsNetworkChanged;

            IsSubGraph = true;
            SubGraphKey = GetKey(RobotsNetwork);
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
                // IsVisible depends on this flag, so its notification is raised as well.
                RaisePropertyChanged("IsVisible", null, null);
            }
        }

        /// <summary>
        /// Returns false whenever groups are hidden but keeps the stored value, so showing groups
        /// again restores it; the setter notifies only on a real change.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (!GroupsVisible)
                    return false;

                return isVisible;
            }
            set
            {
                if (value == isVisible)
                    return;

                isVisible = value;
                RaisePropertyChanged("IsVisible", null, null);
            }
        }

        public IRobotsNetwork RobotsNetwork { get; private set; }

        public override string TemplateKey
        {
            get { return "RobotsNetworkTemplate"; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RobotsNetwork.ObjectChanged -= OnRobotsNetworkChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Name is raised for every change of the network, whatever changed.
        /// </summary>
        private void OnRobotsNetworkChanged(object sender, ObjectChangedEventArgs e)
        {
            RaisePropertyChanged("Name", null, null);

            // The robots network should be invisible if there are no controllers. It's visible otherwise.
            IsVisible = RobotsNetwork.Controllers.Count > 0;
        }
    }
}
