/*
 * Closes the solution held in the generation context and logs the step. When the context has no
 * solution, the action does nothing and throws nothing.
 */
using Landalia.Logging;
using Landalia.Projector.ActionsCore;

namespace Landalia.Projector.Actions.Actions
{
    internal class CloseSolutionAction : ICloseSolutionAction, IGeneratorAction
    {
        public void Execute(IGenerationContext context)
        {
            var solution = context.Get<Syritia.ObjectStore.Model.ISolution>();

            if (solution != null)
            {
                logger.Info("Closing solution");
                solution.Close();
            }
        }

        private readonly ILogger logger = LoggerFactory.GetLogger<CloseSolutionAction>();
    }
}
