namespace Syritia.UIFramework
{
    /// <summary>
    /// The user interface service the components ask the framework for.
    /// </summary>
    public interface IUIFramework2 : IUIFramework
    {
        /// <summary>
        /// Opens the document at <paramref name="uri"/> through the document provider configured for
        /// <paramref name="documentType"/> (a file extension, with or without its dot) and shows it in
        /// an editor window of that provider's editor factory. The frame is returned before EndInit.
        /// </summary>
        IEditorFrame2 OpenEditor(string documentType, System.Uri uri, bool writeAccess);
    }
}
