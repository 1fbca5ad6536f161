namespace BelneVel.Inspection.VersionIndependent.WizardCommon.Views.Controls
{
    using System;
    using System.Windows;
    using BelneVel.Controls.TransitonPanel;
    using BelneVel.Controls.Wizard;
    using BelneVel.Controls.Wizard.Contracts;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.Inspection.VersionIndependent.Contracts.Views;

    /// <summary>
    /// A wizard of the inspection dialogs that swaps its content: it shows the main page, and the
    /// page commands switch to another page (configuration, run) and back to the main page.
    /// The view of a page comes from the <see cref="ViewTypeAttribute"/> of its view model.
    /// </summary>
    public class InspectionContentSwitchingWizard : IContentSwitchingWizard, IWizardViewSwitcher
    {
        private IWizardViewManager viewManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionContentSwitchingWizard"/> class.
        /// </summary>
        public InspectionContentSwitchingWizard()
        {
            this.CanStart = true;
            this.WizardTitle = "WorkVisual";
            this.Transition = Transitions.Fade;
        }

        /// <inheritdoc />
        public event EventHandler<NavigationEventArgs> NavigationRequest;

        /// <inheritdoc />
        public IWizardPageViewModel MainPage { get; set; }

        /// <inheritdoc />
        public IWizardPageViewModel NextPage { get; set; }

        /// <inheritdoc />
        public bool CanFinish => this.CurrentPage != null && this.CurrentPage.CanFinish;

        /// <inheritdoc />
        public bool CanStart { get; protected set; }

        /// <inheritdoc />
        public IWizardPageViewModel CurrentPage { get; private set; }

        /// <inheritdoc />
        public FrameworkElement CurrentView
        {
            get
            {
                var view = this.ViewManager.GetView(this.CurrentPage);
                view.DataContext = this.CurrentPage;
                return view;
            }
        }

        /// <inheritdoc />
        public bool IsAtFirstPage => this.CurrentPage == null || ReferenceEquals(this.CurrentPage, this.MainPage);

        /// <inheritdoc />
        public bool IsAtLastPage => this.CurrentPage != null && ReferenceEquals(this.CurrentPage, this.NextPage);

        /// <inheritdoc />
        public int PageCount => this.NextPage == null ? 1 : 2;

        /// <inheritdoc />
        public Action<Message> ShowMessage { get; set; }

        /// <inheritdoc />
        public Func<Window, bool?> ShowDialog { get; set; }

        /// <inheritdoc />
        public string WizardTitle { get; set; }

        /// <inheritdoc />
        public Transitions Transition { get; private set; }

        /// <summary>
        /// Gets or sets the manager creating the views of the pages; without one, the views are
        /// created from the pages' <see cref="ViewTypeAttribute"/> through a new container.
        /// </summary>
        public IWizardViewManager ViewManager
        {
            get
            {
                return this.viewManager ?? (this.viewManager = new AttributeViewManager(new Container()));
            }

            set
            {
                this.viewManager = value;
            }
        }

        /// <inheritdoc />
        public void StartWith(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (this.NextPage != null && type.IsInstanceOfType(this.NextPage) && !type.IsInstanceOfType(this.MainPage))
            {
                this.CurrentPage = this.NextPage;
                return;
            }

            this.CurrentPage = this.MainPage;
        }

        /// <inheritdoc />
        public void MoveToNextPage()
        {
            if (this.NextPage != null)
            {
                this.CurrentPage = this.NextPage;
            }
        }

        /// <inheritdoc />
        public void MoveToPreviousPage()
        {
            this.CurrentPage = this.MainPage;
        }

        /// <inheritdoc />
        public void NavigateTo(IWizardPageViewModel requestedPage)
        {
            this.CurrentPage = requestedPage;
        }

        /// <inheritdoc />
        public void NavigateToNextPage()
        {
            this.RequestNavigation(this.NextPage, FlowDirection.RightToLeft);
        }

        /// <inheritdoc />
        public void NavigateToPreviousPage()
        {
            this.RequestNavigation(this.MainPage, FlowDirection.LeftToRight);
        }

        /// <inheritdoc />
        public void NavigateToMainPage()
        {
            this.RequestNavigation(this.MainPage, FlowDirection.LeftToRight);
        }

        /// <inheritdoc />
        public void NavigateToPage(IWizardPageViewModel wizardPageViewModel)
        {
            if (wizardPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(wizardPageViewModel));
            }

            this.NextPage = wizardPageViewModel;
            this.RequestNavigation(wizardPageViewModel, FlowDirection.RightToLeft);
        }

        private void RequestNavigation(IWizardPageViewModel page, FlowDirection flowDirection)
        {
            if (page == null)
            {
                return;
            }

            var handler = this.NavigationRequest;
            if (handler == null)
            {
                // No dialog shows the wizard: switch at once.
                this.NavigateTo(page);
                return;
            }

            handler(this, new NavigationEventArgs(page, flowDirection));
        }
    }
}
