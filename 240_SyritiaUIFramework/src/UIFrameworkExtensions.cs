using System;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Shorter forms of the UI framework's calls.
    /// </summary>
    public static class UIFrameworkExtensions
    {
        /// <summary>
        /// Jumps to the target without a tag.
        /// </summary>
        public static void Jump(this IUIFramework uiFramework, Uri target)
        {
            uiFramework.Jump(target, null);
        }

        /// <summary>
        /// Shows a document the caller made itself (no provider reads it) in an editor window of the
        /// editor factory configured for <paramref name="documentType"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">The framework has no configured editor factories.</exception>
        public static IEditorFrame2 OpenEditor(this IUIFramework2 uiFramework, string documentType, Syritia.Documents.IDocument2 document)
        {
            var framework = uiFramework as Implementation.Framework
                            ?? throw new InvalidOperationException("The UI framework opens no editors for the document type '" + documentType + "'.");
            return framework.OpenEditor(documentType, document);
        }
    }
}
