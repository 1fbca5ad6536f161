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
    /// Interpreter for Statement<see cref="IKrlNode"/> AnalogInput and <see cref="AnalogInput"/>
    /// </summary>
    /// ************************************************************************
    [StatementType(typeof(AnalogInput), typeof(IKrlAnalogInput))]
    internal class AninOnOffInterpreter : StatementInterpreter
    {
        #region Fields

        /// --------------------------------------------------------------------
        /// <summary>
        /// Max count of processes that can be running in the same time.
        /// </summary>
        /// --------------------------------------------------------------------
        private readonly int maxConcurrentAnInOnStatements = 3;

        #endregion

        #region Public Methods and Operators

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// make the fow voltage available for input, either by permanent activation or cyclic polling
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
        /// Process the <see cref="AnalogInput"/>.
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
            if (step.Statement is AnalogInput analogInput)
            {
                var targetName = analogInput.Identifier.Name;
                // Signal is switched off for processing.
                if (analogInput.Switch == IoMode.Off)
                {
                    // OFF looks the signal up by the statement's identifier, while ON keys its
                    // task by the name taken from the expression, so both must name the same
                    // signal for OFF to end the task ON started.
                    if (!context.MemoryAccess.Contains(targetName))
                    {
                        throw InterpreterException.Unknown("Signal definition for signal'" + targetName + "' could not be found.");
                    }

                    // The passed callback writes 0.0 into the signal, so a switched-off input
                    // reads as zero.
                    context.CyclicTaskManager.StopCyclicTask(
                        typeof(AnalogInput),
                        targetName,
                        () => context.MemoryAccess.SetValue(targetName, 0.0, context.InterpreterRequester));
                }
                else
                {
                    var signalName = this.GetSignalName(analogInput);

                    // Tasks for this same signal are left out, so switching a running signal on
                    // again does not use up a slot. With the limit of 3: three other inputs
                    // running rejects a new fourth signal, but ON again for one of those three
                    // counts only two and passes.
                    var activeAninOnStatements = context.CyclicTaskManager.ActiveTasks.Where(x => x.StatementType == typeof(AnalogInput) && x.StatementId != signalName);
                    // Here the limit is checked before the signal's existence, so a full set of
                    // slots is reported even for an unknown signal.
                    if (activeAninOnStatements.Count() >= this.maxConcurrentAnInOnStatements)
                    {
                        throw new InterpreterException(new InterpreterError(
                                ErrorType.AllCyclicAnalogInputsAssigned,
                                string.Format(Resources.ExceedMaxConcurrentStatements, maxConcurrentAnInOnStatements, typeof(AnalogInput))));
                    }

                    // Check here if a signal with this name is available
                    if (!context.MemoryAccess.Contains(signalName))
                    {
                        throw InterpreterException.Unknown("Signal definition for signal'" + targetName + "' could not be found.");
                    }

                    // The type key must equal typeof(AnalogInput) as used by the count above and
                    // by StopCyclicTask, or the task would be neither counted nor stopped.
                    context.CyclicTaskManager.RunCyclicTask(
                        step.Statement.GetType(),
                        signalName,
                        () =>
                            {
                                // Created inside the callback, so every cycle evaluates the
                                // expression against current values.
                                var watchGalue = context.Evaluator.CreateEvaluation(analogInput.Expression, typeof(double));
                                watchGalue.TryGetValue(context, out var result);

                                context.MemoryAccess.SetValue(targetName, result, context.InterpreterRequester);
                            },
                        context.CancellationToken);
                }
            }

            // The statement completes as soon as the task is started or stopped; the cyclic work
            // goes on beside the program.
            return StatementProcessResult.CompletelyProcessed;
        }

        #endregion

        #region Methods

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Get signal name for the voltage request
        /// </summary>
        /// <param name="analogInput"> The analog input </param>
        /// <returns></returns>
        /// ------------------------------------------------------------------------------------------------
        private string GetSignalName(AnalogInput analogInput)
        {
            // Indexing assumes the expression's first operand has at least two operands, the
            // second being the signal reference.
            if (analogInput.Expression.Operands[0].Operands[1].TryGetIdentifierReference(out var signalNameReference))
            {
                return signalNameReference.Name;
            }

            throw InterpreterException.Unknown($"Signalname of '{analogInput}' could not be found.");
        }

        #endregion
    }
}
