/*
 * Adds a command that opens the file selected in the UI in a hex editor window, or brings that
 * file's window forward if one is already open. No list of windows is kept: open windows are found
 * by scanning the UI framework's editors for a HexEditorView control whose GenericDocument
 * identifier equals the file. Handlers attached when a window opens refresh its caption on renames
 * and close it when the file is deleted. Handlers attached at startup close every hex window when
 * the solution closes and show them again when the programming workspace loads.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using System.ComponentModel;
using System.Linq;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using System.Collections.Generic;
using BelneVel.AtomsServices.DocumentProviders;


namespace BelneVel.RuntimeTools.HexEditor
{
    public class HexEditorComponent : SyritiaComponent, IEditorFactory2
    {
        private IObjectStore objectStore;
        private IUIFramework2 uiFramework;
        private IWorkspaceManagement workspaceManagement;

        /// <summary>
        /// Each service property asks GetService only while its cached field is null, so a null
        /// result is looked up again on the next access.
        /// </summary>
        internal IObjectStore ObjectStore
        {
            get { return objectStore = objectStore ?? (GetService(typeof(IObjectStore)) as IObjectStore); }
        }

        protected IUIFramework2 UIFramework
        {
            get { return uiFramework = uiFramework ?? (GetService(typeof(IUIFramework2)) as IUIFramework2); }
        }

        private IWorkspaceManagement WorkspaceManagement
        {
            get { return workspaceManagement = workspaceManagement ?? (GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement); }
        }

        public override System.Collections.IEnumerable Commands
        {
            get
            {
                // Pairs the execute handler with a state handler that decides whether the command
                // is hidden, enabled or checked.
                yield return new RuntimeToolsCommand("RuntimeTools.HexEditor", HexEditor, HexEditorCommandState);
            }
        }

        public void HexEditor(object context, object[] parameters)
        {
            // A selection that is not an IExternalFile becomes null, and OpenEditor then returns
            // without doing anything.
            OpenEditor(UIFramework.GetSingleSelectedObject() as IExternalFile);
        }

        private void OpenEditor(IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                return;
            }
            if (TryOpen(externalFile))
            {
                return;
            }

            var view = new HexEditorView(this, externalFile);
            // The view is its own data context, so its bindings resolve against its own
            // properties.
            view.DataContext = view;

            var editor = UIFramework.OpenEditorWindow("hexdocument", view);
            // The external file is the document identifier that GetEditor later compares against
            // to find this window again.
            editor.Document = new GenericDocument(view, externalFile);

            externalFile.ObjectChanged += externalFileChanged;
            ((IDeviceController)externalFile.Parent).PropertyChanged += DeviceControllerPropertyChanged;
            UpdateCaption(editor, externalFile);
            editor.IconName = "HexEditor.Icon";
            // The view is disposed when the window begins closing.
            editor.Closing += (a, b) => { view.Dispose(); };

            // Called only after the document, caption, icon and closing handler are all set on the
            // frame.
            editor.EndInit();
        }

        private void DeviceControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayName")
            {
                // The sender is not checked, so every open hex window's caption is rebuilt; ToList
                // takes a snapshot of the editor list before iterating.
                foreach (var editor in UIFramework.Editors.Where(x => x.Control is HexEditorView).ToList())
                {
                    var document = editor.Document as GenericDocument;
                    if (document == null)
                    {
                        return;
                    }
                    var externalFile = document.DocumentIdentifier as IExternalFile;
                    if (externalFile == null)
                    {
                        return;
                    }
                    UpdateCaption(editor, externalFile);
                }
            }
        }

        private void externalFileChanged(object sender, ObjectChangedEventArgs e)
        {
            var externalFile = sender as IExternalFile;
            if (externalFile == null) { return; }
            var editor = GetEditor(externalFile);
            if (editor == null) { return; }

            // Only Alteration and Deletion are handled; other alteration types leave the window
            // unchanged.
            switch (e.AlterationType)
            {
                case AlterationType.Alteration: 
                    UpdateCaption(editor, externalFile);
                   
                    break;
                case AlterationType.Deletion:
                    editor.CloseWithoutCheck();
                    break;
            }
        }

        private void UpdateCaption(IEditorFrame2 editor, IExternalFile externalFile)
        {
            // A read-only file gets the localized "IsReadOnly" text appended, as in "[parent] -
            // parameter" followed by that text; other files get the same caption without it.
            if (externalFile.Manifest.AdditionType == ExternalFileAdditionType.OpenAsReadOnly)
            {
                editor.Caption = string.Format("[{0}] - {1} {2}",
                externalFile.Parent,
                externalFile.Manifest.ActionParameter,
                CommonResourceService.GetString("IsReadOnly"));
            }
            else
            {
                editor.Caption = string.Format("[{0}] - {1}",
                externalFile.Parent,
                externalFile.Manifest.ActionParameter);
            }
        }


        private Syritia.Components.CommandStates HexEditorCommandState(object context, object[] parameters)
        {
            var externalFile = UIFramework.GetSingleSelectedObject() as IExternalFile;
            // The command is hidden unless exactly one external file is selected and the active
            // workspace is "WorkspaceProgramming".
            if (externalFile == null || WorkspaceManagement.ActiveWorkspace.SystemName != "WorkspaceProgramming")
            {
                return Syritia.Components.CommandStates.Hidden;
            }

            // Checked marks a file that already has a hex window open; Enabled means a new window
            // would be created.
            return GetEditor(externalFile) == null ? CommandStates.Enabled : CommandStates.Checked;
        }

        private IEditorFrame2 GetEditor(IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                return null;
            }
            // Returns the first matching hex window, matched through the file's Equals.
            foreach (var editor in UIFramework.Editors)
            {
                if (editor.Control is HexEditorView)
                {
                    var document = editor.Document as GenericDocument;
                    if (document != null && externalFile.Equals(document.DocumentIdentifier))
                    {
                        return editor;
                    }
                }
            }
            return null;
        }

        private bool TryOpen(IExternalFile externalFile)
        {
            var editor = GetEditor(externalFile);
            if (editor != null)
            {
                // Reuses the existing window instead of opening a second one for the same file.
                editor.Activate();
                return true;
            }
            return false;
        }

        #region IComponent Members

        public override void Initialize()
        {
            base.Initialize();
            // Event subscriptions are deferred until startup completes, when the services can be
            // resolved.
            ComponentFramework.StartupCompleting += StartupCompleting;
        }

        private void StartupCompleting(object sender, System.EventArgs e)
        {
            // If a service cannot be resolved, its event is simply not subscribed.
            if (ObjectStore != null)
            {
                ObjectStore.Solution.SolutionClosed += SolutionClosed;
            }
            if (WorkspaceManagement != null)
            {
                WorkspaceManagement.WorkspaceLoaded += WorkspaceLoaded;
            }
        }

        private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            // Hex windows are only made visible here, when the programming workspace loads;
            // nothing in this class hides them.
            if (e.Workspace.SystemName == "WorkspaceProgramming")
            {
                foreach (var editor in UIFramework.Editors)
                {
                    if (editor.Control is HexEditorView)
                    {
                        editor.Visible = true;
                    }
                }
            }
        }
        #endregion




        private void SolutionClosed(object sender, System.EventArgs e)
        {
            // close all hexedit editors
            var editors = UIFramework.Editors.Where(x => x.Control is HexEditorView).ToList();
            // Closes from a snapshot, last to first, so closing a window cannot disturb the list
            // being iterated.
            for (var i = editors.Count - 1; i >= 0; i--)
            {
                editors[i].CloseWithoutCheck();
            }
        }

        #region IEditorFactory2 Members

        /// <summary>
        /// The factory creates no editors; hex windows are created only through the command.
        /// </summary>
        IEditorFrame2 IEditorFactory2.CreateEditor(string documentType, Syritia.Documents.IDocument2 document)
        {
            return null;
        }

        IEditorFrame2 IEditorFactory2.CreateEditor(string documentType)
        {
            return null;
        }

        void IEditorFactory2.UpdateDocument(IEditorFrame2 editorFrame)
        {
        }

        void IEditorFactory2.EndInit(IEditorFrame2 editorFrame)
        {
        }

        #endregion
    }
}
