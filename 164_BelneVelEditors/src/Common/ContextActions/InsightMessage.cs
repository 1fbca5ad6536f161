using System;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.Editors.Common.Common;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// Shows a short message (with the icon of its kind) in an insight window at the caret of a text
    /// area; the window closes when the caret moves away.
    /// </summary>
    public static class InsightMessage
    {
        public static void ShowError(TextArea textArea, string message)
        {
            Show(textArea, message, InsightMessageType.Error);
        }

        public static void ShowWarning(TextArea textArea, string message)
        {
            Show(textArea, message, InsightMessageType.Warning);
        }

        public static void ShowInfo(TextArea textArea, string message)
        {
            Show(textArea, message, InsightMessageType.Info);
        }

        private static void Show(TextArea textArea, string message, InsightMessageType type)
        {
            if (textArea == null)
            {
                throw new ArgumentNullException(nameof(textArea));
            }

            var window = new InsightWindow(textArea)
            {
                Content = new InsightView(message, type),
                CloseAutomatically = true,
            };
            window.Show();
        }
    }
}
