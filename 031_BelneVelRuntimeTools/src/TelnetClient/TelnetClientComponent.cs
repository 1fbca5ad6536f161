/*
 * Registers the telnet client command and keeps one editor window per device controller. A run
 * resolves the controller from the single selection, or else from the active-controller context.
 * It then activates an editor already open for that controller, or opens a new view backed by a
 * TelnetClientViewModel. Editors are matched by their TelnetClientView control and by the
 * controller used as their GenericDocument identifier; the command state, caption updates and
 * removal handling all use this lookup. After startup, closing the solution closes every telnet
 * editor, and loading the programming workspace shows them again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AFApplicationCore;
using System.Collections.Generic;
using BelneVel.RuntimeTools.Interfaces;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public class TelnetClientComponent : SyritiaComponent
    {
        /// <summary>
        /// These cache the services: each stays null until its property is first read, and a lookup
        /// that returns null is retried on the next read.
        /// </summary>
        private ISmartPadService smartPadService;
        private IObjectStore objectStore;
        private ICommonResourceService2 commonResources;
        private IUIFramework2 uiFramework;
        private IWorkspaceManagement workspaceManagement;

        internal ISmartPadService SmartPadService
        {
            get { 
                if(smartPadService == null)
                {
                    smartPadService = this.GetService(typeof(ISmartPadService)) as ISmartPadService;
                }

                return smartPadService;
            }
        }

        #region Services

        private IObjectStore ObjectStore
        {
            get { 
                if(objectStore == null)
                {
                    objectStore = this.GetService(typeof(IObjectStore)) as IObjectStore;
                }
                return objectStore;
            }
        }

        private ICommonResourceService2 CommonResources
        {
            get
            {
                if(commonResources == null)
                {
                    commonResources = this.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
                }
                return commonResources;
            }
        }

        protected IUIFramework2 UIFramework
        {
            get
            {
                if(uiFramework == null)
                {
                    uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2;
                }
                return uiFramework;
            }
        }

        private IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                if(workspaceManagement == null)
                {
                    workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;
                }
                return workspaceManagement;
            }
        }

        #endregion

        #region Commands

        public override IEnumerable Commands
        {
            get
            {
                // The action opens the editor, and TelnetClientCommandState decides whether the
                // menu entry is disabled, checked or enabled.
                yield return new RuntimeToolsCommand("RuntimeTools.TelnetClient", TelnetClient, TelnetClientCommandState);
            }
        }

        public void TelnetClient(object context, object[] parameters)
        {
            // A selected controller takes priority over the active-controller context; if neither
            // is an IDeviceController, nothing happens.
            var controller = UIFramework.GetSingleSelectedObject() as IDeviceController;

            if (controller == null)
            {
                controller = UIFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
            }

            if (controller == null)
            {
                return;
            }

            // An editor already open for this controller is brought to the front instead of
            // opening a second one.
            if (this.TryOpen(controller))
            {
                return;
            }

            var telnetViewModel = new TelnetClientViewModel(this, controller);

            var view = new TelnetClientView();
            view.DataContext = telnetViewModel;

            var editor = UIFramework.OpenEditorWindow("TelnetClient.Editor", view);
            // The controller is passed as the document's second argument, and GetEditor and
            // ControllerOnObjectChanged compare it with DocumentIdentifier to find this window.
            editor.Document = new GenericDocument(telnetViewModel, controller);
            editor.Caption = string.Format("[{0}] - {1}", controller.DisplayName, CommonResources.GetString("RuntimeTools.TelnetClient"));
            editor.IconName = "TelnetClient.Icon";

            // Closing the window disposes its view model.
            editor.Closing += delegate { telnetViewModel.Dispose(); };
            editor.EndInit();

            // These subscriptions let the window follow renames of the controller and close when
            // it is removed.
            controller.ObjectChanged += this.ControllerOnObjectChanged;
            controller.PropertyChanged += this.ControllerPropertyChanged;
        }

        private void ControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DisplayName changes rebuild the caption, in the same format used at opening: a
            // controller named Line1 gives "[Line1] - " followed by the localized tool name.
            if (e.PropertyName == "DisplayName")
            {
                IEditorFrame2 editorWindow = this.GetEditor(sender as IDeviceController);

                if (editorWindow != null)
                {
                    editorWindow.Caption = string.Format("[{0}] - {1}", ((IDeviceController)sender).DisplayName, CommonResources.GetString("RuntimeTools.TelnetClient"));
                }
            }
        }

        /// <summary>
        /// Returns the first editor whose control is a TelnetClientView and whose document
        /// identifier Equals the controller; a null controller yields null.
        /// </summary>
        private IEditorFrame2 GetEditor(IDeviceController controller)
        {
            if (controller == null)
            {
                return null;
            }

            foreach (var editor in UIFramework.Editors)
            {
                var control = editor.Control;

                if (control is TelnetClientView)
                {
                    var document = editor.Document as GenericDocument;

                    if (document != null && controller.Equals(document.DocumentIdentifier))
                    {
                        return editor;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Implementation

        private bool TryOpen(IDeviceController controller)
        {
            var editorWindow = this.GetEditor(controller);

            if (editorWindow != null)
            {
                editorWindow.Activate();
                return true;
            }

            return false;
        }

        private void ControllerOnObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Only Removed alterations act; the editor list is copied first, so closing an editor
            // does not change the collection being enumerated.
            if (e.AlterationType == AlterationType.Removed)
            {
                foreach (var editorWindow in UIFramework.Editors.ToList())
                {
                    if (editorWindow.Control is TelnetClientView)
                    {
                        var document = editorWindow.Document as GenericDocument;

                        if (document != null && sender.Equals(document.DocumentIdentifier))
                        {
                            editorWindow.CloseWithoutCheck();
                        }
                    }
                }
            }
        }

        #endregion

        #region SyritiaComponent

        public override void Initialize()
        {
            base.Initialize();
            // Subscriptions to solution and workspace events wait until StartupCompleting fires.
            ComponentFramework.StartupCompleting += StartupCompleting;
        }

        private void StartupCompleting(object sender, EventArgs e)
        {
            // A service that cannot be resolved simply skips its subscription.
            if (this.ObjectStore != null)
            {
                this.ObjectStore.Solution.SolutionClosed += SolutionClosed;
            }

            if (this.WorkspaceManagement != null)
            {
                this.WorkspaceManagement.WorkspaceLoaded += this.WorkspaceLoaded;
            }
        }

        private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            // Only "WorkspaceProgramming" makes telnet editors visible again; other workspaces
            // leave their visibility unchanged.
            if (e.Workspace.SystemName == "WorkspaceProgramming")
            {
                foreach (var editor in this.UIFramework.Editors)
                {
                    if (editor.Control is TelnetClientView)
                    {
                        editor.Visible = true;
                    }
                }
            }
        }

        private void SolutionClosed(object sender, EventArgs e)
        {
            // The editors are taken as a snapshot and then closed from last to first.
            var editors = this.UIFramework.Editors.Where(x => x.Control is TelnetClientView).ToList();

            for (int index = editors.Count - 1; index >= 0; index--)
            {
                editors[index].CloseWithoutCheck();
            }
        }

        private CommandStates TelnetClientCommandState(object context, object[] parameters)
        {
            var controller = UIFramework.GetSingleSelectedObject() as IDeviceController;

            if (controller == null)
            {
                controller = UIFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
            }

            // Disabled when there is no controller, the controller's BaseAddress is empty, or the
            // active workspace is not the programming one; checked when an editor is open,
            // otherwise enabled.
            if (controller == null || string.IsNullOrEmpty(controller.BaseAddress) || this.WorkspaceManagement.ActiveWorkspace.SystemName != "WorkspaceProgramming")
            {
                return CommandStates.Disabled;
            }

            if (this.GetEditor(controller) != null)
            {
                return CommandStates.Checked;
            }

            return CommandStates.Enabled;
        }

        #endregion
    }
}
