/*
 * Hosts an EngineeringLevelControl listing one entry per workspace and sets the workspace
 * manager's active workspace to the level chosen in it. Services are resolved through GetService
 * on first use and cached. Initialize must run once they can be found. It fills the list, sizes
 * this control to fit and subscribes to WorkspaceLoaded until disposal.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.BrisaLio.Internal;
using System;
using System.Linq;

namespace BelneVel.BrisaLio.EngineeringLevel
{
    public partial class EngineeringLevelSelector : System.Windows.Forms.UserControl, IControlBarControl
    {
        private ICommonResourceService2 commonResource;
        private IWorkspaceManagement workspaceManager;

        public EngineeringLevelSelector()
        {
            this.InitializeComponent();

            this.engineeringLevelControl.ActiveLevelChanged += this.OnEngineeringLevelControlActiveLevelChanged;
        }

        /// <summary>
        /// Is called after all services are set.
        /// </summary>
        public void Initialize()
        {
            // Static, so it serves every EngineeringLevelDescription; set before any of them is
            // created below.
            EngineeringLevelDescription.commonResource = this.CommonResource;

            // Layout stays suspended while entries are added and is resumed once at the end.
            this.engineeringLevelControl.SuspendLayout();
            foreach (var workspace in this.WorkspaceManager.Workspaces.Cast<IWorkspace>())
            {
                this.engineeringLevelControl.EngineeringLevels.Add(new EngineeringLevelDescription(workspace));
            }
            this.engineeringLevelControl.ResumeLayout();

            // Height follows the entries just added.
            this.Height = this.engineeringLevelControl.NeededHeight;

            // Kept in a local so the same delegate instance can be removed on Disposed.
            EventHandler<WorkspaceEventArgs> onWorkspaceLoaded = (sender, e) => this.engineeringLevelControl.OnWorkspaceLoaded(e.Workspace.SystemName);
            this.WorkspaceManager.WorkspaceLoaded += onWorkspaceLoaded;
            this.Disposed += (sender, e) => this.WorkspaceManager.WorkspaceLoaded -= onWorkspaceLoaded;
        }

        internal ICommonResourceService2 CommonResource
        {
            get
            {
                // First use asks for the service and caches it; if none is found a
                // ServiceNotFoundException is thrown and, with nothing cached, each later access
                // asks again.
                return this.commonResource ?? (this.commonResource = (ICommonResourceService2)this.GetService(typeof(ICommonResourceService2)) ?? throw new ServiceNotFoundException("ICommonResourceService2 not found in BelneVel.BrisaLio.EngineeringLevel.EngineeringLevelSelector"));
            }
        }

        internal IWorkspaceManagement WorkspaceManager
        {
            get
            {
                return this.workspaceManager ?? (this.workspaceManager = (IWorkspaceManagement)this.GetService(typeof(IWorkspaceManagement)) ?? throw new ServiceNotFoundException("IWorkspaceManagement not found in BelneVel.BrisaLio.EngineeringLevel.EngineeringLevelSelector"));
            }
        }

        private void OnEngineeringLevelControlActiveLevelChanged(object sender, EventArgs e)
        {
            var activeLevelView = sender as EngineeringLevelControl;
            // ActiveWorkspace is only written when it differs, so choosing the already active
            // level does nothing.
            if (activeLevelView != null && activeLevelView.ActiveLevel.Workspace != this.WorkspaceManager.ActiveWorkspace)
            {
                this.WorkspaceManager.ActiveWorkspace = activeLevelView.ActiveLevel.Workspace;
            }
        }
    }
}
