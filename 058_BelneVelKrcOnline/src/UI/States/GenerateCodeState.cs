namespace BelneVel.KrcOnline.UI.States
{
    using System.Linq;
    using BelneVel.KrcOnline.UI.Cards;

    /// <summary>
    /// Generates the code of the project's controllers that are assigned to the target cell.
    /// </summary>
    public class GenerateCodeState : State
    {
        public override void DoWork(DeploymentWorkFlow workflow, CardBase card)
        {
            if (workflow.CodeGeneration == null || (workflow.Parameter & WorkFlowParameters.NoCodeGeneration) != 0)
            {
                card.ReportProgress(100, new CardState());
                return;
            }

            var controllers = workflow.OnlineDevices.CurrentProject.DeviceControllers
                .Where(controller => workflow.OnlineDevices.GetKnownTargetInfo(controller) != null)
                .ToList();
            System.ComponentModel.ProgressChangedEventHandler progress = (sender, e) => card.ReportProgress(e.ProgressPercentage, new CardState());
            workflow.CodeGeneration.ProgressChanged += progress;
            try
            {
                workflow.CodeGeneration.TransformProject(controllers, false);
            }
            finally
            {
                workflow.CodeGeneration.ProgressChanged -= progress;
            }

            workflow.HasCodeGenerated = !card.CancellationPending;
            card.ReportProgress(100, new CardState());
        }
    }
}
