/*
 * Finds the open editor that shows an archive file, reports whether it has unsaved edits and
 * replaces its content. Open editors are matched by comparing the part of each document path from
 * its first backslash with the same part of the file's archive path.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Diff.ContextMerge.UserAreas.Interfaces;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using Syritia.UIFramework;

namespace BelneVel.Diff.ContextMerge.UserAreas.Implementation
{
    public class EditorAccessor : IEditorAccessor
    {
        private readonly IUIFramework2 uiFramework;

        public EditorAccessor([NotNull] IUIFramework2 uiFramework)
        {
            if (uiFramework == null) { throw new ArgumentNullException(nameof(uiFramework)); }

            this.uiFramework = uiFramework;
        }

        public IEditorFrame2 GetOpenEditor([NotNull] string relativePath)
        {
            if (relativePath == null) { throw new ArgumentNullException(nameof(relativePath)); }

            return this.uiFramework.Editors.FirstOrDefault(editor => editor.Document?.Uri != null && GetRelativePath(editor.Document.Uri.OriginalString) == relativePath);
        }

        public IEditorFrame2 GetOpenEditor(IExternalFile file)
        {
            return this.GetOpenEditor(GetRelativePath(file.ArchiveFolderPath));
        }

        public bool IsDirtyInEditor(IExternalFile file)
        {
            if (file == null)
            {
                return false;
            }

            var editorFrame = this.GetOpenEditor(file);

            // A file with no open editor counts as not modified.
            return editorFrame != null && ((IEditorControl)editorFrame.Control).IsModified;
        }

        public void UpdateEditor(IEditorFrame2 editor, string content)
        {
            // Does nothing unless the control implements both interfaces, because each of the two
            // steps below needs one of them.
            if (!(editor?.Control is ITextControl) || !(editor.Control is IEditorControl))
            {
                return;
            }

            (editor.Control as ITextControl).Text = content;
            (editor.Control as IEditorControl).NotifyContentPersistent();
        }

        /// <summary>
        /// Drops everything before the first backslash; for example, C:\work\a.src becomes
        /// \work\a.src. The path must contain a backslash, because otherwise IndexOf returns -1 and
        /// Remove throws.
        /// </summary>
        private static string GetRelativePath(string absolutePath)
        {
            return absolutePath.Remove(0, absolutePath.IndexOf('\\'));
        }
    }
}
