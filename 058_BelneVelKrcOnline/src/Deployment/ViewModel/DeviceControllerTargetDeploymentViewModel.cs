namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using System;
    using System.Threading;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.Deployment;
    using BelneVel.Contracts.Deployment;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.KrcOnline.Properties;
    using BelneVel.OnlineServicesFacade;

    /// <summary>
    ///     Deployment of the generated package of one controller of the project to the online
    ///     controller it is assigned to.
    /// </summary>
    public class DeviceControllerTargetDeploymentViewModel : NotifyPropertyChanged, ITargetDeploymentViewModel
    {
        private readonly ICredentialProvider credentialProvider;
        private readonly PackageInfo package;
        private bool isOnline;
        private string progressText;
        private double progressValue;
        private TargetState state;

        public DeviceControllerTargetDeploymentViewModel(IDeviceController deviceController, PackageInfo package, FullDeviceInfo deviceInfo, ICredentialProvider credentialProvider)
        {
            this.DeviceController = deviceController;
            this.package = package;
            this.DeviceInfo = deviceInfo;
            this.credentialProvider = credentialProvider;
            this.progressText = Resources.DeployingProject;
        }

        public IDeviceController DeviceController { get; }

        public FullDeviceInfo DeviceInfo { get; }

        /// <summary>Gets or sets a value indicating whether the controller answered.</summary>
        public bool IsOnline
        {
            get => this.isOnline;
            set
            {
                this.isOnline = value;
                this.FirePropertyChanged(() => this.IsOnline);
            }
        }

        public string LastError { get; private set; }

        /// <summary>Gets a value indicating whether the last <see cref="Deploy"/> uploaded the package.</summary>
        public bool ControllerDeployed { get; private set; }

        /// <summary>Gets or sets the callback told the upload's percentage and progress text.</summary>
        public Action<int, string> ProgressChanged { get; set; }

        public string ProgressText
        {
            get => this.progressText;
            set
            {
                this.progressText = value;
                this.FirePropertyChanged(() => this.ProgressText);
            }
        }

        public double ProgressValue
        {
            get => this.progressValue;
            set
            {
                this.progressValue = value;
                this.FirePropertyChanged(() => this.ProgressValue);
            }
        }

        public TargetState State
        {
            get => this.state;
            private set
            {
                this.state = value;
                this.FirePropertyChanged(() => this.State);
            }
        }

        public string TargetAddress => this.DeviceInfo?.BaseAddress;

        public object TargetImage => null;

        public string TargetName => this.DeviceController.DisplayName;

        /// <summary>
        ///     Uploads the controller's package to the controller.
        /// </summary>
        public void Deploy(CancellationToken cancellationToken)
        {
            this.State = TargetState.Busy;
            try
            {
                if (this.package == null || this.DeviceInfo == null)
                {
                    throw new InvalidOperationException(Resources.TargetDeploymentFailed);
                }

                cancellationToken.ThrowIfCancellationRequested();
                this.ControllerDeployed = false;
                using (var facade = new DeploymentFacade(this.DeviceInfo, this.credentialProvider))
                {
                    facade.ProgressChanged += (sender, e) =>
                    {
                        this.ProgressValue = e.ProgressPercentage;
                        this.ProgressChanged?.Invoke(e.ProgressPercentage, this.ProgressText);
                    };
                    facade.UploadPackage(this.package);
                }

                this.ControllerDeployed = true;
                this.State = TargetState.Success;
            }
            catch (Exception exception)
            {
                this.LastError = exception.Message;
                this.ProgressText = exception is OperationCanceledException ? exception.Message : Resources.TargetDeploymentFailed;
                this.State = TargetState.Failure;
                throw;
            }
            finally
            {
                this.ProgressValue = 100d;
            }
        }
    }
}
