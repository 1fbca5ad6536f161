/*
 * Drives a multi-page deployment wizard whose pages are view models assigned through properties,
 * and each page setter gives its page a back-reference to this wizard. CurrentPage is the one
 * piece of navigation state. The MoveTo methods and NavigateTo change it directly, while
 * NavigateToNextPage and NavigateToPreviousPage only raise NavigationRequest with the computed
 * target. GetNextPage and GetPreviousPage skip pages depending on conflicts, whether code was
 * generated, whether controllers were deployed and whether any inspection plans exist. CurrentView
 * fetches the view for the current page and binds it to that page.
 */
namespace BelneVel.KrcOnline.Deployment
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;

    using JetBrains.Annotations;

    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices.Interfaces.Deployment;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.Contracts;
    using BelneVel.Controls;
    using BelneVel.Controls.TransitonPanel;
    using BelneVel.Controls.Wizard;
    using BelneVel.Controls.Wizard.Contracts;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
    using BelneVel.KrcOnline.Deployment.ActivationBlacklist;
    using BelneVel.KrcOnline.Deployment.ViewModel;
    using BelneVel.KrcOnline.Properties;
    using BelneVel.Online;

    public class DeploymentWizard : INavigationWizard
    {
        /// <summary>
        /// Queried in Pages to decide whether the inspection-plan page takes part in the wizard.
        /// </summary>
        private readonly ICodeGenerationInspectionPlanProvider codeGenerationInspectionPlanProvider;

        private ActivationViewModel activationPage;

        private TargetAssignmentViewModel assignmentPage;

        private CodegenerationViewModel codegenerationPage;

        private AssignmentConflictsViewModel conflictsPage;

        private ProjectInfo currentProject;

        private DeploymentInfoViewModel deploymentInfoPage;

        private RunInspectionPlanViewModel runInspectionPlanPage;

        private IWizardViewManager viewManager;

        /// <summary>
        /// Backing field for CanStart, written only through that property's private setter.
        /// </summary>
        private bool canStart;

        public DeploymentWizard(
            [NotNull] IOnlineDevices onlineDevices,
            [NotNull] IProjectActivationBlacklistService projectActivationBlacklistService,
            [NotNull] ICodeGenerationInspectionPlanProvider codeGenerationInspectionPlanProvider)
        {
            // Each dependency is checked when the wizard is built, so a missing service fails here
            // rather than later during navigation.
            if (onlineDevices == null)
            {
                throw new ArgumentNullException("onlineDevices");
            }

            if (projectActivationBlacklistService == null)
            {
                throw new ArgumentNullException("projectActivationBlacklistService");
            }

            if (codeGenerationInspectionPlanProvider == null)
            {
                throw new ArgumentNullException("codeGenerationInspectionPlanProvider");
            }

            this.codeGenerationInspectionPlanProvider = codeGenerationInspectionPlanProvider;

            this.OnlineDevices = onlineDevices;
            this.ProjectActivationBlacklistService = projectActivationBlacklistService;

            this.DeployedTargets = new List<DeployedTarget>();

            // The title starts with the embedding application's name and falls back to the product
            // name when that is null, giving "<name> <wizard title resource>".
            this.WizardTitle = $"{TheApplication.EmbeddingApplication ?? TheApplication.ProductName} {Resources.DeploymentWizardTitle}";

            this.Transition = Transitions.DodgingLeft;
        }

        public event EventHandler<NavigationEventArgs> NavigationRequest;

        /// <summary>
        /// Delegates to the current page, so it throws until a page has been chosen by StartWith or
        /// navigation.
        /// </summary>
        public bool CanFinish => this.CurrentPage.CanFinish;

        public bool CanStart
        {
            get
            {
                return canStart;
            }

            [UsedImplicitly]
            private set
            {
                canStart = value;
            }
        }

        public IWizardPageViewModel CurrentPage { get; private set; }

        public System.Windows.FrameworkElement CurrentView
        {
            get
            {
                // Each read asks the view manager again and sets DataContext to the current page,
                // so the returned view is bound to the page being shown.
                var view = this.ViewManager.GetView(this.CurrentPage);
                view.DataContext = this.CurrentPage;
                return view;
            }
        }

        /// <summary>
        /// Also counts as the first page when no assignment page has been set.
        /// </summary>
        public bool IsAtFirstPage => this.AssignmentPage == null || this.AssignmentPage.Equals(this.CurrentPage);

        public bool IsAtLastPage => this.ActivationPage == null || this.ActivationPage.Equals(this.CurrentPage);

        /// <summary>
        /// A fixed number, independent of Steps, which holds up to six pages depending on which are
        /// set and whether inspection plans exist.
        /// </summary>
        public int PageCount => 5;

        public Action<Message> ShowMessage { get; set; }

        public Func<Window, bool?> ShowDialog { get; set; }

        public Transitions Transition { get; private set; }

        public string WizardTitle { get; set; }

        /// <summary>
        /// Changes the page directly and raises no NavigationRequest.
        /// </summary>
        public void MoveToNextPage()
        {
            this.CurrentPage = this.GetNextPage();
        }

        public void MoveToPreviousPage()
        {
            this.CurrentPage = this.GetPreviousPage();
        }

        public void NavigateTo(IWizardPageViewModel requestedPage)
        {
            this.CurrentPage = requestedPage;
        }

        /// <summary>
        /// Only raises NavigationRequest with the computed page; CurrentPage stays as it is until
        /// something else sets it.
        /// </summary>
        public void NavigateToNextPage()
        {
            this.RequestNavigation(this.GetNextPage());
        }

        public void NavigateToPreviousPage()
        {
            this.RequestNavigation(this.GetPreviousPage());
        }

        public IWizardPageViewModel CurrentStep => this.CurrentPage;

        /// <summary>
        /// Rebuilt on each read, so the inspection plan provider is queried again every time.
        /// </summary>
        public IList<IWizardPageViewModel> Steps => this.Pages().ToList();

        /// <summary>
        /// Each page setter links the page back to this wizard, so the page can reach the wizard's
        /// shared state; null is stored without linking.
        /// </summary>
        [Dependency]
        public ActivationViewModel ActivationPage
        {
            get
            {
                return this.activationPage;
            }

            set
            {
                this.activationPage = value;
                if (this.activationPage != null)
                {
                    this.activationPage.DeploymentWizard = this;
                }
            }
        }

        public TargetAssignmentViewModel AssignmentPage
        {
            get
            {
                return this.assignmentPage;
            }

            set
            {
                this.assignmentPage = value;
                if (this.assignmentPage != null)
                {
                    this.assignmentPage.DeploymentWizard = this;
                }
            }
        }

        public IAtomsServices AtomsServices { get; set; }

        public bool AutoNextEnabled { get; set; }

        /// <summary>
        /// Returns a new list of the assignment page's controllers that are flagged for deployment.
        /// It returns an empty list when the assignment page or its controller list is null.
        /// </summary>
        public IList<ITargetViewModel> TargetsToDeploy => this.AssignmentPage?.ControllersToAssign?.Where(x => x.IsSelectedForDeployment).ToList() ?? new List<ITargetViewModel>();

        public ProjectInfo CurrentProject
        {
            get
            {
                // Caches the online devices' current project info on first read. Setting null
                // makes the next read fetch it again.
                return this.currentProject ?? (this.currentProject = this.OnlineDevices.CurrentProject.Info);
            }

            set
            {
                this.currentProject = value;
            }
        }

        public IList<DeployedTarget> DeployedTargets { get; set; }

        public IOnlineDevices OnlineDevices { get; private set; }

        public IProjectActivationBlacklistService ProjectActivationBlacklistService { get; set; }

        public IWizardViewManager ViewManager
        {
            get
            {
                // On first use with none assigned, creates a default attribute-based view manager
                // over a new container.
                return this.viewManager ?? (this.viewManager = new AttributeViewManager(new Container()));
            }

            set
            {
                this.viewManager = value;
            }
        }

        [Dependency]
        protected CodegenerationViewModel CodegenerationPage
        {
            get
            {
                return this.codegenerationPage;
            }

            set
            {
                this.codegenerationPage = value;
                if (this.codegenerationPage != null)
                {
                    this.codegenerationPage.DeploymentWizard = this;
                }
            }
        }

        [Dependency]
        protected AssignmentConflictsViewModel ConflictsPage
        {
            get
            {
                return this.conflictsPage;
            }

            set
            {
                this.conflictsPage = value;
                if (this.conflictsPage != null)
                {
                    this.conflictsPage.DeploymentWizard = this;
                }
            }
        }

        [Dependency]
        protected DeploymentInfoViewModel DeploymentInfoPage
        {
            get
            {
                return this.deploymentInfoPage;
            }

            set
            {
                this.deploymentInfoPage = value;
                if (this.deploymentInfoPage != null)
                {
                    this.deploymentInfoPage.DeploymentWizard = this;
                }
            }
        }

        [Dependency]
        protected RunInspectionPlanViewModel RunInspectionPlanPage
        {
            get
            {
                return this.runInspectionPlanPage;
            }

            set
            {
                this.runInspectionPlanPage = value;
                if (this.runInspectionPlanPage != null)
                {
                    this.runInspectionPlanPage.DeploymentWizard = this;
                }
            }
        }

        /// <summary>
        /// Selects the starting page by its view-model type; a type that matches none of them
        /// leaves CurrentPage unchanged. The checks are separate ifs, but a type can match only
        /// one.
        /// </summary>
        public void StartWith(Type type)
        {
            if (type == typeof(TargetAssignmentViewModel))
            {
                this.CurrentPage = this.AssignmentPage;
            }

            if (type == typeof(AssignmentConflictsViewModel))
            {
                this.CurrentPage = this.ConflictsPage;
            }

            if (type == typeof(CodegenerationViewModel))
            {
                this.CurrentPage = this.CodegenerationPage;
            }

            if (type == typeof(RunInspectionPlanViewModel))
            {
                this.CurrentPage = this.RunInspectionPlanPage;
            }

            if (type == typeof(DeploymentInfoViewModel))
            {
                this.CurrentPage = this.DeploymentInfoPage;
            }

            if (type == typeof(ActivationViewModel))
            {
                this.CurrentPage = this.ActivationPage;
            }
        }

        /// <summary>
        /// The full forward path is Assignment, Conflicts, Codegeneration, RunInspectionPlan,
        /// DeploymentInfo, Activation, and pages whose work is already done are skipped.
        /// CurrentPage and the compared pages must be set, or the Equals and flag calls throw. Any
        /// page not listed, including Activation itself, leads to Activation. Example: from the
        /// assignment page with no conflicts and code already generated, the next page is
        /// DeploymentInfo.
        /// </summary>
        private IWizardPageViewModel GetNextPage()
        {
            if (CurrentPage.Equals(AssignmentPage))
            {
                // Conflicts are shown first. Without conflicts, code generation is skipped once
                // code has been generated.
                return ConflictsPage.HasConflicts() ? ConflictsPage :
                    !CodegenerationPage.CodeGenerated ? CodegenerationPage : DeploymentInfoPage;
            }

            if (CurrentPage.Equals(CodegenerationPage))
            {
                // The inspection page is chosen only when Pages yields it, that is when it is set
                // and the provider returns at least one plan. Otherwise deployment info is skipped
                // if the controllers are already deployed.
                return Pages().Any(p => p == RunInspectionPlanPage) ? RunInspectionPlanPage :
                    !DeploymentInfoPage.ControllersDeployed ? DeploymentInfoPage : ActivationPage;
            }

            if (CurrentPage.Equals(ConflictsPage))
            {
                return !CodegenerationPage.CodeGenerated ? CodegenerationPage : DeploymentInfoPage;
            }

            if (CurrentPage.Equals(RunInspectionPlanPage))
            {
                return !DeploymentInfoPage.ControllersDeployed ? DeploymentInfoPage : ActivationPage;
            }

            if (CurrentPage.Equals(DeploymentInfoPage))
            {
                return ActivationPage;
            }

            return ActivationPage;
        }

        /// <summary>
        /// Going back never lands on the inspection or activation page: any page not listed here,
        /// including those two, returns to the assignment page.
        /// </summary>
        private IWizardPageViewModel GetPreviousPage()
        {
            if (CurrentPage.Equals(ConflictsPage))
            {
                return AssignmentPage;
            }

            if (CurrentPage.Equals(CodegenerationPage))
            {
                return ConflictsPage.HasConflicts() ? ConflictsPage : AssignmentPage;
            }

            if (CurrentPage.Equals(DeploymentInfoPage))
            {
                // Example: with code generated and no conflicts, going back from deployment info
                // jumps straight to the assignment page.
                return !CodegenerationPage.CodeGenerated ? CodegenerationPage : ConflictsPage.HasConflicts() ? ConflictsPage : AssignmentPage;
            }

            return AssignmentPage;
        }

        /// <summary>
        /// Yields the pages that have been set, in wizard order. The inspection page is included
        /// only when the provider reports at least one plan at its default paths, and that check
        /// runs on each enumeration.
        /// </summary>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private IEnumerable<IWizardPageViewModel> Pages()
        {
            if (AssignmentPage != null)
            {
                yield return AssignmentPage;
            }

            if (ConflictsPage != null)
            {
                yield return ConflictsPage;
            }

            if (CodegenerationPage != null)
            {
                yield return CodegenerationPage;
            }

            if (RunInspectionPlanPage != null && codeGenerationInspectionPlanProvider.GetCodeGenerationInspectionPlansByDefaultPaths().ToList().Any())
            {
                yield return RunInspectionPlanPage;
            }

            if (DeploymentInfoPage != null)
            {
                yield return DeploymentInfoPage;
            }

            if (ActivationPage != null)
            {
                yield return ActivationPage;
            }
        }

        private void RequestNavigation(IWizardPageViewModel pageToNavigateTo)
        {
            // Every request carries RightToLeft as its flow direction, for backward as well as
            // forward navigation.
            this.NavigationRequest?.Invoke(this, new NavigationEventArgs(pageToNavigateTo, System.Windows.FlowDirection.RightToLeft));
        }
    }
}
