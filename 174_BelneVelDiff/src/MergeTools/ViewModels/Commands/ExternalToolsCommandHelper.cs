/*
 * Static helpers that let merge-tool commands work with the host UI framework's open editors and
 * current selection. The close and save helpers check whether an editor has unsaved changes, ask
 * the user with a message box only when it does, and report through their bool result whether the
 * caller may go on. The selection helpers read the framework's SelectedObject as a SelectionObject
 * and return null when it is not one or holds nothing of the requested type. GetSelectedFilePath
 * prefers the focused editor's document over the selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Syritia.Documents;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.Properties;
using Path = System.IO.Path;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    public class ExternalToolsCommandHelper
    {
        public static bool CloseEditorWithQuestion(IUIFramework2 uiFramework, IEditorFrame2 editorFrame)
        {
            // A missing frame or a control that is not an IEditorControl counts as nothing to
            // close, so the caller may continue.
            if (editorFrame == null)
            {
                return true;
            }

            var editorControl = editorFrame.Control as IEditorControl;

            if (editorControl == null)
            {
                return true;
            }

            // An unmodified editor is closed at once without a prompt, and the result of that
            // close is returned.
            if (!editorControl.IsModified)
            {
                return editorFrame.CloseWithoutCheck();
            }

            var result = LandaliaMessageBox.Show(
                    Resources.CloseEditorDialogText,
                    Resources.MergeDialogHeader,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Question);

            // Any answer other than OK, such as Cancel or closing the box, leaves the editor open
            // and returns false so the caller stops.
            if (result != MessageBoxResult.OK)
            {
                return false;
            }

            // The document is saved before the unchecked close, so the OK answer keeps the changes
            // rather than dropping them.
            editorFrame.Document.Save();

            return editorFrame.CloseWithoutCheck();
        }

        public static IEditorFrame2 GetEditor(IUIFramework2 uiFramework, Uri targetUri)
        {
            // Returns the first open editor whose document URI equals the target, or null when
            // none matches; editors without a document or URI are skipped.
            return uiFramework.Editors.FirstOrDefault(e => e.Document != null && e.Document.Uri != null && e.Document.Uri == targetUri);
        }

        public static string GetFileName(IExternalFile externalFile)
        {
            // A blank or whitespace-only DisplayName falls back to the last segment of
            // ArchiveFolderPath.
            if (!string.IsNullOrWhiteSpace(externalFile.DisplayName))
            {
                return externalFile.DisplayName;
            }

            return Path.GetFileName(externalFile.ArchiveFolderPath);
        }

        public static IExternalFile GetSelectedExternalFile(IUIFramework2 uiFramework)
        {
            var selectionObject = uiFramework.SelectedObject as SelectionObject;

            if (selectionObject == null)
            {
                return null;
            }

            var file = selectionObject.GetSingleSelectedObject() as IExternalFile;

            if (file == null)
            {
                return null;
            }

            return file;
        }

        public static T GetSelectedFile<T>(IUIFramework2 uiFramework) where T : class
        {
            var selectionObject = uiFramework.SelectedObject as SelectionObject;

            if (selectionObject == null)
            {
                return null;
            }

            // Only a single selected object is considered; if it is not of type T, the result is
            // null.
            var file = selectionObject.GetSingleSelectedObject() as T;

            if (file == null)
            {
                return null;
            }

            return file;
        }

        public static string GetSelectedFilePath(IUIFramework2 uiFramework)
        {
            var editor = uiFramework.CurrentEditor;

            if (editor != null)
            {
                var document = editor.Document;

                // The document path is used only when the current editor is also the focused
                // window, so a selection in another focused pane takes precedence.
                if (document != null && editor == uiFramework.FocusedFrameworkWindow)
                {
                    return document.Uri.LocalPath;
                }
            }

            // Falls back to a selected FileInfo and returns its full path, or null if neither
            // source applies.
            var folder = GetSelectedFile<FileInfo>(uiFramework);

            if (folder != null)
            {
                return folder.FullName;
            }

            return null;
        }
        
        public static IList<T> GetSelectedFiles<T>(IUIFramework2 uiFramework2) where T : class
        {
            var selectionObject = uiFramework2.SelectedObject as SelectionObject;

            if (selectionObject == null)
            {
                return null;
            }

            if (selectionObject.SelectedObjects == null)
            {
                return null;
            }

            // Cast<T> throws InvalidCastException when any selected object is not a T; it does not
            // filter.
            return selectionObject.SelectedObjects.Cast<T>().ToList();
        }
        
		public static bool SaveEditorWithQuestion(IUIFramework2 uiFramework, IEditorFrame2 editorFrame)
        {
            // Unlike the other helpers, this one requires the framework argument even though the
            // rest of the method does not read it.
            if (uiFramework == null)
            {
                throw new ArgumentNullException("uiFramework");
            }

            if (editorFrame == null)
            {
                return true;
            }

            var editorControl = editorFrame.Control as IEditorControl;

            if (editorControl == null)
            {
                return true;
            }

            // Nothing to save counts as success, so callers can go ahead with the comparison.
            if (!editorControl.IsModified)
            {
                return true;
            }

            var result = LandaliaMessageBox.Show(
                Resources.ComparePendingChanges,
                Resources.CompareOptionDisplayName,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                // After saving, the control is told that its content is now persistent, which
                // presumably clears its modified state.
                editorFrame.Document.Save();
                editorControl.NotifyContentPersistent();
                return true;
            }

            // A No answer returns false and leaves the changes unsaved.
            return false;
        }
    }
}
