namespace BelneVel.Diff.ContextMerge.UserAreas.Interfaces
{
    using Atoms.Device;
    using Syritia.UIFramework;
    /// <summary>
    /// Connects merge code to open editors. GetOpenEditor may return null, so check the result
    /// before calling UpdateEditor, which takes a non-null frame. IsDirtyInEditor reports editor
    /// content that has changed and may differ from the file.
    /// </summary>
    public interface IEditorAccessor
    {
        /// <summary>
        /// Gets the open editor.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        /// <returns>The editor.</returns>
        IEditorFrame2? GetOpenEditor(string relativePath);
        /// <summary>
        /// Gets the open editor.
        /// </summary>
        /// <param name="file">The IExternalFile.</param>
        /// <returns>The editor.</returns>
        IEditorFrame2? GetOpenEditor(IExternalFile file);
        /// <summary>
        /// Checks if the editor document changed.
        /// </summary>
        /// <param name="file">The IExternalFile.</param>
        /// <returns>true if the editor has dirty content.</returns>
        bool IsDirtyInEditor(IExternalFile file);
        /// <summary>
        /// Updates the editor with the given content.
        /// </summary>
        /// <param name="editor">The editor frame.</param>
        /// <param name="content">The new content.</param>
        void UpdateEditor(IEditorFrame2 editor, string content);
    }
}
