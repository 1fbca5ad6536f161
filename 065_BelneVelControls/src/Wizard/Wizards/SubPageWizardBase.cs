using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using JetBrains.Annotations;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.Controls.TransitonPanel;

namespace BelneVel.Controls.Wizard.Wizards
{
    /// <summary>
    /// A wizard which manages the wizard step list.
    /// </summary>
    public abstract class SubPageWizardBase :
        INavigationWizard
    {
        /// <summary>
        /// Event is fired when this wizard has requested navigation to a specific page in a step list.
        /// </summary>
        public event EventHandler<NavigationEventArgs> NavigationRequest;

        /// <summary>
        /// The backing field for <see cref="CanStart"/>
        /// </summary>
        private bool canStart;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubPageWizardBase" /> class.
        /// </summary>
        public SubPageWizardBase()
        {
            this.Steps = new List<IWizardPageViewModel>();
            // Pages in this wizard switch without an animation.
            this.Transition = Transitions.None;
        }

        /// <summary>
        /// Gets the current view.
        /// </summary>
        /// <value>The current view.</value>
        public abstract FrameworkElement CurrentView { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can finish.
        /// </summary>
        /// <value><c>TRUE</c> if this instance can finish; otherwise, <c>FALSE</c>.</value>
        public bool CanFinish
        {
            get
            {
                // Throws a NullReferenceException while there is no current step.
                return this.CurrentStep.CanFinish;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can start.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> if this instance can start; otherwise, <c>FALSE</c>.
        /// </value>
        public bool CanStart
        {
            get
            {
                return this.canStart;
            }

            [UsedImplicitly]
            private set
            {
                this.canStart = value;
            }
        }

        /// <summary>
        /// Gets the current page.
        /// </summary>
        /// <value>The current page.</value>
        public IWizardPageViewModel CurrentPage
        {
            get
            {
                return this.CurrentStep;
            }
        }

        /// <summary>
        /// Gets the current step.
        /// </summary>
        /// <value>The current step.</value>
        public IWizardPageViewModel CurrentStep { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is at first page.
        /// </summary>
        /// <value><c>TRUE</c> if this instance is at the first page; otherwise, <c>FALSE</c>.</value>
        public bool IsAtFirstPage
        {
            get
            {
                // Throws when Steps is empty. Equals is used, so a page type that overrides Equals
                // changes this check.
                return this.Steps.First().Equals(this.CurrentStep);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is at last page.
        /// </summary>
        /// <value><c>TRUE</c> if this instance is at the last page; otherwise, <c>FALSE</c>.</value>
        public bool IsAtLastPage
        {
            get
            {
                return this.Steps.Last().Equals(this.CurrentStep);
            }
        }

        /// <summary>
        /// Gets the page count.
        /// </summary>
        /// <value>The page count.</value>
        public int PageCount
        {
            get
            {
                return this.Steps.Count;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ShowMessage"/> delegate.
        /// </summary>
        public abstract Action<Message> ShowMessage { get; set; }

        /// <summary>
        /// Gets or sets the function for requesting showing the window dialog from the creating module.
        /// the module should ensure that the window will be shown on UI thread.
        /// </summary>
        public Func<Window, bool?> ShowDialog { get; set; }

        /// <summary>
        /// Gets a list of the wizard's steps.
        /// </summary>
        /// <value>The steps.</value>
        public IList<IWizardPageViewModel> Steps { get; private set; }

        /// <summary>
        /// Gets the transition to use.
        /// </summary>
        /// <value>The transition.</value>
        public Transitions Transition { get; private set; }

        /// <summary>
        /// Gets or sets the title of the wizard.
        /// </summary>
        /// <value>The title of the wizard.</value>
        public string WizardTitle { get; set; }

        /// <summary>
        /// Moves to next page.
        /// </summary>
        public void MoveToNextPage()
        {
            this.MoveToPage(true, this.MoveToNextPageInternal);
        }

        /// <summary>
        /// Moves to previous page.
        /// </summary>
        public void MoveToPreviousPage()
        {
            this.MoveToPage(false, this.MoveToPreviousPageInternal);
        }

        /// <summary>
        /// Navigates to the requested page.
        /// </summary>
        /// <param name="requestedPage">The requested page to navigate to.</param>
        public void NavigateTo(IWizardPageViewModel requestedPage)
        {
            if (requestedPage is IWizardParentPageViewModel)
            {
                var wizardParentPageViewModel = (IWizardParentPageViewModel)requestedPage;
                // Jumping to a parent page lands on its first sub page. First() throws when the
                // parent has no sub pages.
                this.CurrentStep = wizardParentPageViewModel.SubPageViewModels.First();
            }
            else
            {
                this.CurrentStep = requestedPage;
            }
        }

        /// <summary>
        /// Navigates to next page.
        /// </summary>
        public void NavigateToNextPage()
        {
            // Raises a navigation request instead of moving directly, so a listener performs the
            // leave and activate steps.
            this.RequestNavigation(this.GetNextPage(this.GetIndexOfCurrentStep(this.CurrentStep)));
        }

        /// <summary>
        /// Navigates to previous page.
        /// </summary>
        public void NavigateToPreviousPage()
        {
            this.RequestNavigation(this.GetPreviousPage(this.GetIndexOfCurrentStep(this.CurrentStep)));
        }

        /// <summary>
        /// Sets the step in wizard to given.
        /// </summary>
        /// <param name="type">The type.</param>
        public void StartWith(Type type)
        {
            // Matches the exact runtime type, so subclasses do not match; when nothing matches,
            // CurrentStep becomes null.
            this.CurrentStep = this.Steps.FirstOrDefault(page => page.GetType() == type);
        }

        /// <summary>
        /// Gets the next page.
        /// </summary>
        /// <param name="currentStep">The current step.</param>
        /// <returns>The next page.</returns>
        protected IWizardPageViewModel GetNextPage(int currentStep)
        {
            var stepList = this.Steps.ToList();
            // Returns null past the end, and the callers then store that null as CurrentStep. An
            // index of -1 (step not found) returns the first step.
            if (stepList.Count <= ++currentStep)
            {
                return null;
            }

            return stepList[currentStep];
        }

        /// <summary>
        /// Gets the previous page.
        /// </summary>
        /// <param name="currentStep">The current step.</param>
        /// <returns>The previous page.</returns>
        protected IWizardPageViewModel GetPreviousPage(int currentStep)
        {
            var stepList = this.Steps.ToList();
            // Returns null before the start; with an index of -1 (step not found) this returns
            // null as well.
            if (--currentStep < 0)
            {
                return null;
            }

            return stepList[currentStep];
        }

        /// <summary>
        /// Gets the index of current step.
        /// </summary>
        /// <param name="pageViewModel">The page view model.</param>
        /// <returns>The current index of the current step.</returns>
        private int GetIndexOfCurrentStep(IWizardPageViewModel pageViewModel)
        {
            // A sub page is located through its parent, because only parent pages are stored in
            // Steps.
            return this.Steps.IndexOf(
                pageViewModel is IWizardSubPageViewModel
                    ? ((IWizardSubPageViewModel)pageViewModel).ParentPageViewModel
                    : pageViewModel);
        }

        /// <summary>
        /// Navigates to next page.
        /// </summary>
        private void MoveToNextPageInternal()
        {
            this.CurrentStep = this.GetNextPage(this.GetIndexOfCurrentStep(this.CurrentStep));

            if (this.CurrentStep is IWizardParentPageViewModel)
            {
                // Moving forward into a parent page enters its first sub page.
                this.CurrentStep = ((IWizardParentPageViewModel)this.CurrentStep).SubPageViewModels.First();
            }
        }

        /// <summary>
        /// Moves to the page.
        /// </summary>
        /// <param name="isNext">if set to <c>true</c> [is next].</param>
        /// <param name="internalMoveMethod">The internal move method.</param>
        private void MoveToPage(bool isNext, Action internalMoveMethod)
        {
            // Inside a parent, the move first goes to a sibling sub page and only moves to another
            // step at the edge of the group.
            var subPageViewModel = this.CurrentPage as IWizardSubPageViewModel;

            if (subPageViewModel != null)
            {
                var parent = subPageViewModel.ParentPageViewModel;
                var indexOf = parent.SubPageViewModels.IndexOf(subPageViewModel);

                var isChanged = false;

                if (isNext)
                {
                    // Example: with 3 sub pages, index 2 plus 1 equals 3, which is not less than
                    // 3, so the move leaves the group.
                    if (++indexOf < parent.SubPageViewModels.Count)
                    {
                        var subPageViewModelNext = parent.SubPageViewModels[indexOf];

                        this.CurrentStep = subPageViewModelNext;

                        isChanged = true;
                    }
                }
                else
                {
                    if (--indexOf >= 0)
                    {
                        var subPageViewModelPrevious = parent.SubPageViewModels[indexOf];
                        this.CurrentStep = subPageViewModelPrevious;

                        isChanged = true;
                    }
                }

                if (!isChanged)
                {
                    internalMoveMethod.Invoke();
                }
            }
            else
            {
                internalMoveMethod.Invoke();
            }
        }

        /// <summary>
        /// Navigates to previous page.
        /// </summary>
        private void MoveToPreviousPageInternal()
        {
            this.CurrentStep = this.GetPreviousPage(this.GetIndexOfCurrentStep(this.CurrentStep));

            if (this.CurrentStep is IWizardParentPageViewModel)
            {
                // Moving back into a parent page enters its last sub page, so backward order
                // mirrors forward order.
                this.CurrentStep = ((IWizardParentPageViewModel)this.CurrentStep).SubPageViewModels.Last();
            }
        }

        /// <summary>
        /// Triggers the navigation to a requested next or previous page.
        /// </summary>
        /// <param name="pageToNavigateTo">The page to navigate to.</param>
        private void RequestNavigation(
            IWizardPageViewModel pageToNavigateTo)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread cannot
            // null it between the check and the call.
            EventHandler<NavigationEventArgs> handler = this.NavigationRequest;
            if (handler != null)
            {
                // The event always carries RightToLeft, so backward requests also slide forward,
                // and a null target is passed on when there is no further step.
                handler(
                    this,
                    new NavigationEventArgs(pageToNavigateTo, FlowDirection.RightToLeft));
            }
        }
    }
}
