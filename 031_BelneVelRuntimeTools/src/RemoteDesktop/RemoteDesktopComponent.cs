/*
 * Provides a command that opens a remote desktop tab for the selected or active device controller,
 * with at most one tab per controller. Each tab is a RemoteDesktopView editor whose
 * GenericDocument identifier is the controller, and every lookup, activation and close matches on
 * that identifier. The device is pinged before a tab opens, and a failed ping is logged.
 * Controller events keep the caption in step with DisplayName and close the tab when the
 * controller is deleted. Closing the solution closes every tab, loading the programming workspace
 * makes them visible, and framework services are fetched lazily and cached.
 */
namespace BelneVel.RuntimeTools.RemoteDesktop
{
    using System;
    using System.Linq;
    using System.Net.NetworkInformation;

    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.UIFramework;

    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.DocumentProviders;
    using BelneVel.CoreUtil.Windows;

    using BelneVel.RuntimeTools.Interfaces;

    public class RemoteDesktopComponent : SyritiaComponent
    {
        private ISmartPadService smartPadService;

        /// <summary>
        /// Each service property calls GetService on first use and caches the result; a null result
        /// is not cached, so the lookup repeats on the next access.
        /// </summary>
        internal ISmartPadService SmartPadService
        {
            get
            {
                if (this.smartPadService == null)
                {
                    this.smartPadService = GetService(typeof(ISmartPadService)) as ISmartPadService;
                }

                return this.smartPadService;
            }
        }

        private IObjectStore objectStore;

        private IObjectStore ObjectStore
        {
            get
            {
                if (this.objectStore == null)
                {
                    this.objectStore = GetService(typeof(IObjectStore)) as IObjectStore;
                }

                return this.objectStore;
            }
        }

        private ICommonResourceService2 commonResources;

        private ICommonResourceService2 CommonResources
        {
            get
            {
                if (this.commonResources == null)
                {
                    this.commonResources = GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
                }

                return this.commonResources;
            }
        }

        private IUIFramework2 uiFramework;

        protected IUIFramework2 UIFramework
        {
            get
            {
                if (this.uiFramework == null)
                {
                    this.uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
                }

                return this.uiFramework;
            }
        }

        private IMessageLog2 messageLog;

        private IMessageLog2 MessageLog
        {
            get
            {
                if (this.messageLog == null)
                {
                    // Unlike the other properties, this one casts directly and calls
                    // GetMessageLog, so a missing IMessageLogs2 service throws instead of yielding
                    // null.
                    this.messageLog = ((IMessageLogs2)GetService(typeof(IMessageLogs2))).GetMessageLog("General");
                }

                return this.messageLog;
            }
        }

        private IWorkspaceManagement workspaceManagement;

        private IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                if (this.workspaceManagement == null)
                {
                    this.workspaceManagement = GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;
                }

                return this.workspaceManagement;
            }
        }

        public override System.Collections.IEnumerable Commands
        {
            get
            {
                // Binds the command name to RemoteDesktop as its action and to
                // RemoteDesktopCommandState as its state query.
                return new[]
                           {
                               new RuntimeToolsCommand("RuntimeTools.RemoteDesktop",
                                                       RemoteDesktop,
                                                       RemoteDesktopCommandState)
                           };
            }
        }

        public void RemoteDesktop(object context, object[] parameters)
        {
            // Prefers the single selected object and falls back to the active-controller context
            // value when the selection is not a device controller.
            var controller = this.UIFramework.GetSingleSelectedObject() as IDeviceController
                                 ?? this.UIFramework.GetContext("BelneVel.ActiveDeviceController")
                                                    .Value as IDeviceController;
            if (controller == null)
            {
                return;
            }

            // An existing tab for this controller is activated instead of opening a second one.
            if (TryOpen(controller))
            {
                return;// remote desktop already opened
            }

            // check if device is reachable (via ping)
            var ping = new Ping();
            // Ping.Send waits for a reply or its default timeout; any non-success status logs a
            // localized error with the address and opens nothing.
            var reply = ping.Send(controller.BaseAddress);
            if (reply.Status != IPStatus.Success)
            {
                this.MessageLog.LocalizableMessage(
                    "RuntimeTools.RemoteDesktop.ConnectionFaild",
                    MessageSeverity.Error,
                    controller.BaseAddress);
                return;
            }

            // open remote desktop
            var view = new RemoteDesktopView(this, controller);
            var tab = this.UIFramework.OpenEditorWindow("RemoteDesktop.Editor", view);
            // The controller as document identifier is what GetEditor and
            // ControllerOnObjectChanged later match against; EndInit follows once caption and icon
            // are set.
            tab.Document = new GenericDocument(view, controller);
            tab.Caption = string.Format("[{0}] - {1}", controller.DisplayName, this.CommonResources.GetString("RuntimeTools.RemoteDesktop"));
            tab.IconName = "RemoteDesktop.Icon";
            tab.EndInit();

            // hook up events at controller
            controller.ObjectChanged += this.ControllerOnObjectChanged;
            // Both subscriptions happen only after the tab exists, so the handlers can find it
            // through GetEditor or the editor list.
            controller.PropertyChanged += this.ControllerPropertyChanged;
        }

        /// <summary>
        /// Only DisplayName changes matter; the caption is rebuilt in the same "[name] - title"
        /// form used when the tab opened.
        /// </summary>
        private void ControllerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DisplayName":
                    var editor = GetEditor(sender as IDeviceController);
                    if (editor != null)
                    {
                        editor.Caption = string.Format("[{0}] - {1}", ((IDeviceController)sender).DisplayName, this.CommonResources.GetString("RuntimeTools.RemoteDesktop"));
                    }

                    break;
            }
        }

        /// <summary>
        /// Scans all editors in order, skipping those that are not remote desktop views or have no
        /// GenericDocument; a null controller returns null at once.
        /// </summary>
        private IEditorFrame2 GetEditor(IDeviceController controller)
        {
            if (controller == null)
            {
                return null;
            }

            foreach (var editor in this.UIFramework.Editors)
            {
                if (editor.Control is RemoteDesktopView)
                {
                    var genericDoc = editor.Document as GenericDocument;
                    if (genericDoc == null)
                    {
                        continue;
                    }

                    if (controller.Equals(genericDoc.DocumentIdentifier))
                    {
                        return editor;
                    }
                }
            }

            return null;
        }

        private bool TryOpen(IDeviceController controller)
        {
            var editor = GetEditor(controller);
            if (editor != null)
            {
                editor.Activate();
                return true;
            }

            return false;
        }

        private void ControllerOnObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // close remote desktop when this controller gets deleted.
            if (e.AlterationType == AlterationType.DeleteIdentification)
            {
                // The editor list is copied with ToList because closing an editor changes the
                // collection being walked.
                foreach (var editor in this.UIFramework.Editors.ToList())
                {
                    if (editor.Control is RemoteDesktopView)
                    {
                        var genericDoc = editor.Document as GenericDocument;
                        if (genericDoc == null)
                        {
                            continue;
                        }

                        if (sender.Equals(genericDoc.DocumentIdentifier))
                        {
                            editor.CloseWithoutCheck();
                        }
                    }
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Event wiring is deferred to StartupCompleting, so ObjectStore and
            // WorkspaceManagement are first resolved only then.
            ComponentFramework.StartupCompleting += this.StartupCompleting;
        }

        private void StartupCompleting(object sender, EventArgs e)
        {
            // Each subscription is skipped when its service is unavailable.
            if (ObjectStore != null)
            {
                ObjectStore.Solution.SolutionClosed += SolutionClosed;
            }

            if (WorkspaceManagement != null)
            {
                WorkspaceManagement.WorkspaceLoaded += WorkspaceLoaded;
            }
        }

        /// <summary>
        /// Only the programming workspace is handled, and it only sets tabs visible; loading
        /// another workspace leaves them as they are.
        /// </summary>
        private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            // show remote desktop only in workspace: programming
            if (e.Workspace.SystemName == "WorkspaceProgramming")
            {
                // make all remote desktop tabs visible
                foreach (var editor in this.UIFramework.Editors)
                {
                    if (editor.Control is RemoteDesktopView)
                    {
                        editor.Visible = true;
                    }
                }
            }
        }

        private void SolutionClosed(object sender, EventArgs e)
        {
            // close all remote desktop tabs
            var allRemoteDesktopEditors = this.UIFramework.Editors.Where(x => x.Control is RemoteDesktopView).ToList();
            // Works on a snapshot list and closes tabs from the last entry to the first, without
            // save prompts.
            for (int count = allRemoteDesktopEditors.Count - 1; count >= 0; count--)
            {
                allRemoteDesktopEditors[count].CloseWithoutCheck();
            }
        }

        private CommandStates RemoteDesktopCommandState(object context, object[] parameters)
        {
            var controller =
                this.UIFramework.GetSingleSelectedObject() as IDeviceController
                ?? this.UIFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
            // Disabled when there is no controller, its BaseAddress is null or empty, or the
            // active workspace is not WorkspaceProgramming; otherwise Checked if a tab for the
            // controller is open, else Enabled. Example: a controller with an address, in the
            // programming workspace, with no tab, gives Enabled.
            return controller == null
                   || string.IsNullOrEmpty(controller.BaseAddress)
                   || !(this.WorkspaceManagement.ActiveWorkspace.SystemName == "WorkspaceProgramming")
                       ? CommandStates.Disabled
                       : (GetEditor(controller) != null ? CommandStates.Checked : CommandStates.Enabled);
        }
    }
}
