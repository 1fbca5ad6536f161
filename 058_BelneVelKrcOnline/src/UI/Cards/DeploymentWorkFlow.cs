namespace BelneVel.KrcOnline.UI.Cards
{
    using System;
    using System.IO;
    using System.Linq;
    using Syritia.Components;
    using Syritia.UIFramework;
    using BelneVel.Atoms.Device;
    using BelneVel.Contracts;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.KrcOnline.UI.States;
    using BelneVel.Online;
    using BelneVel.TransformationService;

    /// <summary>
    /// The work flow of the deployment dialog: which card is shown, the target cell and project,
    /// and the commands the cards finish with.
    /// </summary>
    public class DeploymentWorkFlow
    {
        private const string MergeCommandName = "CellConfiguration.GetLatestVersion";

        public DeploymentWorkFlow(IServiceProvider serviceProvider, IOnlineDevices onlineDevices, ITransformationService codeGeneration)
        {
            this.ServiceProvider = serviceProvider;
            this.OnlineDevices = onlineDevices;
            this.CodeGeneration = codeGeneration;
            this.OnlineMessageLog = new MessageLogger("Online", "BelneVel.KrcOnline.Common");
            this.OnlineDebugLog = new DebugLogger("BelneVel.Online", 0, System.Diagnostics.TraceEventType.Information, "Deployment Workflow:", -1);
            this.TemporaryDirectory = Path.Combine(Path.GetTempPath(), "KrcOnlineDeployment", Guid.NewGuid().ToString("N"));
        }

        /// <summary>Gets a value indicating whether the last work flow ended (finished or cancelled).</summary>
        public static bool IsFinished { get; private set; }

        public ITransformationService CodeGeneration { get; }

        public Card CurrentCard { get; private set; }

        public ProjectInfo CurrentProjectInfo { get; set; }

        public CellDescription CurrentTargetCell { get; set; }

        /// <summary>Gets or sets a value indicating whether the code of the project was generated in this work flow.</summary>
        public bool HasCodeGenerated { get; set; }

        public DebugLogger OnlineDebugLog { get; }

        public IOnlineDevices OnlineDevices { get; }

        public MessageLogger OnlineMessageLog { get; }

        public WorkFlowParameters Parameter { get; set; }

        public IServiceProvider ServiceProvider { get; }

        /// <summary>Gets the folder for the files the work flow writes (removed when the dialog closes).</summary>
        public string TemporaryDirectory { get; }

        public bool ArePackagesAvailable()
        {
            if ((this.Parameter & WorkFlowParameters.NoCodeGeneration) != 0)
            {
                return this.CurrentProjectInfo != null;
            }

            return this.HasCodeGenerated;
        }

        /// <summary>
        /// A merge is demanded when a target controller holds a project other than the one deployed
        /// (the controller's project was changed online since it was deployed).
        /// </summary>
        public bool CheckDemandSolutionMerge()
        {
            if (this.CurrentProjectInfo == null)
            {
                return false;
            }

            return this.GetCurrentTargets().OfType<FullDeviceInfo>()
                .Any(device => device.CurrentProjectId != null && string.Equals(device.CurrentProjectId, this.CurrentProjectInfo.ProjectId.ToString(), StringComparison.OrdinalIgnoreCase)
                    && !Equals(device.CurrentProjectVersion?.ToString(), this.CurrentProjectInfo.Version?.ToString()));
        }

        public void DoCommand(DeploymentWorkflowCommand command)
        {
            switch (command)
            {
                case DeploymentWorkflowCommand.Cancel:
                case DeploymentWorkflowCommand.Finish:
                    this.SetCard(Card.None);
                    IsFinished = true;
                    return;
                case DeploymentWorkflowCommand.ChangeCell:
                    this.SetCard(Card.SelectTargetCell);
                    return;
                case DeploymentWorkflowCommand.ChangeMapping:
                    this.SetCard(Card.ConnectController);
                    return;
                case DeploymentWorkflowCommand.Activate:
                    this.SetCard(Card.ActivateTargetProject);
                    return;
                case DeploymentWorkflowCommand.Show:
                    if (Directory.Exists(this.TemporaryDirectory))
                    {
                        System.Diagnostics.Process.Start(this.TemporaryDirectory);
                    }

                    return;
            }

            // Next
            switch (this.CurrentCard)
            {
                case Card.SelectTargetCell:
                    this.SetCard(Card.ConnectController);
                    break;
                case Card.ConnectController:
                    this.SetCard(Card.DeploymentInfoCard);
                    break;
                case Card.DeploymentInfoCard:
                    this.SetCard((this.Parameter & WorkFlowParameters.NoDeployment) != 0 ? Card.ActivateTargetProject : Card.GenerateCode);
                    break;
                case Card.GenerateCode:
                    if ((this.Parameter & WorkFlowParameters.NoActivation) != 0)
                    {
                        this.DoCommand(DeploymentWorkflowCommand.Finish);
                    }
                    else
                    {
                        this.SetCard(Card.ActivateTargetProject);
                    }

                    break;
                default:
                    this.DoCommand(DeploymentWorkflowCommand.Finish);
                    break;
            }
        }

        public DeviceInfoCollection GetCurrentTargets()
        {
            return this.OnlineDevices.GetTargetDevices(this.CurrentTargetCell?.Id);
        }

        public IDeviceController GetDeviceController(FullDeviceInfo device)
        {
            return this.OnlineDevices.CurrentProject.DeviceControllers
                .FirstOrDefault(controller => this.OnlineDevices.GetKnownTargetInfo(controller)?.Id == device.Id);
        }

        public void Init()
        {
            IsFinished = false;
            this.HasCodeGenerated = false;
            if (this.CurrentTargetCell == null)
            {
                this.SetCard(Card.SelectTargetCell);
            }
            else
            {
                this.OnlineDevices.SetTargetCell(this.CurrentTargetCell);
                this.SetCard(Card.DeploymentInfoCard);
            }
        }

        public bool IsProjectFromSolution()
        {
            var solutionProject = this.OnlineDevices.CurrentProject?.Info;
            return solutionProject != null && this.CurrentProjectInfo != null && solutionProject.ProjectId == this.CurrentProjectInfo.ProjectId;
        }

        public void OpenMergeEditor()
        {
            var commandManager = this.ServiceProvider?.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
            if (commandManager == null || !commandManager.Contains(MergeCommandName))
            {
                this.OnlineMessageLog.AddWarning("KrcOnline.WarningComponentNotReady");
                return;
            }

            var commandInfo = commandManager.GetCommandInfo(MergeCommandName);
            foreach (var controller in this.OnlineDevices.CurrentProject.DeviceControllers)
            {
                commandInfo.Command.Execute(null, controller);
            }
        }

        public void RemoveTemporaryFiles()
        {
            if (Directory.Exists(this.TemporaryDirectory))
            {
                Directory.Delete(this.TemporaryDirectory, true);
            }
        }

        /// <summary>
        /// A device fits a controller when its type is the controller's and its firmware has the
        /// controller's major version.
        /// </summary>
        public bool ValidateTarget(IDeviceController controller, FullDeviceInfo device)
        {
            if (controller == null || device == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(controller.ControllerType) && !string.IsNullOrEmpty(device.Type)
                && !string.Equals(controller.ControllerType, device.Type, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return string.IsNullOrEmpty(controller.FirmwareVersion) || string.IsNullOrEmpty(device.FirmwareVersion)
                || MajorVersion(controller.FirmwareVersion) == MajorVersion(device.FirmwareVersion);
        }

        private static string MajorVersion(string version)
        {
            var text = version.TrimStart('V', 'v');
            var end = text.IndexOf('.');
            return end < 0 ? text : text.Substring(0, end);
        }

        private void SetCard(Card card)
        {
            this.CurrentCard = card;
            State.Current = State.For(card);
        }
    }
}
