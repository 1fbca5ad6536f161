using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.Windows;
using System.Windows;

namespace BelneVel.Controls.Wizard.Wizards
{
    /// <summary>
    /// Represents a shared viewmodel which can be bound to all views of an <see cref="IWizard"/>.
    /// </summary>
    public class SharedWizardViewModel : NotifyPropertyChanged, ISharedWizardPageViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SharedWizardViewModel" /> class.
        /// </summary>
        /// <param name="pageCount">The page count.</param>
        /// <param name="wizard">The wizard.</param>
        public SharedWizardViewModel(int pageCount, IWizard wizard)
        {
            this.Wizard = wizard;
            this.PageCount = pageCount;
        }
        /// <summary>
        /// Determines whether this instance can do next.
        /// </summary>
        /// <returns><c>TRUE</c> when the next command can be executed, <c>FALSE</c> if not.</returns>
        public virtual bool CanDoNext
        {
            get
            {
                // Example: with a PageCount of 3, next is allowed at index 0 and 1 but not at 2.
                return this.PageCount - 1 > this.ViewIndex;
            }
        }

        /// <summary>
        /// Determines whether this instance can do previous.
        /// </summary>
        /// <returns><c>TRUE</c> when the previous command can be executed, <c>FALSE</c>. if not.</returns>
        public virtual bool CanDoPrevious
        {
            get
            {
                // Only index 0 blocks going back; nothing stops the index from going below 0.
                return this.ViewIndex != 0;
            }
        }

        /// <summary>
        /// Determines whether this instance can finish.
        /// </summary>
        /// <returns><c>TRUE</c> when the finish command can be executed, <c>FALSE</c> if not.</returns>
        public virtual bool CanFinish
        {
            get
            {
                // Finish is available only on the last view, that is, at index PageCount - 1.
                return this.PageCount - 1 == this.ViewIndex;
            }
        }

        /// <summary>
        /// Determines whether this instance can do cancel.
        /// </summary>
        /// <returns><c>TRUE</c> when the cancel command can be executed, <c>FALSE</c> if not.</returns>
        public virtual bool CanDoCancel
        {
            get
            {
                // Cancel is always allowed.
                return true;
            }
        }

        /// <summary>
        /// Gets the index of the current view.
        /// </summary>
        /// <returns>The index of the current view.</returns>
        public virtual int GetViewIndex()
        {
            return this.ViewIndex;
        }

        /// <summary>
        /// Determines whether this instance is current page.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> if this instance is current page; otherwise, <c>FALSE</c>.
        /// </value>
        public bool IsCurrentPage { get; private set; }

        /// <summary>
        /// Performs the next command.
        /// </summary>
        /// <returns><c>TRUE</c> if the wizard should move to the next page otherwise <c>FALSE</c>.</returns>
        public virtual bool Next()
        {
            // The index is advanced with no bounds check; callers rely on CanDoNext.
            // ViewBasedWizard then reads this index to pick the view.
            this.ViewIndex++;

            return true;
        }

        /// <summary>
        /// Initializes this instance after creation of the view.
        /// </summary>
        public void OnActivate()
        {
            this.IsCurrentPage = true;
        }

        /// <summary>
        /// Cleans this instance after the wizard has been cancelled.
        /// </summary>
        public void OnCancel()
        {
        }

        /// <summary>
        /// Cleans this instance before a new view is furthering.
        /// </summary>
        public void OnLeave()
        {
            this.IsCurrentPage = false;
        }

        /// <summary>
        /// Performs a previous command on this page.
        /// </summary>
        public virtual bool Previous()
        {
            // The index is lowered with no bounds check; callers rely on CanDoPrevious.
            this.ViewIndex--;
            return true;
        }

        /// <summary>
        /// Gets the display name of this instance.
        /// </summary>
        public virtual string DisplayName
        {
            get; private set;
        }

        /// <summary>
        /// Gets the wizard.
        /// </summary>
        public IWizard Wizard { get; private set; }

        /// <summary>
        /// Gets the page count.
        /// </summary>
        public int PageCount { get; private set; }

        /// <summary>
        /// Gets the view index.
        /// </summary>
        protected int ViewIndex { get; private set; }

        /// <summary>
        /// Performs the finish command
        /// </summary>
        /// <returns><c>TRUE</c> if the wizard should be finished otherwise <c>FALSE</c>.</returns>
        public virtual bool Finish()
        {
            // By default Finish returns false, so the dialog does not close until a subclass
            // overrides it.
            return false;
        }
    }
}
