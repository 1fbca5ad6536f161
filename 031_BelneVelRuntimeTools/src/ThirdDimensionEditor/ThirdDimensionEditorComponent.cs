/*
 * Registers a command that opens one editor window hosting a ThirdDimensionView, or activates that
 * window if it already exists. Any editor with a ThirdDimensionView control and a GenericDocument
 * counts as this window. The same lookup sets the command state: Checked while the window is open,
 * otherwise Enabled. Services are resolved lazily and cached. Once startup completes, the
 * component subscribes to workspace loads, and each loaded workspace makes such editors visible
 * again.
 */
using Syritia.Components;
using Syritia.Documents;
using Syritia.UIFramework;
using System;
using System.Collections;
using BelneVel.AtomsServices.DocumentProviders;

namespace BelneVel.RuntimeTools.ThirdDimensionEditor
{
    public class ThirdDimensionEditorComponent : SyritiaComponent
    {
        private ICommonResourceService2 commonResources;
        private IUIFramework2 uiFramework;
        private IWorkspaceManagement workspaceManagement;

        #region Commands

        public override IEnumerable Commands
        {
            get
            {
                yield return new RuntimeToolsCommand("RuntimeTools.ThirdDimensionEditor", ThirdDimensionEditor, ThirdDimensionEditorCommandState);
            }
        }

        #endregion

        #region Services

        private ICommonResourceService2 CommonResources
        {
            // ?? returns the cached service, or else fetches and stores it; a null result is
            // looked up again on the next read.
            get { return commonResources ?? (commonResources = this.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2); }
        }

        protected IUIFramework2 UIFramework
        {
            get { return uiFramework ?? (uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2); }
        }

        private IWorkspaceManagement WorkspaceManagement
        {
            get { return workspaceManagement ?? (workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement); }
        }

        #endregion

        #region Implementation

        public void ThirdDimensionEditor(object context, object[] parameters)
        {
            if (TryOpen())
            {
                return;
            }

            var view = new ThirdDimensionView();

            // The window is opened under the "RemoteDesktop.Editor" key, and its document pairs
            // the view with this component.
            var editor = UIFramework.OpenEditorWindow("RemoteDesktop.Editor", view);
            editor.Document = new GenericDocument(view, this);
            editor.Caption = CommonResources.GetString("RuntimeTools.ThirdDimensionEditor");
            editor.IconName = "ThirdDimensionEditor.Icon";
            editor.EndInit();
        }

        private bool TryOpen()
        {
            var editor = GetEditor();

            if (editor != null)
            {
                editor.Activate();
                return true;
            }

            return false;
        }

        private IEditorFrame2 GetEditor()
        {
            foreach (var editor in UIFramework.Editors)
            {
                var control = editor.Control;

                // The document type is checked as well, so a ThirdDimensionView editor without a
                // GenericDocument is not matched.
                if (control is ThirdDimensionView && editor.Document is GenericDocument)
                {
                    return editor;
                }
            }

            return null;
        }

        private CommandStates ThirdDimensionEditorCommandState(object context, object[] parameters)
        {
            // This command is never disabled; it only shows as checked while its window is open.
            if (GetEditor() != null)
            {
                return CommandStates.Checked;
            }

            return CommandStates.Enabled;
        }

        #endregion

        #region SyritiaComponent

        public override void Initialize()
        {
            base.Initialize();
            ComponentFramework.StartupCompleting += StartupCompleting;
        }

        private void StartupCompleting(object sender, EventArgs e)
        {
            // If workspace management cannot be resolved, no workspace handler is attached.
            if (WorkspaceManagement != null)
            {
                WorkspaceManagement.WorkspaceLoaded += WorkspaceLoaded;
            }
        }

        private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            // Unlike the telnet handler, this one does not check the workspace name, so every
            // loaded workspace shows these editors.
            foreach (var editor in UIFramework.Editors)
            {
                var control = editor.Control;

                if (control is ThirdDimensionView)
                {
                    editor.Visible = true;
                }
            }
        }

        #endregion
    }
}
