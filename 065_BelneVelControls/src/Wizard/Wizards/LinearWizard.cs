namespace BelneVel.Controls.Wizard.Wizards
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.DependencyInjection;
    using Contracts;
    using TransitonPanel;

    /// <summary>
    /// A wizard that shows a list of ordered <see cref="IWizardPageViewModel"/>.
    /// </summary>
    /// <seealso cref="BelneVel.Controls.Wizard.Contracts.IWizard" />
    public class LinearWizard : IWizard
    {
        /// <summary>
        /// Holds the backing field for <see cref="ViewManager"/>.
        /// </summary>
        private IWizardViewManager viewManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearWizard"/> class.
        /// </summary>
        /// <param name="pages">A list of ordered wizard page viewmodels.</param>
        /// <exception cref="System.ArgumentNullException">pages</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">pages - At least one page is required int the pages list</exception>
        public LinearWizard([NotNull] IList<IWizardPageViewModel> pages)
        {
            {
                if (pages == null)
                {
                    throw new ArgumentNullException("pages");
                }

                if (pages.Count <= 0)
                {
                    throw new ArgumentOutOfRangeException(
                        "pages", "At least one page is required int the pages list");
                }
            }

            this.CanStart = true;
            this.Pages = pages;
            // The wizard starts on the first page in the list.
            this.CurrentPage = pages.First();
            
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
                return this.CurrentPage.CanFinish;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can start.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> if this instance can start; otherwise, <c>FALSE</c>.
        /// </value>
        public virtual bool CanStart
        {
            get;
            private set;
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
            get
            {
                // A view is requested on each read of this property, and its data context is reset
                // each time.
                var view = this.ViewManager
                    .GetView(this.CurrentPage);

                view.DataContext = this.CurrentPage;
                return view;
            }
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
                // IndexOf compares with Equals, so duplicate pages in the list always resolve to
                // their first position.
                return this.Pages.IndexOf(this.CurrentPage) == 0;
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
                return this.Pages.IndexOf(this.CurrentPage) == this.PageCount - 1;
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
                return this.Pages.Count;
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
        /// Gets the transition to use when changing page.
        /// </summary>
        public Transitions Transition
        {
            get; private set;
        }
    
        /// <summary>
        /// Gets or sets the <see cref="IWizardViewManager"/>.
        /// </summary>
        public IWizardViewManager ViewManager
        {
            get
            {
                // Created lazily on first use with a new container, unless a manager was assigned
                // before that.
                return this.viewManager ?? (this.viewManager = new AttributeViewManager(new Container()));
            }

            set
            {
                this.viewManager = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of the wizard.
        /// </summary>
        public string WizardTitle { get; set; }

        /// <summary>
        /// Gets or sets the ordered list of pages, which are shown by this wizard.
        /// </summary>
        protected IList<IWizardPageViewModel> Pages
        {
            get;
            set;
        }

        /// <summary>
        /// Switch the current page.
        /// </summary>
        public void MoveToNextPage()
        {
            if (this.IsAtLastPage)
            {
                // Throws instead of wrapping around. WizardViewModel does not check IsAtLastPage
                // before calling this, so it relies on the page's CanDoNext being false on the
                // last page.
                throw new InvalidOperationException("Can't move to next page from last page");
            }

            var index = this.Pages.IndexOf(this.CurrentPage) + 1;
            this.CurrentPage = this.Pages[index];
        }

        /// <summary>
        /// Switch the current page.
        /// </summary>
        public void MoveToPreviousPage()
        {
            // Throws instead of wrapping around; WizardViewModel prevents this by checking
            // IsAtFirstPage in CanDoPrevious.
            if (this.IsAtFirstPage)
            {
                throw new InvalidOperationException("Can't move to previous page from first page");
            }

            var index = this.Pages.IndexOf(this.CurrentPage) - 1;
            this.CurrentPage = this.Pages[index];
        }
    }
}
