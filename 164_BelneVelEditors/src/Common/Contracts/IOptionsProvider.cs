namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    ///     Defines a service that provides <see cref="EditorOptions" /> for an <see cref="LandaliaTextEditor" />.
    /// </summary>
    public interface IOptionsProvider
    {
        /// <summary>
        ///     Gets the options.
        /// </summary>
        /// <param name="editor">The editor.</param>
        EditorOptions GetOptions(LandaliaTextEditor editor);

        /// <summary>
        /// Saves the options with all the options.
        /// </summary>
        /// <param name="options">The options entry to save which has all changes made by the user.</param>
        void SaveOptions(EditorOptions options);
    }
}
