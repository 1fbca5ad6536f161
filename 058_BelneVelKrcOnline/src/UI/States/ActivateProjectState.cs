namespace BelneVel.KrcOnline.UI.States
{
    using System.Linq;
    using BelneVel.Contracts.Activation;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.KrcOnline.UI.Cards;
    using BelneVel.OnlineServicesFacade;

    /// <summary>
    /// Activates the work flow's project on the controllers of the target cell.
    /// </summary>
    public class ActivateProjectState : State
    {
        public override void DoWork(DeploymentWorkFlow workflow, CardBase card)
        {
            var targets = workflow.GetCurrentTargets().OfType<FullDeviceInfo>().ToList();
            using (var facade = new ProjectActivationFacade(workflow.CurrentProjectInfo, targets))
            {
                foreach (var device in targets)
                {
                    card.ReportProgress(0, new ActivateCardState(new ReportActivationState { Device = device, State = new PackageState(ProjectState.Activation) }));
                }

                facade.Activate();
                foreach (var device in targets)
                {
                    card.ReportProgress(100, new ActivateCardState(new ReportActivationState { Device = device, State = new PackageState(facade.State) }));
                }
            }
        }
    }
}
