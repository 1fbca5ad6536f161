using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Diagnostics.LogViewer
{
    /// <summary>
    /// Global Workspace and Admin Command with the editor control
    /// to customize and filter the LogView.
    /// </summary>
    public class LogViewEditorComponent : SyritiaComponent
    {
        #region Fields

        /// <summary>
        /// List of commands exposed to the UI and Macro Scripter
        /// </summary>
        private IList<GlobalSyritiaCommand> commands;

        //-----------------------------------------------------------------
        // Editor
        /// <summary>
        /// The opened editor window.
        /// </summary>
        private Syritia.UIFramework.IEditorFrame2 _editorWindow;

        /// <summary>
        /// Editor Control
        /// </summary>
        private LogViewEditorControl _editorControl;

        /// <summary>
        /// ViewModel of the editor control
        /// </summary>
        private LogViewCellViewModel _editorModel;

        /// <summary>
        /// Workspace management to identify the active workspace.
        /// </summary>
        private IWorkspaceManagement workspaceManagement;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the list of commands.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                // The command list is built on first access and cached, so every later call
                // returns the same command instance.
                return commands ?? (commands = new List<GlobalSyritiaCommand>
                                                   {
                                                       new GlobalSyritiaCommand(
                                                           "BelneVel.Diagnostics.LogViewer.LogViewEditorComponent.Command",
                                                           this.Open,
                                                           this.GetOpenCommandState)
                                                   });
            }
        }

        /// <summary>
        /// Returns resource accessor.
        /// </summary>
        public Common.ResourceAccess.IIndexedResourceAccessor Resources
        {
            get
            {
                // Each access creates a new accessor over CommonResourceService.
                return this.CreateResourceAccessor();
            }
        }

        /// <summary>
        /// Creates resource accessor.
        /// </summary>
        /// <returns> The created accessor. </returns>
        protected Common.ResourceAccess.IIndexedResourceAccessor CreateResourceAccessor()
        {
            return new CommonResourceAccessor(this.CommonResourceService);
        }

        /// <summary>
        /// Gets a service to navigate in the IDE panes.
        /// </summary>
        private IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                if (this.workspaceManagement == null)
                {
                    this.workspaceManagement = this.GetService<IWorkspaceManagement>();
                }

                return this.workspaceManagement;
            }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// The get service.
        /// Throws an <see cref="ServiceNotFoundException"/> if the service is not present in the service container.
        /// </summary>
        /// <typeparam name="T"> The service to search for. </typeparam>
        /// <returns> A reference to the service. </returns>
        private T GetService<T>()
        {
            // Only interface types are looked up. Any other type raises ArgumentException before
            // the container is queried.
            if (typeof(T).IsInterface)
            {
                var result = (T)this.ComponentFramework.GetService(typeof(T));
                if (result == null)
                {
                    throw new ServiceNotFoundException(
                        string.Format(CultureInfo.InvariantCulture, "Service {0} not found.", typeof(T)));
                }

                return result;
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is not an interface.", typeof(T)));
        }

        /// <summary>
        /// Gets the opening state of the editor window.
        /// </summary>
        /// <returns>
        /// The command state.
        /// </returns>
        private CommandStates GetOpenCommandState()
        {
            // On first access, WorkspaceManagement calls GetService, which throws
            // ServiceNotFoundException rather than returning null.
            if (this.WorkspaceManagement == null || this.WorkspaceManagement.ActiveWorkspace == null)
            {
                return CommandStates.None;
            }

            // The command is enabled only in the administration workspace. In any other workspace,
            // or with no active workspace, it returns None.
            if (this.WorkspaceManagement.ActiveWorkspace.SystemName == "WorkspaceAdministration")
            {
                return CommandStates.Enabled;
            }

            return CommandStates.None;
        }

        /// <summary>
        /// Opens the log file control.
        /// </summary>
        private void Open()
        {
            // Only one editor window exists at a time, so a second Open brings the existing window
            // to the front instead of creating another one.
            if (this._editorWindow != null)
            {
                this._editorWindow.Activate();
                return;
            }

            // Without the UI framework service, Open returns before anything is created, so no
            // model is connected and no handler is attached.
            var frame = this.GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (frame == null)
            {
                return;
            }

            // Initialize ViewModel
            this._editorModel = new LogViewCellViewModel { Site = this.Site };
            // The model is initialized and connected before the control binds to it, so the
            // control receives its log data when the window opens.
            this._editorModel.Initialize();
            this._editorModel.Connect();

            // Initialize Control
            this._editorControl = new LogViewEditorControl(frame);
            this._editorControl.DataContext = this._editorModel;

            // Open Editor Window
            this._editorWindow = frame.OpenEditorWindow("LogViewEditorComponent", this._editorControl);
            this._editorWindow.Caption = this.Resources.Strings[@"BelneVel.Diagnostics.LogViewEditorComponent.Caption"];
            this._editorWindow.IconName = this.Resources.Strings[@"BelneVel.Diagnostics.LogViewEditorComponent.ToolTip"];

            // EndInit runs after the caption and icon are set, so the window is fully configured
            // when initialization ends.
            this._editorWindow.EndInit();

            // React on the close of the component or of the window itself
            this.ComponentFramework.Terminating += this.OnEditorClosed;
            // Both events lead to the same cleanup, so log data is disconnected whether the user
            // closes the window or the framework shuts down.
            this._editorWindow.Closed += this.OnEditorClosed;
        }

        /// <summary>
        /// Raises when the editor window has been closed and cleans up.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void OnEditorClosed(object sender, EventArgs e)
        {
            // The handler is attached to both the window's Closed event and the framework's
            // Terminating event, so it can run more than once; after the first run the model is
            // null and later runs only reset fields that are already null.
            if (this._editorModel != null)
            {
                // Disconnect only a model that is still connected; Dispose runs either way.
                if (this._editorModel.IsConnected)
                {
                    this._editorModel.Disconnect();
                }

                this._editorModel.Dispose();
            }

            this._editorModel = null;
            this._editorControl = null;
            // Clearing the window reference lets the next Open build a new model, control and
            // window instead of activating a closed frame.
            this._editorWindow = null;
        }

        #endregion Private Methods
    }
}
