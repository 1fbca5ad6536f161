using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.KrcOnline.Deployment;
using BelneVel.KrcOnline.Deployment.ActivationBlacklist;
using BelneVel.KrcOnline.Deployment.ValidationRules;
using BelneVel.KrcOnline.Deployment.ViewModel;
using BelneVel.KrcOnline.UI;
using BelneVel.KrcOnline.UI.Cards;
using BelneVel.Online;
using Moq;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// The deployment job through 058's own classes: the work flow of the deployment
    /// dialog and a validation rule. The activation stops at 060's binding set-up under Mono (README).
    /// </summary>
    public class DeploymentJobTests
    {
        [Fact]
        public void WorkflowLeadsFromCellSelectionToActivationAndFinishes()
        {
            var workflow = new DeploymentWorkFlow(null, new OnlineDevices(), null) { CurrentProjectInfo = Project() };
            workflow.Init();
            Assert.Equal(Card.SelectTargetCell, workflow.CurrentCard);

            var cards = new List<Card>();
            foreach (var command in new[] { DeploymentWorkflowCommand.Next, DeploymentWorkflowCommand.Next, DeploymentWorkflowCommand.Next, DeploymentWorkflowCommand.Activate })
            {
                workflow.DoCommand(command);
                cards.Add(workflow.CurrentCard);
            }

            Assert.Equal(new[] { Card.ConnectController, Card.DeploymentInfoCard, Card.GenerateCode, Card.ActivateTargetProject }, cards.ToArray());
            Assert.False(DeploymentWorkFlow.IsFinished);
            workflow.DoCommand(DeploymentWorkflowCommand.Finish);
            Assert.True(DeploymentWorkFlow.IsFinished);
        }

        [Fact]
        public void ActivationOnlyWorkflowSkipsCodeGeneration()
        {
            var workflow = new DeploymentWorkFlow(null, new OnlineDevices(), null)
            {
                Parameter = WorkFlowParameters.NoCodeGeneration | WorkFlowParameters.NoDeployment,
                CurrentTargetCell = new CellDescription("cell", "Cell", string.Empty),
                CurrentProjectInfo = Project(),
            };
            workflow.Init();
            Assert.Equal(Card.DeploymentInfoCard, workflow.CurrentCard);

            workflow.DoCommand(DeploymentWorkflowCommand.Next);
            Assert.Equal(Card.ActivateTargetProject, workflow.CurrentCard);
            Assert.True(workflow.ArePackagesAvailable());
        }

        [Fact]
        public void ControllersInTwoOnlineCellsConflict()
        {
            var rule = new MultipleCellsValidationRule();
            var sameCell = new List<KeyValuePair<IDeviceController, FullDeviceInfo>>
            {
                new KeyValuePair<IDeviceController, FullDeviceInfo>(null, new FullDeviceInfo("a", "cell1")),
                new KeyValuePair<IDeviceController, FullDeviceInfo>(null, new FullDeviceInfo("b", "cell1")),
            };
            var twoCells = new List<KeyValuePair<IDeviceController, FullDeviceInfo>>(sameCell)
            {
                new KeyValuePair<IDeviceController, FullDeviceInfo>(null, new FullDeviceInfo("c", "cell2")),
            };

            Assert.Empty(rule.Validate(sameCell));
            Assert.Equal(ConflictType.ControllersInDifferentCells, Assert.Single(rule.Validate(twoCells)).ConflictType);
        }

        /// <summary>
        /// The activation blacklist: a controller recorded for the project's controller is a conflict of the
        /// blacklist rule while it still runs the project it ran then; once it runs another project, or for
        /// another controller of the project, there is none. (Nothing in the repository records one yet: no
        /// caller of AddToBlackList.)
        /// </summary>
        [Fact]
        public void ABlacklistedControllerConflictsWhileItRunsTheSameProject()
        {
            var blacklist = new ProjectActivationBlacklistService();
            var rule = new ProjectActivationBlacklistValidationRule(blacklist);
            var controller = new Mock<IDeviceController>();
            controller.Setup(c => c.Identifier).Returns("KRC1");
            var other = new Mock<IDeviceController>();
            other.Setup(c => c.Identifier).Returns("KRC2");
            var device = new FullDeviceInfo("krc", "cell") { BaseAddress = "127.0.0.1", CurrentProjectId = "running" };

            blacklist.AddToBlackList(device, new ProjectInfo(Guid.NewGuid(), new BelneVel.Contracts.Version(1, 0, 0, 0)) { DeviceId = "KRC1" });

            Assert.Equal(ConflictType.ControllerBlacklisted, Assert.Single(rule.Validate(Pair(controller.Object, device))).ConflictType);
            Assert.Empty(rule.Validate(Pair(other.Object, device)));
            Assert.Empty(rule.Validate(Pair(controller.Object, new FullDeviceInfo("krc", "cell") { BaseAddress = "127.0.0.1", CurrentProjectId = "another" })));
        }

        /// <summary>
        /// The deployment's conflict check as 058's component registers it (the validator over every registered
        /// rule and the watched devices): the project's controller, assigned to a watched controller whose firmware
        /// has the same major and minor version but another build, gives the version conflict with the upgrade as its
        /// default resolution; resolving it takes the controller's version into the project, and the check then
        /// finds nothing. A controller without an address (not assigned) is not checked.
        /// </summary>
        [Fact]
        public void TheVersionConflictOfAnAssignedControllerIsResolvedByTheDefaultUpgrade()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            var store = new Syritia.Internal.ObjectStore.Model.ObjectStore();
            store.Solution.New(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wvs"));
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.FirmwareVersion = "8.5.1";
            controller.Identifier = "krc-1";
            controller.BaseAddress = "127.0.0.1";
            var unassigned = store.CreateDomainObject<IDeviceController>("KRC2");
            var watcher = new Mock<IDeviceWatcher>();
            watcher.Setup(w => w.GetDevice("krc-1")).Returns(new FullDeviceInfo("krc-1", "Cell A") { BaseAddress = "127.0.0.1", FirmwareVersion = "8.5.3" });

            var container = new BelneVel.CoreUtil.DependencyInjection.Container();
            container.Register<IValidationRule, MultipleCellsValidationRule>();
            container.Register<IValidationRule, DifferentVersionsValidationRule>();
            container.Register<IValidationRule, ProjectActivationBlacklistValidationRule>();
            container.Register<IProjectActivationBlacklistService, ProjectActivationBlacklistService>();
            container.Register<IDeploymentValidator, DeploymentConflictValidator>();
            container.Register<IDeviceWatcher>(c => watcher.Object);
            var validator = container.Resolve<IDeploymentValidator>();
            var targets = new[] { new DeviceControllerTarget(controller), new DeviceControllerTarget(unassigned) };

            var conflict = Assert.Single(validator.Validate(targets));
            Assert.Equal(ConflictType.ControllerVersionMismatch, conflict.ConflictType);
            Assert.Single(conflict.Resolutions, r => r.IsDefault).Resolve();
            Assert.Equal("8.5.3", controller.FirmwareVersion);
            Assert.Empty(validator.Validate(targets));
        }

        /// <summary>
        /// The controller name rule reads the project's firmware version as the other rules do: a version with a
        /// prefix ("V8.6.0") is 8.6.0, so a controller whose name differs from the robot's is a conflict, and the
        /// validation goes on.
        /// </summary>
        [Fact]
        public void AControllerNameConflictIsFoundForAFirmwareVersionWithAPrefix()
        {
            var controller = new Mock<IDeviceController>();
            controller.Setup(c => c.FirmwareVersion).Returns("V8.6.0");
            controller.Setup(c => c.DisplayName).Returns("KRC1");
            var rule = new ControllerNameIsRobotNameValidationRule(new Mock<IDeviceWatcher>().Object);

            var conflict = Assert.Single(rule.Validate(Pair(controller.Object, new FullDeviceInfo("krc", "cell") { Name = "Robot" })));
            Assert.Equal(ConflictType.ControllerNameMismatch, conflict.ConflictType);
        }

        /// <summary>
        /// A target whose deployment fails with several errors at once shows the failure text and passes the
        /// failure on.
        /// </summary>
        [Fact]
        public void ADeploymentFailingWithSeveralErrorsShowsTheFailure()
        {
            var target = new Mock<ITargetInfo>();
            target.As<ICanDeployConfiguration>()
                .Setup(t => t.Deploy(It.IsAny<ITargetProgress>(), It.IsAny<System.Threading.CancellationToken>()))
                .Throws(new AggregateException(new InvalidOperationException("first"), new InvalidOperationException("second")));
            var viewModel = new TargetDeploymentViewModel(target.Object);

            Assert.Throws<AggregateException>(() => viewModel.Deploy(System.Threading.CancellationToken.None));
            Assert.Equal(BelneVel.KrcOnline.Properties.Resources.TargetDeploymentFailed, viewModel.ProgressText);
        }

        private static List<KeyValuePair<IDeviceController, FullDeviceInfo>> Pair(IDeviceController controller, FullDeviceInfo device) =>
            new List<KeyValuePair<IDeviceController, FullDeviceInfo>> { new KeyValuePair<IDeviceController, FullDeviceInfo>(controller, device) };

        private static ProjectInfo Project() => new ProjectInfo(Guid.NewGuid(), new BelneVel.Contracts.Version(1, 0, 0, 0));

        private sealed class OnlineDevices : IOnlineDevices
        {
            private CellDescription cell;

            public IDeviceWatcher AllDeviceWatcher => null;

            public ProjectDescription CurrentProject => new ProjectDescription(Project(), new List<IDeviceController>(), this.cell);

            public DeviceInfo GetKnownTargetInfo(IDeviceController device) => null;

            public CellDescriptionCollection GetTargetCells() => new CellDescriptionCollection();

            public FullDeviceInfo GetTargetDevice(IDeviceController device) => null;

            public DeviceInfoCollection GetTargetDevices() => new DeviceInfoCollection();

            public DeviceInfoCollection GetTargetDevices(string cellID) => new DeviceInfoCollection();

            public bool IsOnline(IDeviceController device) => false;

            public bool IsOnline(DeviceInfo device) => false;

            public DeviceInfo Refresh(DeviceInfo deviceInfo) => deviceInfo;

            public void SetDeviceInfo(DeviceInfo target, CellDescription cell)
            {
            }

            public void SetDeviceInfo(DeviceInfo target, CellDescription cell, string name, string description)
            {
            }

            public bool SetKnownTargetInfo(IDeviceController device, DeviceInfo info) => false;

            public void SetTargetCell(CellDescription newCell) => this.cell = newCell;
        }
    }
}
