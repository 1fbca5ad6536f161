using System;
using ICSharpCode.AvalonEdit;
using JetBrains.Annotations;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Technology.InlineFormHandling
{
    /// <summary>
    /// Provides data for the inline form renderer call.
    /// </summary>
    public class InlineFormRendererCallEventArgs: EventArgs
    {
        /// <summary>
        /// Arguments are stored as given. ClosedCallback stays null and IsHandled false until a
        /// receiver sets them.
        /// </summary>
        public InlineFormRendererCallEventArgs(
          TextEditor editor,
          Func<ITechnologyHandler, System.Windows.UIElement> creationCallback,
          Func<ITechnologyHandler, bool> canExecute)
        {
            this.Editor = editor; 
            this.CreationCallback = creationCallback;
            this.CanExecute = canExecute;
        }

        /// <summary>
        /// Decides for a given handler whether the form may be shown.
        /// </summary>
        [NotNull]
        public Func<ITechnologyHandler, bool> CanExecute { get; }

        /// <summary>
        /// May stay null, so a caller must check it before invoking.
        /// </summary>
        [CanBeNull]
        public Action<bool> ClosedCallback { get; set; }

        [NotNull]
        public Func<ITechnologyHandler, System.Windows.UIElement> CreationCallback { get; }

        [NotNull]
        public TextEditor Editor { get; }

        /// <summary>
        /// Gets or sets a boolean value indicating that the event was
        /// handled and the inline form i.e. is installed.
        /// </summary>
        public bool IsHandled { get; set; } = false;
    }
}
