using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.KrcOnline.Deployment;
using BelneVel.KrcOnline.Deployment.ValidationRules;
using BelneVel.KrcOnline.Deployment.ViewModel;
using BelneVel.KrcOnline.UI;
using BelneVel.KrcOnline.UI.Cards;
using BelneVel.Online;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// The deployment job (issue 19) through 058's own classes: the work flow of the deployment
    /// dialog, a validation rule, and the activation, which stops at 060's binding set-up under Mono.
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

        [Fact]
        public void ActivationStopsAtTheNetTcpBindingUnderMono()
        {
            // Mono's NetTcpBinding has no ReliableSession object, so 060's activation facade
            // cannot set up its channel: the activation of the deployed project ends in Error.
            var device = new FullDeviceInfo("krc", "cell") { BaseAddress = "127.0.0.1" };
            var activation = new SingleControllerActivationViewModel(new DeployedTarget(null, device), false);

            Assert.False(activation.Activate(Project()));
            Assert.Equal(BelneVel.AtomsServices.Interfaces.Deployment.TargetState.Error, activation.State);
            Assert.False(string.IsNullOrEmpty(activation.ErrorText));
        }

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
