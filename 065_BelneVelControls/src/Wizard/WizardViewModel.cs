using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using IWizard = BelneVel.Controls.Wizard.Contracts.IWizard;
using BelneVel.Controls.TransitonPanel;

namespace BelneVel.Controls.Wizard
{
    using JetBrains.Annotations;

    /// <summary>
    /// The top level viewmodel for an wizard.
    /// </summary>
    public class WizardViewModel : NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Holds the backing field for <see cref="CancelCommand"/>.
        /// </summary>
        private RelayCommand cancelCommand;

        /// <summary>
        /// The backing field for <see cref="CurrentPage"/>
        /// </summary>
        private IWizardPageViewModel currentPage;

        /// <summary>
        /// Holds the backing field for <see cref="CurrentView"/>.
        /// </summary>
        private object currentView;

        /// <summary>
        /// The backing field for <see cref="Direction"/>.
        /// </summary>
        private FlowDirection direction;

        /// <summary>
        /// Represents if this instance has been disposed already.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Holds the backing field for <see cref="FinishCommand"/>.
        /// </summary>
        private RelayCommand finishCommand;

        /// <summary>
        /// Holds the backing field for <see cref="Message"/>.
        /// </summary>
        private Message message;

        /// <summary>
        /// Holds the backing field for <see cref="NavigateToPageCommand"/>.
        /// </summary>
        private RelayCommand navigateToPageCommand;

        /// <summary>
        /// Holds the backing field for <see cref="NextCommand"/>
        /// </summary>
        private ICommand nextCommand;

        /// <summary>
        /// Holds the backing field for <see cref="PreviousCommand"/>.
        /// </summary>
        private RelayCommand previousCommand;

        /// <summary>
        /// Holds the backing field for <see cref="SideBarMaxWidth"/>.
        /// </summary>
        private int? sideBarMaxWidth;

        /// <summary>
        /// Holds the backing field for <see cref="SideBarMinWidth"/>.
        /// </summary>
        private int? sideBarMinWidth;

        /// <summary>
        /// The backing field for <see cref="Transition"/>.
        /// </summary>
        private Transitions transition;

        /// <summary>
        /// Holds the backing field for <see cref="WizardTitle"/>
        /// </summary>
        private string wizardTitle;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardViewModel" /> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="wizard">The wizard.</param>
        /// <exception cref="System.ArgumentNullException">wizard
        /// or
        /// view</exception>
        public WizardViewModel([NotNull] IWizardView view, IWizard wizard)
        {
            // The wizard is checked before the view, so when both are null the exception names
            // "wizard".
            if (wizard == null)
            {
                throw new ArgumentNullException("wizard");
            }

            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            // Transition and step info are read before any page is shown, so the first view
            // already has them.
            this.Transition = wizard.Transition;

            this.LoadStepInfo(wizard);

            this.View = view;

            this.Wizard = wizard;
            this.WizardTitle = wizard.WizardTitle;

            // Only wizards that raise navigation requests are subscribed; the same test in Dispose
            // removes the handler again.
            if (this.Wizard is IWizardNavigation)
            {
                ((IWizardNavigation)this.Wizard).NavigationRequest += this.OnNavigationRequest;
            }

            // Side bar widths stay null unless the wizard supplies them.
            if (this.Wizard is ISideBarLayoutWizard)
            {
                this.SideBarMaxWidth = ((ISideBarLayoutWizard)this.Wizard).SideBarMaxWidth;
                this.SideBarMinWidth = ((ISideBarLayoutWizard)this.Wizard).SideBarMinWidth;
            }

            // Hands this view model's ShowMessage to the wizard so pages can post messages without
            // holding a reference to the view.
            this.Wizard.ShowMessage = this.ShowMessage;
            // Taking the wizard's current page and view last means CurrentStep is raised after the
            // wizard has already been fully assigned.
            this.CurrentPage = this.Wizard.CurrentPage;
            this.CurrentView = this.Wizard.CurrentView;
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(o => this.DoCancel(), o => this.CanDoCancel());
                }

                return this.cancelCommand;
            }
        }

        /// <summary>
        /// Gets or sets the backing field for <see cref="CurrentPage"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public IWizardPageViewModel CurrentPage
        {
            get
            {
                return this.currentPage;
            }

            set
            {
                // Setting the same page again raises no change for either CurrentPage or
                // CurrentStep.
                if (this.currentPage == value)
                {
                    return;
                }

                this.currentPage = value;

                this.FirePropertyChanged(() => this.CurrentPage);
                // CurrentStep is computed from the wizard and has no setter, so it is raised here
                // each time the page changes.
                this.FirePropertyChanged(() => this.CurrentStep);
            }
        }

        /// <summary>
        /// Gets the current step of the wizard
        /// if the wizard also implements <see cref="IStepInfo"/>.
        /// Otherwise <c>null</c>.
        /// </summary>
        [UsedImplicitly]
        public IWizardPageViewModel CurrentStep
        {
            get
            {
                // Returns null for wizards that do not implement IStepInfo.
                var stepInfo = this.Wizard as IStepInfo;
                return stepInfo != null ? stepInfo.CurrentStep : null;
            }
        }

        /// <summary>
        /// Gets or sets the backing field for <see cref="CurrentView"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public object CurrentView
        {
            get
            {
                return this.currentView;
            }

            set
            {
                if (this.currentView == value)
                {
                    return;
                }

                this.currentView = value;

                this.FirePropertyChanged(() => this.CurrentView);
            }
        }

        /// <summary>
        /// Gets or sets the backing field for <see cref="Direction"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public FlowDirection Direction
        {
            get
            {
                return this.direction;
            }

            set
            {
                if (this.direction == value)
                {
                    return;
                }

                this.direction = value;
                this.FirePropertyChanged(() => this.Direction);
            }
        }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ICommand FinishCommand
        {
            get
            {
                if (this.finishCommand == null)
                {
                    this.finishCommand = new RelayCommand(o => this.ExecuteFinish(), o => this.CanFinish());
                }

                return this.finishCommand;
            }
        }

        /// <summary>
        /// Gets or sets the backing field for <see cref="Message"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public Message Message
        {
            get
            {
                return this.message;
            }

            set
            {
                // No equality check, so assigning the same message raises PropertyChanged again;
                // this lets the view show a repeated message.
                this.message = value;

                this.FirePropertyChanged(() => this.Message);
            }
        }

        /// <summary>
        /// Gets the <see cref="ICommand" /> for navigating to a specific page in the steps.
        /// </summary>
        public ICommand NavigateToPageCommand
        {
            get
            {
                if (this.navigateToPageCommand == null)
                {
                    // The parameter is passed through unchanged, so the binding must supply the
                    // target page as the command parameter.
                    this.navigateToPageCommand = new RelayCommand(this.ExecuteNavigateToPage, this.CanNavigateToPage);
                }

                return this.navigateToPageCommand;
            }
        }

        /// <summary>
        /// Gets the next command.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                if (this.nextCommand == null)
                {
                    // The command is held as ICommand, but it is always created as a RelayCommand.
                    this.nextCommand = new RelayCommand(o => this.ExecuteNext(), o => this.CanDoNext());
                }

                return this.nextCommand;
            }
        }

        /// <summary>
        /// Gets the previous command.
        /// </summary>
        public ICommand PreviousCommand
        {
            get
            {
                if (this.previousCommand == null)
                {
                    this.previousCommand = new RelayCommand(o => this.ExecutePrevious(), o => this.CanDoPrevious());
                }

                return this.previousCommand;
            }
        }

        /// <summary>
        /// Gets or sets the backing field for <see cref="SideBarMaxWidth"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public int? SideBarMaxWidth
        {
            get
            {
                return this.sideBarMaxWidth;
            }

            set
            {
                if (this.sideBarMaxWidth == value)
                {
                    return;
                }

                this.sideBarMaxWidth = value;

                this.FirePropertyChanged(() => this.SideBarMaxWidth);
            }
        }

        /// <summary>
        /// Gets or sets the backing field for <see cref="SideBarMinWidth"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public int? SideBarMinWidth
        {
            get
            {
                return this.sideBarMinWidth;
            }

            set
            {
                if (this.sideBarMinWidth == value)
                {
                    return;
                }

                this.sideBarMinWidth = value;

                this.FirePropertyChanged(() => this.SideBarMinWidth);
            }
        }

        /// <summary>
        /// Gets the steps of this wizard if the wizard also implements <see cref="IStepInfo"/>.
        /// </summary>
        public ObservableCollection<IWizardPageViewModel> Steps { get; set; }

        /// <summary>
        /// Gets or sets the backing field for <see cref="Transition"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public Transitions Transition
        {
            get
            {
                return this.transition;
            }

            set
            {
                if (this.transition == value)
                {
                    return;
                }

                this.transition = value;

                this.FirePropertyChanged(() => this.Transition);
            }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        public IWizardView View { get; set; }

        /// <summary>
        /// Gets the wizard.
        /// </summary>
        public IWizard Wizard { get; private set; }

        /// <summary>
        /// Gets or sets the backing field for <see cref="WizardTitle"/>.
        /// Fires the <see cref="NotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        public string WizardTitle
        {
            get
            {
                return this.wizardTitle;
            }

            set
            {
                // No equality check, so each assignment raises PropertyChanged.
                this.wizardTitle = value;

                this.FirePropertyChanged(() => this.WizardTitle);
            }
        }

        protected Dispatcher Dispatcher { get; private set; }

        /// <summary>
        /// Cleans this instance up.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Forces a full garbage collection on every Dispose call, which costs time in
            // proportion to the heap size.
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cancels the current page.
        /// </summary>
        public void OnCancel()
        {
            this.CurrentPage.OnCancel();
        }

        /// <summary>
        /// Called when the wizard's view have been loaded
        /// </summary>
        public void OnLoaded()
        {
            // Application.Current is null when there is no WPF application, for example in a host
            // or a test; the dispatcher of the calling thread is used then.
            if (Application.Current != null)
            {
                this.Dispatcher = Application.Current.Dispatcher;
            }
            else
            {
                this.Dispatcher = Dispatcher.CurrentDispatcher;
            }

            // The first page is activated here, once the view has loaded, rather than in the
            // constructor; it also means Dispatcher stays null until OnLoaded runs.
            this.Wizard.CurrentPage.OnActivate();
        }

        /// <summary>
        /// Displays the message on the wizard.
        /// </summary>
        /// <param name="messageToShow">The message to show.</param>
        public void ShowMessage(Message messageToShow)
        {
            this.Message = messageToShow;
        }

        /// <summary>
        /// Determines whether this instance can do next.
        /// </summary>
        /// <returns><c>TRUE</c> when the next command can be executed, <c>FALSE</c> if not.</returns>
        internal bool CanDoNext()
        {
            if (this.CurrentPage == null)
            {
                return false;
            }

            return this.CurrentPage.CanDoNext;
        }

        /// <summary>
        /// Determines whether this instance can do previous.
        /// </summary>
        /// <returns><c>TRUE</c> when the previous command can be executed, <c>FALSE</c>. if not.</returns>
        internal bool CanDoPrevious()
        {
            if (this.CurrentPage == null)
            {
                return false;
            }

            // Going back is blocked on the first page even when the page itself allows it.
            if (this.Wizard.IsAtFirstPage)
            {
                return false;
            }

            return this.CurrentPage.CanDoPrevious;
        }

        /// <summary>
        /// Executes the next.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Current page can not be null</exception>
        internal void ExecuteNext()
        {
            if (this.CurrentPage == null)
            {
                throw new InvalidOperationException("Current page can not be null");
            }

            // The page can veto the move by returning false; then nothing leaves, moves or
            // activates.
            if (!this.CurrentPage.Next())
            {
                return;
            }

            // RightToLeft makes content slide in from the right when moving forward.
            this.SwitchPage(FlowDirection.RightToLeft, this.Wizard.MoveToNextPage);
        }

        /// <summary>
        /// Executes the previous.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Current page can not be null</exception>
        internal void ExecutePrevious()
        {
            if (this.CurrentPage == null)
            {
                throw new InvalidOperationException("Current page can not be null");
            }

            if (!this.CurrentPage.Previous())
            {
                return;
            }

            // LeftToRight reverses the slide when moving back.
            this.SwitchPage(FlowDirection.LeftToRight, this.Wizard.MoveToPreviousPage);
        }

        /// <summary>
        /// Determines whether this instance can do cancel.
        /// </summary>
        /// <returns><c>TRUE</c> if the cancel command can be executed, <c>FALSE</c> otherwise.</returns>
        private bool CanDoCancel()
        {
            if (this.CurrentPage == null)
            {
                return false;
            }

            return this.CurrentPage.CanDoCancel;
        }

        /// <summary>
        /// Determines whether this instance can finish.
        /// </summary>
        /// <returns><c>TRUE</c> if the finish command can be executed, <c>FALSE</c> otherwise.</returns>
        private bool CanFinish()
        {
            // Finishing is decided by the wizard, not by the current page of this view model.
            return this.Wizard.CanFinish;
        }

        /// <summary>
        /// Determines whether this wizard can navigate to the specified page.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this wizard can navigate to the specified page; otherwise, <c>false</c>.
        /// </returns>
        private bool CanNavigateToPage(object parameter)
        {
            var jumpEnabledPage = parameter as IJumpEnabledWizardPageViewModel;
            // Only pages that implement IJumpEnabledWizardPageViewModel and report CanBeJumped can
            // be targets; any other parameter, null included, disables the command.
            return jumpEnabledPage != null && jumpEnabledPage.CanBeJumped;
        }

        /// <summary>
        /// Cleans this instance up
        /// </summary>
        /// <param name="disposing">
        /// <c>TRUE</c> when the dispose method was called by the user,
        /// <c>FALSE</c> when the instance might be disposed by the garbage collector.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls have no further effect.
            if (this.disposed)
            {
                return;
            }

            // If disposing equals true, detach from the wizard's navigation requests.
            if (disposing)
            {
                if (this.Wizard is IWizardNavigation)
                {
                    ((IWizardNavigation)this.Wizard).NavigationRequest -= this.OnNavigationRequest;
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        private void DoCancel()
        {
            this.CurrentPage.OnCancel();
            // The view is closed with false on cancel and with true on a successful finish.
            this.View.Close(false);
        }

        /// <summary>
        /// Executes the finish command.
        /// </summary>
        private void ExecuteFinish()
        {
            // The dialog stays open when the page's Finish returns false.
            if (this.CurrentPage.Finish())
            {
                this.View.Close(true);
            }
        }

        /// <summary>
        /// Moves the wizard to the given jump enabled page.
        /// </summary>
        /// <param name="parameter">A value indicating the requested page to navigate.</param>
        private void ExecuteNavigateToPage(object parameter)
        {
            var wizardPage = parameter as IWizardPageViewModel;
            if (wizardPage == null)
            {
                // Thrown only when the command is executed directly with a wrong parameter;
                // through binding, CanNavigateToPage has already filtered such parameters.
                throw new ArgumentException("the given parameter is not a wizard page view model");
            }

            // Jumps reuse the navigation request path, so the dispatcher marshalling also applies
            // to them; a jump always slides forward, even to an earlier step.
            this.OnNavigationRequest(
                this.Wizard,
                new NavigationEventArgs(wizardPage, FlowDirection.RightToLeft));
        }

        /// <summary>
        /// Initializes the steps.
        /// </summary>
        /// <param name="wizard">The wizard.</param>
        private void LoadStepInfo(IWizard wizard)
        {
            if (wizard is IStepInfo)
            {
                // The steps are copied once at construction time, so steps the wizard adds later
                // are not shown.
                this.Steps = new ObservableCollection<IWizardPageViewModel>(((IStepInfo)wizard).Steps);
            }
            else
            {
                this.Steps = new ObservableCollection<IWizardPageViewModel>();
            }
        }

        /// <summary>
        /// Moves the wizard to the requested page to navigate.
        /// </summary>
        /// <param name="e">The <see cref="NavigationEventArgs" /> instance containing the event data.</param>
        /// <exception cref="System.InvalidOperationException">Current page can not be null</exception>
        private void MoveToInternal(NavigationEventArgs e)
        {
            if (this.CurrentPage == null)
            {
                throw new InvalidOperationException("Current page can not be null");
            }

            // Wizards without navigation support ignore the request silently.
            var navigationWizard = this.Wizard as IWizardNavigation;
            if (navigationWizard == null)
            {
                return;
            }

            this.SwitchPage(e.FlowDirection, () => navigationWizard.NavigateTo(e.RequestedPage));
        }

        /// <summary>
        /// Called when the page's <see cref="IWizardPageViewModel"/> did a navigation request.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NavigationEventArgs" /> instance containing the event data.</param>
        private void OnNavigationRequest(object sender, NavigationEventArgs e)
        {
            // The request may come from a worker thread; the page switch touches UI state, so it
            // runs on the dispatcher. Dispatcher is set only in OnLoaded, so a request raised
            // earlier throws.
            if (this.Dispatcher.CheckAccess())
            {
                this.MoveToInternal(e);
                return;
            }

            // Invoke blocks the caller until the switch has finished on the UI thread.
            this.Dispatcher.Invoke(new Action<NavigationEventArgs>(this.MoveToInternal), e);
        }

        /// <summary>
        /// Switches the page.
        /// </summary>
        /// <param name="flowDirection">The flow direction</param>
        /// <param name="moveToAction">The move to action.</param>
        private void SwitchPage(FlowDirection flowDirection, Action moveToAction)
        {
            // Direction is set before the views change, so the transition uses the new direction
            // for this switch.
            this.Direction = flowDirection;

            // The order is leave the old page, move, then activate the new page. The moveToAction
            // must change Wizard.CurrentPage, or the same page gets leave and then activate.
            this.Wizard.CurrentPage.OnLeave();
            moveToAction.Invoke();
            this.Wizard.CurrentPage.OnActivate();

            // The page and view are copied from the wizard last, so bindings only see the final
            // state.
            this.CurrentPage = this.Wizard.CurrentPage;
            this.CurrentView = this.Wizard.CurrentView;
        }
    }
}
