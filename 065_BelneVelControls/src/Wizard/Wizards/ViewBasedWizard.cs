namespace BelneVel.Controls.Wizard.Wizards
{
    using JetBrains.Annotations;
    using Contracts;
    using TransitonPanel;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// A wizard that shows a list of customized views.
    /// </summary>
    /// <remarks>
    /// The attached <see cref="Contracts.ISharedWizardPageViewModel" /> needs to handle all forward and backward logic on it's own.
    /// </remarks>
    /// <seealso cref="Contracts.IWizard" />
    public class ViewBasedWizard : IWizard
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewBasedWizard"/> class.
        /// </summary>
        /// <param name="views">A list of wizard views.</param>
        /// <param name="sharedViewModel">The shared view model.</param>
        /// <exception cref="System.ArgumentNullException">views</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">views - At least one view is required int the views list</exception>
        public ViewBasedWizard([NotNull] IList<FrameworkElement> views, ISharedWizardPageViewModel sharedViewModel)
        {
            {
                if (views == null)
                {
                    throw new ArgumentNullException("views");
                }

                if (views.Count <= 0)
                {
                    throw new ArgumentOutOfRangeException(
                        "views", "At least one view is required int the views list");
                }
            }

            this.CanStart = true;
            this.Views = views;

            // The shared view model is the only page; the view index stored in it selects the
            // view. It must be non-null and implement ISharedWizardPageViewModel, or
            // SetCurrentView throws.
            this.CurrentPage = sharedViewModel;
            this.SetCurrentView();

            // The title has a fixed default here; callers can overwrite it through the setter.
            this.WizardTitle = "WorkVisual";

            this.Transition = Transitions.Slide;
        }

        /// <summary>
        /// Gets a value indicating whether this instance can finish.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> if this instance can finish; otherwise, <c>FALSE</c>.
        /// </value>
        public bool CanFinish
        {
            get
            {
                // Delegates to the shared page, so finish availability follows its view index.
                return this.CurrentPage.CanFinish;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this wizard can start.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> if this instance can start; otherwise, <c>FALSE</c>.
        /// </value>
        public virtual bool CanStart
        {
            get; private set;
        }

        /// <summary>
        /// Gets the current page.
        /// </summary>
        /// <value>The current page.</value>
        public IWizardPageViewModel CurrentPage
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the current view.
        /// </summary>
        public FrameworkElement CurrentView
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is at first page.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> if this instance is at the first page; otherwise, <c>FALSE</c>.
        /// </value>
        public bool IsAtFirstPage
        {
            get
            {
                // Reads the index of the shared view model, which the page itself changes in Next
                // and Previous.
                return this.SharedViewModel.GetViewIndex() == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is at last page.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> if this instance is at the last page; otherwise, <c>FALSE</c>.
        /// </value>
        public bool IsAtLastPage
        {
            get
            {
                return this.SharedViewModel.GetViewIndex() == this.PageCount - 1;
            }
        }

        /// <summary>
        /// Gets the page count.
        /// </summary>
        /// <value>
        /// The page count.
        /// </value>
        public int PageCount
        {
            get
            {
                return this.Views.Count;
            }
        }

        /// <summary>
        /// Gets the shared view model.
        /// </summary>
        /// <value>
        /// The shared view model.
        /// </value>
        public ISharedWizardPageViewModel SharedViewModel
        {
            get
            {
                // Null when CurrentPage does not implement ISharedWizardPageViewModel.
                return this.CurrentPage as ISharedWizardPageViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ShowMessage"/> delegate.
        /// </summary>
        public Action<Message> ShowMessage { get; set; }

        /// <summary>
        /// Gets or sets the function for requesting showing the window dialog from the creating module.
        /// the module should ensure that the window will be shown on UI thread.
        /// </summary>
        public Func<Window, bool?> ShowDialog { get; set; }
    
        /// <summary>
        /// Gets or sets the title of the wizard.
        /// </summary>
        public string WizardTitle { get; set; }

        /// <summary>
        /// Gets the transition to use when changing page.
        /// </summary>
        public Transitions Transition
        {
            get; private set;
        }

        /// <summary>
        /// Gets the views, which are shown by this wizard.
        /// </summary>
        private IList<FrameworkElement> Views
        {
            get;
            set;
        }

        /// <summary>
        /// Switch the current page.
        /// </summary>
        public virtual void MoveToNextPage()
        {
            // The shared view model has already changed its index in Next(); this only shows the
            // view at that index.
            this.SetCurrentView();
        }

        /// <summary>
        /// Switch the current page.
        /// </summary>
        public virtual void MoveToPreviousPage()
        {
            // The shared view model has already changed its index in Previous(); this only shows
            // the view at that index.
            this.SetCurrentView();
        }

        /// <summary>
        /// Sets the current view.
        /// </summary>
        private void SetCurrentView()
        {
            // Throws when the index lies outside 0 to Views.Count - 1.
            var view = this.Views[this.SharedViewModel.GetViewIndex()];

            // Every view gets the same shared view model as its data context.
            view.DataContext = this.CurrentPage;
            this.CurrentView = view;
        }
    }
}
