/*
 * Saves the context's solution and then runs the transformation service over the project. When
 * called from a thread other than the one owned by the given ISynchronizeInvoke, it marshals the
 * generation onto that thread. Progress events are relayed to the log while the transformation
 * runs. The handler is attached just before the run and detached in a finally block, so it is
 * removed whether generation succeeds or throws. Errors are logged and rethrown to the caller.
 */
using System;
using System.ComponentModel;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.TransformationService;

namespace Landalia.Projector.Actions.Actions
{
    internal class CodeGenerationAction : ICodeGenerationAction, IGeneratorAction
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<CodeGenerationAction>();

        private readonly ISynchronizeInvoke synchronizeInvoke;
        private readonly ITransformationService transformationService;

        public CodeGenerationAction(ITransformationService transformationService, ISynchronizeInvoke synchronizeInvoke)
        {
            if (transformationService == null)
            {
                throw new ArgumentNullException(nameof(transformationService));
            }

            if (synchronizeInvoke == null)
            {
                throw new ArgumentNullException(nameof(synchronizeInvoke));
            }

            this.transformationService = transformationService;
            this.synchronizeInvoke = synchronizeInvoke;
        }

        public void Execute(IGenerationContext context)
        {
            var solution = context.Get<Syritia.ObjectStore.Model.ISolution>();
            // A missing solution throws before anything is saved or generated.
            if (solution == null)
            {
                throw new MissingContextInformationException(typeof(Syritia.ObjectStore.Model.ISolution));
            }

            // The save completes on the calling thread before generation is dispatched.
            solution.Save();

            CodeGeneration();
        }

        private void CodeGeneration()
        {
            if (synchronizeInvoke.InvokeRequired)
            {
                // ISynchronizeInvoke.Invoke runs GenerateCode synchronously on the owning thread
                // and returns only after it finishes.
                synchronizeInvoke.Invoke(new Action(GenerateCode), null);
            }
            else
            {
                GenerateCode();
            }
        }

        /// <summary>
        /// Internal, so it can be called directly without the thread check in CodeGeneration.
        /// </summary>
        internal void GenerateCode()
        {
            try
            {
                logger.Info("Starting code generation");
                transformationService.ProgressChanged += OnTransformationServiceProgressChanged;
                transformationService.TransformProject();
            }
            catch (LocalizableException exc)
            {
                // For localizable exceptions only the message is logged; any other exception is
                // logged together with the exception object.
                logger.Error(exc.Message);
                throw;
            }
            catch (Exception exc)
            {
                logger.Error("Unknown error during code generation", exc);
                throw;
            }
            finally
            {
                // Unsubscribing here stops a later run from adding a second handler and logging
                // each progress message twice.
                transformationService.ProgressChanged -= OnTransformationServiceProgressChanged;
            }
        }

        private void OnTransformationServiceProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState may be null or any object; its string form is the message, and updates
            // with no message are dropped.
            var message = e.UserState?.ToString();
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            // D2 pads the percentage to at least two digits, e.g. 5 logs as 05% and 100 as 100%.
            logger.Info("{0:D2}%  {1}", e.ProgressPercentage, message);
        }
    }
}
