namespace BelneVel.KrlInterpreter.Processing.Statements
{
    using System;
    using System.Linq;
    using Krl2.Contracts;
    using Krl2.ObjectModel;
    using BelneVel.KrlInterpreter.Cyclic;
    using BelneVel.KrlInterpreter.Exceptions;
    using BelneVel.KrlInterpreter.Memory;
    using BelneVel.KrlInterpreter.Stacks;
    using BelneVel.Krl2;
    using Properties;

    /// ************************************************************************
    /// <summary>
    /// Interpreter for Statement<see cref="IKrlNode"/> "ANOUT ON/OFF..."
    /// </summary>
    /// ************************************************************************
    [StatementType(typeof(AnalogOutput), typeof(IKrlAnalogOutput))]
    internal class AnoutOnOffInterpreter : StatementInterpreter
    {
        #region Fields

        /// --------------------------------------------------------------------
        /// <summary>
        /// Max count of ANOUT process that can be running in the same time.
        /// </summary>
        /// --------------------------------------------------------------------
        private readonly int maxConcurrentAnOutOnStatements = 4;

        #endregion

        #region Public Methods and Operators

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// make the fow voltage available for output, either by permanent activation or cyclic polling
        /// </summary>
        /// <remarks>
        /// Sets AdvanceRunStop true, because we always want to run some (continued) motion line beside this statement. 
        /// Otherwise the planner will pause between motion lines that belongs together.</remarks>
        /// ------------------------------------------------------------------------------------------------
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            base.InitializeStep(step);

            step.SetAdvanceRunStop(true);
        }

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Process the <see cref="AnalogOutput"/>.
        /// </summary>
        /// <remarks>
        /// The runtime state must be initialized already.
        /// </remarks>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <param name="context">
        /// The interpreter context.
        /// </param>
        /// <returns>
        /// The <see cref="StatementProcessResult"/>
        /// </returns>
        /// ------------------------------------------------------------------------------------------------
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // Any other statement type falls through and is reported as completely processed
            // without any effect.
            if (step.Statement is AnalogOutput analogOutput)
            {
                // Unlike the analog input, the signal is the statement's own identifier, so ON and
                // OFF key their task by the same name.
                var signalName = analogOutput.Identifier.Name;
                // Signal is switched off for processing.
                if (analogOutput.Switch == IoMode.Off)
                {
                    if (!context.MemoryAccess.Contains(signalName))
                    {
                        throw InterpreterException.Unknown("Signal definition for signal'" + signalName + "' could not be found.");
                    }

                    // The passed callback writes 0.0 into the signal, so a switched-off output
                    // reads as zero.
                    context.CyclicTaskManager.StopCyclicTask(
                        typeof(AnalogOutput),
                        signalName,
                        () => context.MemoryAccess.SetValue(signalName, 0.0, context.InterpreterRequester));
                }
                else
                {
                    // Check here if a signal with this name is available
                    if (!context.MemoryAccess.Contains(signalName))
                    {
                        throw InterpreterException.Unknown("Signal definition for signal'" + signalName + "' could not be found.");
                    }

                    // Existence is checked before the limit here. Tasks for this same signal are
                    // left out: with the limit of 4, a fifth distinct output is rejected, while ON
                    // again for one of the four running ones passes.
                    var activeAnoutOnStatements =
                        context.CyclicTaskManager.ActiveTasks.Where(x => x.StatementType == typeof(AnalogOutput) && x.StatementId !=  signalName);
                    if (activeAnoutOnStatements.Count() >= this.maxConcurrentAnOutOnStatements)
                    {
                        throw new InterpreterException(new InterpreterError(
                            ErrorType.AllAnalogFunctionsAssigned,
                            string.Format(Resources.ExceedMaxConcurrentStatements, maxConcurrentAnOutOnStatements, typeof(AnalogOutput))));
                    }

                    // The type key must equal typeof(AnalogOutput) as used by the count above and
                    // by StopCyclicTask, or the task would be neither counted nor stopped.
                    context.CyclicTaskManager.RunCyclicTask(
                        step.Statement.GetType(),
                        signalName,
                        () =>
                        {
                            var watchValue = context.Evaluator.CreateEvaluation(analogOutput.Expression, typeof(double));
                            watchValue.TryGetValue(context, out var result);
                            // Unboxing needs a boxed double; null or any other boxed type throws
                            // inside the cyclic callback.
                            var typedResult = (double)result;
                            context.MemoryAccess.SetValue(signalName, typedResult, context.InterpreterRequester);
                        },
                        context.CancellationToken);
                }
            }

            // The statement completes as soon as the task is started or stopped; the cyclic work
            // goes on beside the program.
            return StatementProcessResult.CompletelyProcessed;
        }

        #endregion
    }
}
