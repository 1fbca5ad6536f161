using System.Globalization;
using BelneVel.AFApplicationCore;
using Syritia.UIFramework;

namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    ///     Shows the progress of a named operation in the status text of the main window.
    /// </summary>
    public class StatusBarProgressReporter : IProgressReporter
    {
        private readonly string name;
        private readonly bool cancelable;
        private readonly IUIFramework2 uiFramework;
        private bool canceled;

        /// <summary>
        ///     Initializes a new instance of the <see cref="StatusBarProgressReporter" /> class.
        /// </summary>
        /// <param name="name">The name of the operation shown with its progress.</param>
        /// <param name="cancelable">Whether a cancel request is passed on to the operation.</param>
        public StatusBarProgressReporter(string name, bool cancelable)
        {
            this.name = name;
            this.cancelable = cancelable;
            this.uiFramework = TheApplication.GetService<IUIFramework2>();
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the operation was canceled; an operation that cannot be
        ///     canceled never reads as canceled.
        /// </summary>
        public bool Canceled
        {
            get => this.cancelable && this.canceled;
            set => this.canceled = value;
        }

        public void Progress(double progressPercentage, object userState)
        {
            if (this.uiFramework != null)
            {
                this.uiFramework.StatusText = string.Format(CultureInfo.CurrentCulture, "{0} {1:0}% {2}", this.name, progressPercentage, userState).TrimEnd();
            }
        }

        public void Dispose()
        {
            if (this.uiFramework != null)
            {
                this.uiFramework.StatusText = string.Empty;
            }
        }
    }
}
