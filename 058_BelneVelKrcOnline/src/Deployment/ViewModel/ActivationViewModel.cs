/*
 * Each time the page is shown, its controller list is rebuilt from the targets the wizard reports
 * as deployed. Blacklisted targets start unselected and cannot be selected. The activate command
 * is enabled only while some entry is selected, and then activates the wizard's current project on
 * each selected entry in turn.
 */
namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using BelneVel.Contracts;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.OnlineServicesFacade;
    using Syritia.Components;

    /// <summary>
    ///     The last page of the deployment wizard: activates the deployed project on the controllers
    ///     it was deployed to, except those on the activation blacklist.
    /// </summary>
    [BelneVel.Controls.Wizard.Contracts.ViewType(typeof(View.ActivationView))]
    public class ActivationViewModel : DeploymentPageViewModel
    {
        private readonly ICredentialProvider credentialProvider;
        private ObservableCollection<SingleControllerActivationViewModel> controllersToActivate;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ActivationViewModel" /> class.
        /// </summary>
        public ActivationViewModel(ICommonResourceService2 resourceService, DeploymentWizard deploymentWizard, ICredentialProvider credentialProvider)
            : base(deploymentWizard)
        {
            this.ResourceService = resourceService;
            this.credentialProvider = credentialProvider;
            this.controllersToActivate = new ObservableCollection<SingleControllerActivationViewModel>();
            // The can-execute check reads the property, not the field, so it always sees the list
            // currently assigned through the setter.
            this.ActivateCommand = new RelayCommand(o => this.ActivateSelected(), o => this.ControllersToActivate.Any(c => c.IsSelected));
        }

        public ICommand ActivateCommand { get; }

        /// <summary>
        /// The base allows going back; this page always disables it.
        /// </summary>
        public override bool CanDoPrevious => false;

        /// <summary>
        /// Unlike the base, which allows finishing only on the wizard's last page, finishing is
        /// always allowed here.
        /// </summary>
        public override bool CanFinish => true;

        public ObservableCollection<SingleControllerActivationViewModel> ControllersToActivate
        {
            get
            {
                return this.controllersToActivate;
            }

            set
            {
                // A null assignment becomes an empty list, so the command check and
                // ActivateSelected never meet null.
                this.controllersToActivate = value ?? new ObservableCollection<SingleControllerActivationViewModel>();
                this.FirePropertyChanged(() => this.ControllersToActivate);
            }
        }

        /// <summary>
        ///     Activates the project on every selected controller.
        /// </summary>
        /// <returns>True when every selected controller activated it.</returns>
        public bool ActivateSelected()
        {
            var project = this.DeploymentWizard.CurrentProject;
            var ok = true;
            foreach (var controller in this.ControllersToActivate.Where(c => c.IsSelected))
            {
                // With &=, a failure does not stop the loop. For example, with three selected
                // controllers and the second failing, all three are tried and the result is false;
                // with none selected, the result is true.
                ok &= controller.Activate(project);
            }

            return ok;
        }

        /// <summary>Lists the wizard's deployed targets.</summary>
        public override void OnActivate()
        {
            // Clearing first keeps repeated visits to the page from duplicating entries.
            this.ControllersToActivate.Clear();
            foreach (var target in this.DeploymentWizard.DeployedTargets)
            {
                // A target without a controller is never checked and counts as not blacklisted.
                var blacklisted = target.Controller != null
                    && this.DeploymentWizard.ProjectActivationBlacklistService.IsBlacklisted(target.Controller, target.DeviceInfo);
                this.ControllersToActivate.Add(new SingleControllerActivationViewModel(target, blacklisted));
            }

            // Called after filling, so IsCurrentPage turns true only once the list is complete.
            base.OnActivate();
        }
    }
}
