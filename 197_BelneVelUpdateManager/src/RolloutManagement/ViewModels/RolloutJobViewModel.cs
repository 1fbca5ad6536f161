using JetBrains.Annotations;
using BelneVel.Update.Client;
using BelneVel.Update.Core;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.MainWindow.ViewModel.ResultFileWriter;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// The update job a rollout started on one controller; its result files are written to the rollout's folder.
    /// </summary>
    public class RolloutJobViewModel : UpdateManagerJobViewModel
    {
        public RolloutJobViewModel(
            IUpdateJob job,
            IUpdateClient client,
            IDispatcher dispatcher,
            [NotNull] IResultFileWriter resultFileWriter,
            [NotNull] IResultWriterStrategy resultWriterStrategy,
            string controllerIdentifier)
            : base(job, client, dispatcher, resultFileWriter, resultWriterStrategy)
        {
            ControllerIdentifier = controllerIdentifier;
        }

        /// <summary>
        /// Name of the controller the job runs on.
        /// </summary>
        public string ControllerIdentifier { get; }
    }
}
