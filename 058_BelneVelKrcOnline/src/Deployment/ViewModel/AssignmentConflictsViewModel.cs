namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BelneVel.Contracts.Discovery;
    using BelneVel.Controls.Wizard.Contracts;

    /// <summary>
    ///     The page listing the conflicts between the targets to deploy and the online controllers
    ///     they are assigned to; leaving it forward applies each conflict's chosen resolution.
    /// </summary>
    [ViewType(typeof(View.AssignmentConflictsView))]
    public class AssignmentConflictsViewModel : DeploymentPageViewModel
    {
        private readonly IDeviceWatcher deviceWatcher;
        private readonly IDeploymentValidator validator;

        /// <summary>
        ///     Initializes a new instance of the <see cref="AssignmentConflictsViewModel" /> class.
        /// </summary>
        /// <param name="validator">The deployment validator.</param>
        /// <param name="deviceWatcher">The watcher of all devices.</param>
        /// <param name="wizard">The wizard.</param>
        public AssignmentConflictsViewModel(IDeploymentValidator validator, IDeviceWatcher deviceWatcher, IWizard wizard)
            : base(wizard)
        {
            this.validator = validator;
            this.deviceWatcher = deviceWatcher;
            this.Conflicts = new ObservableCollection<DeploymentConflict>();
        }

        /// <summary>Gets the conflicts found by the last check.</summary>
        public ObservableCollection<DeploymentConflict> Conflicts { get; }

        /// <summary>
        ///     Checks the wizard's targets to deploy.
        /// </summary>
        /// <returns>True when at least one conflict was found.</returns>
        public bool HasConflicts()
        {
            this.Conflicts.Clear();
            if (this.validator == null || this.DeploymentWizard == null)
            {
                return false;
            }

            var targets = this.DeploymentWizard.TargetsToDeploy.Select(target => target.TargetInfo).Where(info => info != null);
            foreach (var conflict in this.validator.Validate(targets, this.deviceWatcher))
            {
                this.Conflicts.Add(conflict);
            }

            this.FirePropertyChanged(() => this.Conflicts);
            return this.Conflicts.Count > 0;
        }

        /// <summary>
        ///     Applies the default resolution of each conflict.
        /// </summary>
        /// <returns>Whether the wizard may move on.</returns>
        public override bool Next()
        {
            foreach (var conflict in this.Conflicts.ToList())
            {
                conflict.Resolutions.FirstOrDefault(resolution => resolution.IsDefault)?.Resolve();
            }

            return base.Next();
        }
    }
}
