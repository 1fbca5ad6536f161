using System;
using System.Windows;
using ICSharpCode.AvalonEdit;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Editors.Common;

namespace BelneVel.Technology.InlineFormHandling
{
    /// <summary>
    /// Shows an inline form in a text editor: a new one at the caret (<see cref="OpenNew"/>) or one that replaces the
    /// fold at the caret (<see cref="Change"/>). A host that renders forms itself handles <see cref="OpenNewCalled"/>
    /// or <see cref="ChangeCalled"/>; otherwise the form is placed into the editor's text view with an
    /// <see cref="InlineFormElementGenerator"/> for the technology handler of the editor's file.
    /// </summary>
    public static class InlineFormRenderer
    {
        /// <summary>
        /// Raised before a form that changes the fold at the caret is shown.
        /// </summary>
        public static event EventHandler<InlineFormRendererCallEventArgs> ChangeCalled;

        /// <summary>
        /// Raised before a new form is shown at the caret.
        /// </summary>
        public static event EventHandler<InlineFormRendererCallEventArgs> OpenNewCalled;

        /// <summary>
        /// Shows a new inline form at the caret of the editor, when <paramref name="canExecute"/> allows it for the
        /// editor's technology handler.
        /// </summary>
        /// <returns>Whether the form is shown.</returns>
        public static bool OpenNew(
            [NotNull] TextEditor editor,
            [NotNull] Func<ITechnologyHandler, UIElement> creationCallback,
            [NotNull] Func<ITechnologyHandler, bool> canExecute,
            Action<bool> closedCallback = null)
        {
            return Render(OpenNewCalled, editor, creationCallback, canExecute, closedCallback, false);
        }

        /// <summary>
        /// Shows an inline form in place of the fold at the caret of the editor, when <paramref name="canExecute"/>
        /// allows it for the editor's technology handler.
        /// </summary>
        /// <returns>Whether the form is shown.</returns>
        public static bool Change(
            [NotNull] TextEditor editor,
            [NotNull] Func<ITechnologyHandler, UIElement> creationCallback,
            [NotNull] Func<ITechnologyHandler, bool> canExecute,
            Action<bool> closedCallback = null)
        {
            return Render(ChangeCalled, editor, creationCallback, canExecute, closedCallback, true);
        }

        private static bool Render(
            EventHandler<InlineFormRendererCallEventArgs> hostHandler,
            TextEditor editor,
            Func<ITechnologyHandler, UIElement> creationCallback,
            Func<ITechnologyHandler, bool> canExecute,
            Action<bool> closedCallback,
            bool change)
        {
            if (editor == null)
            {
                throw new ArgumentNullException(nameof(editor));
            }

            if (creationCallback == null)
            {
                throw new ArgumentNullException(nameof(creationCallback));
            }

            if (canExecute == null)
            {
                throw new ArgumentNullException(nameof(canExecute));
            }

            var args = new InlineFormRendererCallEventArgs(editor, creationCallback, canExecute) { ClosedCallback = closedCallback };
            hostHandler?.Invoke(null, args);
            if (args.IsHandled)
            {
                return true;
            }

            var landaliaTextEditor = editor as LandaliaTextEditor;
            if (landaliaTextEditor == null || string.IsNullOrEmpty(landaliaTextEditor.FilePath))
            {
                return false;
            }

            var technologyHandler = TheApplication.GetService<ITechnologyHandlerManager>()?.GetTechnologyHandler(landaliaTextEditor.FilePath);
            if (technologyHandler == null || !canExecute(technologyHandler))
            {
                return false;
            }

            var generator = new InlineFormElementGenerator(landaliaTextEditor.CaretOffset, technologyHandler, creationCallback, change)
            {
                CloseCallback = closedCallback
            };

            // First in the list, so the form is placed before the editor's other elements at the same offset.
            landaliaTextEditor.TextArea.TextView.ElementGenerators.Insert(0, generator);
            landaliaTextEditor.TextArea.TextView.Redraw();
            return true;
        }
    }
}
