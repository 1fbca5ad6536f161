using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Editors.Common;

namespace BelneVel.Technology.InlineFormHandling
{
    /// <summary>
    /// The element an inline form stands in within the editor's text view. It holds the form's view, created for the
    /// technology handler the text view offers, and turns Enter into <see cref="Confirm"/> and Escape into
    /// <see cref="Cancel"/>.
    /// </summary>
    public class InlineFormHost : ContentControl
    {
        private readonly LandaliaTextEditor textEditor;
        private readonly Func<ITechnologyHandler, UIElement> controlCreationCallback;

        public InlineFormHost([NotNull] LandaliaTextEditor textEditor, [NotNull] Func<ITechnologyHandler, UIElement> controlCreationCallback)
        {
            this.textEditor = textEditor ?? throw new ArgumentNullException(nameof(textEditor));
            this.controlCreationCallback = controlCreationCallback ?? throw new ArgumentNullException(nameof(controlCreationCallback));
            Focusable = false;
            Content = CreateForm();
            SizeChanged += OnHostSizeChanged;
        }

        /// <summary>
        /// Raised when the user drops the form (Escape).
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Raised when the user accepts the form (Enter); a handler that cannot close the form cancels the event.
        /// </summary>
        public event EventHandler<CancelEventArgs> Confirm;

        /// <summary>
        /// Raised when the form changes its size, e.g. because its parameter list opens or closes.
        /// </summary>
        public event EventHandler ParamListVisible;

        /// <summary>
        /// The technology handler the form belongs to: the one the text view offers as a service.
        /// </summary>
        [CanBeNull]
        public ITechnologyHandler TechnologyHandler =>
            textEditor.TextArea.TextView.Services.GetService(typeof(ITechnologyHandler)) as ITechnologyHandler;

        /// <summary>
        /// Accepts the form; returns false if a handler of <see cref="Confirm"/> keeps it open.
        /// </summary>
        public bool RaiseConfirm()
        {
            var args = new CancelEventArgs();
            Confirm?.Invoke(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Drops the form.
        /// </summary>
        public void RaiseCancel()
        {
            Cancel?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            if (e.Key == Key.Enter)
            {
                RaiseConfirm();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                RaiseCancel();
                e.Handled = true;
            }
        }

        private UIElement CreateForm()
        {
            var technologyHandler = TechnologyHandler;
            if (technologyHandler == null)
            {
                throw new InvalidOperationException("The text view offers no technology handler for the inline form.");
            }

            return controlCreationCallback(technologyHandler);
        }

        private void OnHostSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ParamListVisible?.Invoke(this, EventArgs.Empty);
        }
    }
}
