using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;

namespace BelneVel.MergeComponent.ViewModel
{
    /// <summary>
    /// Dead-end step shown when a transition failed with a localized message: it shows the message
    /// and can never be finished; the transitions of its state lead back or on.
    /// </summary>
    internal class DefaultErrorStep : IMergeStep, IViewProvider, IMergeDialogHeaderOverride
    {
        public DefaultErrorStep(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string Message { get; }

        /// <inheritdoc />
        public string Title
        {
            get { return Properties.Resources.UnknownError; }
        }

        /// <inheritdoc />
        public string SubTitle
        {
            get { return Message; }
        }

        /// <inheritdoc />
        public Task Activate()
        {
            return Task.FromResult(0);
        }

        /// <inheritdoc />
        public bool CanFinish()
        {
            return false;
        }

        /// <inheritdoc />
        public Task Discard()
        {
            return Task.FromResult(0);
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }

        /// <inheritdoc />
        public Task<object> Finish()
        {
            return Task.FromResult<object>(null);
        }

        /// <inheritdoc />
        public FrameworkElement GetView()
        {
            return new TextBlock { Text = Message ?? Properties.Resources.UnknownError, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
        }

        /// <inheritdoc />
        public Task Initialize(object parameter)
        {
            return Task.FromResult(0);
        }

        /// <inheritdoc />
        public bool IsInteractionRequired()
        {
            return true;
        }
    }
}
