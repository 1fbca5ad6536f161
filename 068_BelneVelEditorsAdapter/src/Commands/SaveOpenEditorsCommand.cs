/*
 * Saves the modified editors that belong to the active workspace, chosen by the workspace's system
 * name. In the programming workspace it saves every solution-dependent editor from the editor
 * manager, then the modified stand-alone frames of the UI framework. In the administration
 * workspace it saves every editor that is not solution-dependent, then the modified stand-alone
 * frames, and reports each failure in a message box. GetCommandState enables the command only when
 * something matching is modified and hides it otherwise. Stand-alone frames are wrapped in
 * StandAloneEditor objects each time they are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.EditorsAdapter.Common;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using BelneVel.EditorsAdapter.Properties;

namespace BelneVel.EditorsAdapter.Commands
{
    /// <summary>
    /// Command for saving all open editors.
    /// </summary>
    public class SaveOpenEditorsCommand : Command
    {
        /// <summary>
        /// Workspace names are compared with ==, so they must match exactly, including letter case.
        /// </summary>
        private const string workspaceProgramming =
            "WorkspaceProgramming";

        private const string workspaceAdministration =
            "WorkspaceAdministration";

        private readonly IEditorManager editorManager;

        private readonly IUIFramework2 uiFramework;

        private readonly IWorkspaceManagement workspaceManagement;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveOpenEditorsCommand"/> class.
        /// </summary>
        /// <param name="workspaceManagement">Workspace management.</param>
        /// <param name="editorManager">The editor manager.</param>
        /// <param name="uiFramework">The ui framework.</param>
        public SaveOpenEditorsCommand(
            IWorkspaceManagement workspaceManagement, 
            IEditorManager editorManager,
            IUIFramework2 uiFramework)
        {
            OriginalName = "TextEditor.SaveOpenEditors";
            this.workspaceManagement = workspaceManagement;
            this.editorManager = editorManager;
            this.uiFramework = uiFramework;
        }

        /// <summary>
        /// Gets the command state.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override CommandStates GetCommandState(
            object context, 
            params object[] parameters)
        {
            // With no active workspace the command is hidden, and OnExecute returns without
            // saving.
            if (workspaceManagement.ActiveWorkspace == null)
            {
                return CommandStates.Hidden;
            }

            if (workspaceManagement.ActiveWorkspace.SystemName == workspaceProgramming)
            {
                // In programming, only a modified solution-dependent editor enables the command.
                if (editorManager.Editors.Any(
                        e => e.IsSolutionDependant && e.Control.IsModified))
                {
                    return CommandStates.Enabled;
                }
            }

            if (workspaceManagement.ActiveWorkspace.SystemName == workspaceAdministration)
            {
                // In administration the filter is the reverse: a modified editor that is not
                // solution-dependent enables the command.
                if (editorManager.Editors.Any(
                    e => !e.IsSolutionDependant && e.Control.IsModified))
                {
                    return CommandStates.Enabled;
                }
            }

            // This stand-alone check runs for every workspace name, not only the two named ones.
            if (StandAloneEditors().Any(e => e.IsModified))
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Hidden;
        }

        /// <summary>
        /// Called when [execute].
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            if (workspaceManagement.ActiveWorkspace == null)
            {
                return;
            }

            // No try/catch surrounds these saves, so the first exception ends the loop and leaves
            // the command.
            if (workspaceManagement.ActiveWorkspace.SystemName == workspaceProgramming)
            {
                // In programming, solution editors and modified stand-alone frames are saved.
                SaveObjectStoreEditors();
                // StandAloneEditors is enumerated again here, so fresh wrappers are built over the
                // frames the UI framework holds at this moment.
                foreach (var editor in StandAloneEditors().Where(e => e.IsModified))
                {
                    editor.Save();
                }
                return;
            }

            // For any other workspace name, nothing is saved.
            if (workspaceManagement.ActiveWorkspace.SystemName == workspaceAdministration)
            {
                SaveFileEditors();
            }
        }

        /// <summary>
        /// A frame with a FileSystemDocument and an EditorControlBase counts as stand-alone even
        /// when unmodified. Any other frame counts only if its control is a modified
        /// IEditorControl. Callers still filter by IsModified.
        /// </summary>
        private static bool IsStandAloneEditor(IEditorFrame2 frame)
        {
            if (frame.Document is FileSystemDocument
                && frame.Control is EditorControlBase)
            {
                return true;
            }

            var editorControl = frame.Control as IEditorControl;
            return editorControl != null && editorControl.IsModified;
        }

        private void SaveFileEditors()
        {
            // Every editor that is not solution-dependent is saved, modified or not. A failure
            // shows the exception message with a Hand icon, and the loop goes on to the next
            // editor.
            foreach (IEditor editor in editorManager.Editors.Where(e => !e.IsSolutionDependant))
            {
                try
                {
                    editor.Save();
                }
                catch (Exception e)
                {
                    MessageBox.Show(
                        e.Message,
                        TheApplication.ProductName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
            }
            // Stand-alone frames are filtered by IsModified, and each failure is reported
            // separately, so one failed frame does not stop the rest.
            foreach (var editor in StandAloneEditors().Where(e => e.IsModified))
            {
                try
                {
                    editor.Save();
                }
                catch (Exception e)
                {
                    MessageBox.Show(
                        e.Message,
                        TheApplication.ProductName,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }

            }

        }

        private void SaveObjectStoreEditors()
        {
            // Every solution-dependent editor is saved without checking IsModified, and an
            // exception propagates to OnExecute's caller.
            foreach (IEditor editor in editorManager.Editors.Where(e => e.IsSolutionDependant))
            {
                editor.Save();
            }
        }

        /// <summary>
        /// The iterator is lazy and caches nothing: each enumeration re-reads uiFramework.Editors
        /// and builds new wrappers.
        /// </summary>
        private IEnumerable<StandAloneEditor> StandAloneEditors()
        {
            foreach (IEditorFrame2 frame in uiFramework.Editors.Where(IsStandAloneEditor))
            {
                yield return new StandAloneEditor(uiFramework, frame);
            }
        }

        /// <summary>
        /// Wraps one editor frame so it can be saved the same way whatever its document and control
        /// types; the constructor rejects null arguments with ArgumentNullException.
        /// </summary>
        private class StandAloneEditor
        {
            private readonly IUIFramework2 framework;
            private readonly IEditorFrame2 frame;

            public StandAloneEditor(
                [NotNull]IUIFramework2 framework,
                [NotNull]IEditorFrame2 frame)
            {
                if (framework == null)
                {
                    throw new ArgumentNullException("framework");
                }
                if (frame == null)
                {
                    throw new ArgumentNullException("frame");
                }

                this.framework = framework;
                this.frame = frame;
            }

            public bool IsModified
            {
                get
                {
                    // A control that does not implement IEditorControl counts as unmodified.
                    var editorControl = frame.Control as IEditorControl;
                    return editorControl != null && editorControl.IsModified;
                }
            }

            public void Save()
            {
                // The direct save path needs both a DocumentBase and an EditorControlBase;
                // otherwise the framework's own save is used.
                var document = frame.Document as DocumentBase;
                var control = frame.Control as EditorControlBase;

                if (document != null && control != null)
                {
                    // The text is copied into the document before saving, so the saved data is the
                    // current editor contents. If document.Save throws, the modified flag stays
                    // set.
                    document.Data = control.Editor.GetText();
                    document.Save();
                    control.Editor.IsModified = false;

                    // Updating editor headers bold text and modifies flags!!!
                    control.NotifyContentPersistent(); 
                }
                else
                {
                    // The fallback save runs only for a modified IEditorControl, so an unmodified
                    // frame is left untouched.
                    var editorControl = frame.Control as IEditorControl;
                    if (editorControl != null && editorControl.IsModified)
                    {
                        // The non-public instance method SaveEditorFrame is looked up on the
                        // framework's runtime type. If that type has no such method,
                        // InvalidOperationException is thrown.
                        MethodInfo saveMethodInfo = framework.GetType().GetMethod(
                            "SaveEditorFrame",
                            BindingFlags.Instance | BindingFlags.NonPublic);
                        if (saveMethodInfo == null)
                        {
                            throw new InvalidOperationException(
                                "SaveEditorFrame method not found in StandardUIFramework");
                        }
                        // The frame is the only argument. Reflection wraps any exception from the
                        // invoked method in a TargetInvocationException.
                        saveMethodInfo.Invoke(framework, new object[] {frame});
                    }
                }
            }
        }
    }
}
