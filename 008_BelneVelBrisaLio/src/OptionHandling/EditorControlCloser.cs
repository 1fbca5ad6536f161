namespace BelneVel.BrisaLio.OptionHandling
{
    using System;
    using System.Linq;

    using Syritia.UIFramework;

    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces.OptionHandling;

    /// <summary>
    /// Implementation of <see cref="IEditorControlCloser"/>.
    /// </summary>
    public class EditorControlCloser : IEditorControlCloser
    {
        private readonly IUIFramework2 uiFramework2;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorControlCloser"/> class.
        /// </summary>
        /// <param name="uiFramework2">
        /// The UI framework 2.
        /// </param>
        public EditorControlCloser(IUIFramework2 uiFramework2)
        {
            // Both methods dereference uiFramework2 without a check, so null is rejected here.
            if (uiFramework2 == null)
            {
                throw new ArgumentNullException("uiFramework2");
            }

            this.uiFramework2 = uiFramework2;
        }

        /// <summary>
        /// Determines whether the specified archive file has modifications
        /// </summary>
        /// <param name="archiveFilePath">
        /// The archive file path.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified archive file has modifications; otherwise, <c>false</c>.
        /// </returns>
        public bool HasModifications(string archiveFilePath)
        {
            // Editors are matched by the archive file URI, and only the first match is considered.
            var fileUri = ExternalFilesUtilities.CreateArchiveFileUri(archiveFilePath);
            var editorFrame =
                uiFramework2.Editors.FirstOrDefault(
                    e => e.Document != null && e.Document.Uri != null && e.Document.Uri == fileUri);

            // An archive with no open editor counts as unmodified.
            if (editorFrame == null)
            {
                return false;
            }

            var editorControl = editorFrame.GetService<IEditorControl>();

            // An editor that offers no IEditorControl also counts as unmodified.
            return editorControl != null && editorControl.IsModified;
        }

        /// <summary>
        /// Closes the editor frame for the specified archive file.
        /// </summary>
        /// <param name="archiveFilePath">
        /// The archive file path.
        /// </param>
        public void Close(string archiveFilePath)
        {
            var fileUri = ExternalFilesUtilities.CreateArchiveFileUri(archiveFilePath);
            var editorFrame =
                uiFramework2.Editors.FirstOrDefault(
                    e => e.Document != null && e.Document.Uri != null && e.Document.Uri == fileUri);

            // Closes without checking for modifications, and does nothing when no editor is open
            // for the file.
            editorFrame?.Close();
        }
    }
}
