namespace BelneVel.Controls.Wizard.Contracts
{
    using global::System;
    using global::System.Windows;

    /// <summary>
    /// Defines a view model of a wizard page.
    /// </summary>
    public interface IWizardPageViewModel
    {
        /// <summary>
        /// Gets a value indicating whether the wizard can move to the next page.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can move to the next page; otherwise, <c>false</c>.
        /// </value>
        bool CanDoNext { get; }

        /// <summary>
        /// Gets a value indicating whether the wizard can move to the previous page.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can move to the previous page; otherwise, <c>false</c>.
        /// </value>
        bool CanDoPrevious { get; }

        /// <summary>
        /// Gets a value indicating whether the wizard can finish.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can finish; otherwise, <c>false</c>.
        /// </value>
        bool CanFinish { get; }

        /// <summary>
        /// Gets a value indicating whether the wizard can cancel.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can cancel; otherwise, <c>false</c>.
        /// </value>
        bool CanDoCancel { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this is the current page.
        /// </summary>
        /// <value>
        /// <c>true</c> if this is current page; otherwise, <c>false</c>.
        /// </value>
        bool IsCurrentPage { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the wizard that owns this page.
        /// </summary>
        IWizard Wizard { get; }

        /// <summary>
        /// Executes when the user navigates to the next page using next button.
        /// </summary>
        /// <returns><c>true</c> if navigating to the next page is valid.</returns>
        bool Next();

        /// <summary>
        /// Is called when the user navigates to the page using any navigation (eg. next and previous buttons, step jump or other navigation method).
        /// </summary>
        void OnActivate();

        /// <summary>
        /// Is called when the user cancels the wizard while this page is shown.
        /// </summary>
        void OnCancel();

        /// <summary>
        /// Is called when the user leaves the page using any navigation (eg. next and previous buttons, step jump or other navigation method).
        /// </summary>
        void OnLeave();

        /// <summary>
        /// Executes when the user navigates to the previous page using previous button.
        /// </summary>
        /// <returns><c>true</c> if navigating to the previous page is valid.</returns>
        bool Previous();

        /// <summary>
        /// Executes when the user finished the procedure to complete the wizard.
        /// </summary>
        /// <returns><c>true</c> if the finish was successful.</returns>
        bool Finish();
    }
}
