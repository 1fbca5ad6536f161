using System.Windows;
using BelneVel.Controls.TransitonPanel;
using BelneVel.Controls.Wizard;

namespace BelneVel.Controls.Wizard.Contracts
{
    using global::System;

    /// <summary>
    /// Defines a wizard that contains a collection of views that step through a defined process.
    /// </summary>
    public interface IWizard
    {
        /// <summary>
        /// Gets a value indicating whether this instance can finish.
        /// </summary>
        bool CanFinish { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can start.
        /// </summary>
        bool CanStart { get; }

        /// <summary>
        /// Gets the current page.
        /// </summary>
        IWizardPageViewModel CurrentPage { get; }

        /// <summary>
        /// Gets or sets the current page view.
        /// </summary>
        FrameworkElement CurrentView { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is at the first page.
        /// </summary>
        bool IsAtFirstPage { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is at the last page.
        /// </summary>
        bool IsAtLastPage { get; }

        /// <summary>
        /// Gets the page count.
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// Gets or sets the show message.
        /// </summary>
        Action<Message> ShowMessage { get; set; }

        /// <summary>
        /// Gets or sets the show dialog
        /// </summary>
        Func<Window, bool?> ShowDialog { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string WizardTitle { get; set; }

        /// <summary>
        /// Gets the transition used when switching from one page view to the next, from the values
        /// in Transitions.
        /// </summary>
        Transitions Transition { get; }

        /// <summary>
        /// Moves to next page.
        /// </summary>
        void MoveToNextPage();

        /// <summary>
        /// Moves to previous page.
        /// </summary>
        void MoveToPreviousPage();
    }
}
