/*
 * Base for debugging panels that host a WPF user control inside a Windows Forms host and mark it
 * available only in one workspace. Initialize subscribes to the workspace service's load event and
 * Dispose unsubscribes. The handler sets the flag on the view model found as the hosted control's
 * data context.
 */
using System;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using JetBrains.Annotations;

namespace BelneVel.Debugging
{
    public abstract class DebuggingWindow : System.Windows.Forms.Integration.ElementHost, IControlBarControl
    {
        protected DebuggingWindow()
        {
        }

        public virtual void Initialize()
        {
            // GetService finds nothing until the control is sited, so Initialize must run after
            // siting or no subscription is made.
            var workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;
            if (workspaceManagement != null)
            {
                workspaceManagement.WorkspaceLoaded += OnWorkspaceLoaded;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;
                if (workspaceManagement != null)
                {
                    workspaceManagement.WorkspaceLoaded -= OnWorkspaceLoaded;
                }
            }

            base.Dispose(disposing);
        }

        private void OnWorkspaceLoaded([NotNull] object sender, [NotNull] WorkspaceEventArgs e)
        {
            var viewModel = ((System.Windows.Controls.UserControl)Child)?.DataContext as DebuggingWindowViewModel;
            if (viewModel != null)
            {
                viewModel.IsAvailable = e.Workspace.SystemName.Equals("WorkspaceAdministration");
            }
        }
    }
}
