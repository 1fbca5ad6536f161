namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using System;
    using System.Collections.Generic;
    using BelneVel.AtomsServices.Interfaces.Deployment;
    using BelneVel.Common.ViewModel;
    using BelneVel.Contracts;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.OnlineServicesFacade;

    /// <summary>
    ///     The activation of the deployed project on one controller.
    /// </summary>
    public class SingleControllerActivationViewModel : PropertyChangedNotifier
    {
        private string errorText;
        private bool isSelected;
        private TargetState state;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SingleControllerActivationViewModel" /> class.
        /// </summary>
        /// <param name="target">The controller the project was deployed to.</param>
        /// <param name="isBlacklisted">Whether the project must not be activated on it.</param>
        public SingleControllerActivationViewModel(DeployedTarget target, bool isBlacklisted)
        {
            this.Target = target;
            this.IsBlacklisted = isBlacklisted;
            this.isSelected = !isBlacklisted;
            this.state = TargetState.None;
        }

        public string ErrorText
        {
            get
            {
                return this.errorText;
            }

            private set
            {
                this.errorText = value;
                this.FirePropertyChanged(() => this.ErrorText);
            }
        }

        public bool IsBlacklisted { get; }

        /// <summary>Gets or sets a value indicating whether the project is to be activated on the controller.</summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value && !this.IsBlacklisted;
                this.FirePropertyChanged(() => this.IsSelected);
            }
        }

        public string Name => this.Target.ControllerName();

        public TargetState State
        {
            get
            {
                return this.state;
            }

            private set
            {
                this.state = value;
                this.FirePropertyChanged(() => this.State);
            }
        }

        public DeployedTarget Target { get; }

        /// <summary>
        ///     Activates the project on the controller.
        /// </summary>
        /// <param name="project">The deployed project.</param>
        /// <returns>True when the controller reports the project active.</returns>
        public bool Activate(ProjectInfo project)
        {
            if (!this.IsSelected)
            {
                return false;
            }

            this.State = TargetState.Busy;
            this.ErrorText = null;
            try
            {
                using (var facade = new ProjectActivationFacade(project, new List<FullDeviceInfo> { this.Target.DeviceInfo }))
                {
                    facade.Activate();
                    var ok = facade.State == ProjectState.Active && facade.Errors.Count == 0;
                    this.State = ok ? TargetState.Ok : TargetState.Error;
                    if (!ok && facade.Errors.Count > 0)
                    {
                        this.ErrorText = facade.Errors[0].Message;
                    }

                    return ok;
                }
            }
            catch (Exception exception)
            {
                this.ErrorText = exception.Message;
                this.State = TargetState.Error;
                return false;
            }
        }
    }
}
