/*
 * Drives a wizard of up to three page view models in fixed order: controller selection, robot
 * exchange, and merge with the active project. Steps is rebuilt from those page properties on
 * every access. All navigation finds CurrentPage's index in that list and steps one page forward
 * or back. The Move methods set CurrentPage directly, while NavigateToNextPage and
 * NavigateToPreviousPage only raise NavigationRequest with the target page and leave CurrentPage
 * to the event's handlers. Views for CurrentPage come from ViewManager, which defaults to an
 * attribute-based manager.
 */
using System;
using System.Collections.Generic;
using BelneVel.Controls.TransitonPanel;
using BelneVel.Controls.Wizard;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels;
using BelneVel.RuntimeTools.Resources;
using System.Linq;
using System.Windows;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard
{
    public class RobotExchangeWizard : INavigationWizard
    {
        #region  PRIVATE
        /// <summary>
        /// Backing field for ViewManager; it stays null until the property is first read or set.
        /// </summary>
        private IWizardViewManager viewManager;

        public RobotExchangeWizard(IContainer container)
        {
            this.WizardTitle = $"WorkVisual {RuntimeToolsResources.RobotExchangeWizardTitle}";
            this.Transition = Transitions.Linear;
            this.Container = container;

            // The pages must exist before CurrentPage is set below, because Steps is built from
            // them; Steps[0] is then the controller selection page.
            this.RobotExchangePage = new ControllerSelectionViewModel(this, container);
            this.RobotSerialNumberPage = new RobotExchangeViewModel(this, container);
            this.MergeWithActiveProjectPage = new MergeWithActiveProjectViewModel(this, container);

            this.CurrentPage = this.Steps[0]; /// Initial page
        }

        /// <summary>
        /// At the last page, currentIndex + 1 equals Steps.Count and the indexer throws
        /// ArgumentOutOfRangeException. If CurrentPage is not in Steps, IndexOf returns -1 and this
        /// returns the first page.
        /// </summary>
        private IWizardPageViewModel GetNextPage()
        {
            int currentIndex = this.Steps.IndexOf(this.CurrentPage);

            return this.Steps[currentIndex + 1];
        }

        /// <summary>
        /// At the first page this reads index -1 and throws ArgumentOutOfRangeException.
        /// </summary>
        private IWizardPageViewModel GetPreviousPage()
        {
            int currentIndex = this.Steps.IndexOf(this.CurrentPage);
            return this.Steps[currentIndex - 1];
        }

        /// <summary>
        /// Yields each page property that is not null, in wizard order. A page set to null drops
        /// out and shifts the indexes of the pages after it.
        /// </summary>
        private IEnumerable<IWizardPageViewModel> Pages()
        {
            if(this?.RobotExchangePage is { })
                yield return this?.RobotExchangePage;

            if (this?.RobotSerialNumberPage is { })
                yield return this?.RobotSerialNumberPage;

            if (this?.MergeWithActiveProjectPage is { })
                yield return this?.MergeWithActiveProjectPage;

        }

        #endregion  PRIVATE

        #region  PUBLIC
        public event EventHandler<NavigationEventArgs> NavigationRequest;

        /// <summary>
        ///     Gets a value indicating whether the current page allows finishing the wizard.
        /// </summary>
        public bool CanFinish
        {
            // Delegates entirely to the current page's own CanFinish.
            get { return this.CurrentPage.CanFinish; }
        }

        public bool CanStart => true;

        public IWizardPageViewModel CurrentPage { get; set; }

        /// <summary>
        /// Every read asks ViewManager for the view and resets its DataContext to the page that is
        /// current at that moment.
        /// </summary>
        public FrameworkElement CurrentView
        {
            get
            {
                var view = this.ViewManager.GetView(this.CurrentPage);
                view.DataContext = this.CurrentPage;
                return view;
            }
        }

        public bool IsAtFirstPage
        {
            get { return this.Steps.IndexOf(this.CurrentPage) == 0; }
        }

        public bool IsAtLastPage
        {
            // A CurrentPage that is not in Steps gives index -1, so it reports neither first page
            // nor last page.
            get { return this.Steps.IndexOf(this.CurrentPage) == (this.PageCount - 1); }
        }

        public int PageCount
        {
            get { return this.Steps.Count; }
        }

        public Action<Message> ShowMessage { get; set; }

        public Func<Window, bool?> ShowDialog { get; set; }

        /// <summary>
        /// Each read returns a new list, so changing the returned list does not change the wizard's
        /// pages.
        /// </summary>
        public IList<IWizardPageViewModel> Steps
        {
            get
            {
                return this.Pages().ToList();
            }
        }

        public string WizardTitle { get; set; }

        /// <summary>
        ///     Gets the animation type used for page transitions.
        /// </summary>
        public Transitions Transition { get; }

        /// <summary>
        ///     Moves to the next step.
        /// </summary>
        public void MoveToNextPage()
        {
            this.CurrentPage = this.GetNextPage();
        }

        /// <summary>
        ///     Moves to the previous step.
        /// </summary>
        public void MoveToPreviousPage()
        {
            this.CurrentPage = this.GetPreviousPage();
        }

        /// <summary>
        ///     Navigate to the requested page.
        /// </summary>
        /// <param name="requestedPage">
        ///     The requested page.
        /// </param>
        public void NavigateTo(IWizardPageViewModel requestedPage)
        {
            this.CurrentPage = requestedPage;
        }

        public void NavigateToNextPage()
        {
            IWizardPageViewModel nextPage = this.GetNextPage();

            // Raised with a null sender. With no subscribers nothing changes, but the next page is
            // still computed first and throws at the last page.
            this.NavigationRequest?.Invoke(null, new NavigationEventArgs(nextPage, FlowDirection.RightToLeft));

        }

        public void NavigateToPreviousPage()
        {
            IWizardPageViewModel previousPage = this.GetPreviousPage();

            // Uses the same RightToLeft direction as NavigateToNextPage.
            this.NavigationRequest?.Invoke(null, new NavigationEventArgs(previousPage, FlowDirection.RightToLeft));
        }

        public IContainer Container { get; }

        /// <summary>
        /// Always the same object as CurrentPage.
        /// </summary>
        public IWizardPageViewModel CurrentStep
        {
            get
            {
                return this.CurrentPage;
            }
        }

        public MergeWithActiveProjectViewModel MergeWithActiveProjectPage { get; }

        public ControllerSelectionViewModel RobotExchangePage { get; set; }

        public RobotExchangeViewModel RobotSerialNumberPage { get; set; }

        public IWizardViewManager ViewManager
        {
            get
            {
                // The default manager gets a new container, not the one passed to the wizard's
                // constructor.
                return this.viewManager ?? (this.viewManager = new AttributeViewManager(new Container()));
            }

            set
            {
                this.viewManager = value;
            }
        }
        #endregion PUBLIC
    }
}
