/*
 * Fills a timer inline form's parameters from KRL code. A timer statement is either a TimerAction
 * call with one constant enumeration and two constant integers, or a constant boolean assigned to
 * $TIMER_STOP with a constant integer index. FromKrl takes the first such statement, sets
 * TimerBlending from the fold's provider, then dispatches by statement kind. For $TIMER_STOP
 * assignments the TimerVersion decides whether action and reset flag come straight from the
 * assigned value or are inferred from the parent fold comment and neighbouring statements.
 */
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.InlineForms
{
    public class TimerParameterImporter : DefaultKrlParameterImporter
    {
        /// <summary>
        /// Selects between direct mapping of $TIMER_STOP assignments and the fold-comment inference
        /// in ComputeTimerOnly.
        /// </summary>
        private readonly TimerVersion timerVersion;

        public TimerParameterImporter
        (
            [NotNull] IParameterContainer inlineForm,
            TimerVersion timerVersion
        ) : base(inlineForm)
        {
            this.timerVersion = timerVersion;
        }

        /// <summary>
        /// Null and statements other than calls or assignments are never timer statements; the two
        /// accepted kinds are checked by the private overloads.
        /// </summary>
        public static bool IsTimerStatement(IKrlStatement statement)
        {
            if (statement == null)
            {
                return false;
            }

            if (statement is IKrlCall call)
            {
                return IsTimerStatement(call);
            }

            return statement is IKrlAssignment assignment &&
                   IsTimerStatement(assignment);
        }

        public override void FromKrl(IEnumerable<IKrlStatement> statements)
        {
            // Reuses the sequence when it already is an array, and otherwise enumerates it once
            // for both the search and the fold check.
            IKrlStatement[] krlStatements = statements as IKrlStatement[] ?? statements.ToArray();
            // Only the first matching statement is imported; later timer statements are ignored.
            IKrlStatement statement = krlStatements.FirstOrDefault(IsTimerStatement);
            if (statement == null)
            {
                throw new System.InvalidOperationException("No timer statement found.");
            }

            // Blending is off only when the fold's IlfProvider names the no-blending timer
            // provider. This runs before the statement import, so ComputeTimerOnly can still
            // overwrite TimerBlending afterwards.
            bool timerBlending = !IsNoBlendingInlineFormFold(krlStatements);
            ImportParameter(
                "TimerBlending",
                () => timerBlending
            );

            ImportParametersFromStatement(statement);
        }

        protected virtual void ImportParametersFromStatement(IKrlStatement statement)
        {
            switch (statement)
            {
                case IKrlCall call:
                    ImportForCall(call);
                    break;

                case IKrlAssignment assignment:
                    ImportForAssignment(assignment);
                    break;

                default:
                    throw new System.InvalidOperationException(
                        $"Unexpected timer statement {statement?.GetType().Name ?? "null"}."
                    );
            }
        }

        private static bool IsNoBlendingInlineFormFold(IKrlStatement[] krlStatements)
        {
            // When TryGetParameters finds no parameters, the result is false and blending stays
            // on.
            return TryGetParameters(krlStatements, out var parameterDictionary) &&
                   parameterDictionary["IlfProvider"] == "belnevel.basistech.inlineforms.logics.noblendingtimer";
        }

        private static bool IsTimerStatement(IKrlCall call)
        {
            // The name match ignores case. A call that passes every check here has constant values
            // for the three Get...FromArguments helpers, so they do not throw for it.
            if (!"TimerAction".Equals(call.FunctionName, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if (call.Arguments.Count != 3)
            {
                return false;
            }

            if (!call.Arguments[0].TryGetConstantEnumeration(out _))
            {
                return false;
            }

            if (!call.Arguments[1].TryGetConstantInteger(out _))
            {
                return false;
            }

            if (!call.Arguments[2].TryGetConstantInteger(out _))
            {
                return false;
            }

            return true;
        }

        private static bool IsTimerStatement(IKrlAssignment assignment)
        {
            // A missing Indices collection and an empty one both yield null and reject the
            // assignment.
            IKrlAddition indice = assignment
                                  .IdReference
                                  .Indices?
                                  .FirstOrDefault();
            if (indice == null)
            {
                return false;
            }

            if (!indice.TryGetConstantInteger(out _))
            {
                return false;
            }

            if (!assignment.Expression.TryGetConstantBoolean(out _))
            {
                return false;
            }

            if (!"$TIMER_STOP".Equals(
                assignment.Identifier.Name,
                System.StringComparison.InvariantCultureIgnoreCase
            ))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prefixes '#' to the enumeration text of the first argument; throws when the argument is
        /// absent or not a constant enumeration.
        /// </summary>
        private static string GetActionFromArguments(IKrlCall call)
        {
            if (call.Arguments.Count > 0)
            {
                return call.Arguments[0].TryGetConstantEnumeration(out string action)
                    ? $"#{action}"
                    : throw new System.InvalidOperationException("Action argument is not a constant.");
            }

            throw new System.InvalidOperationException("Action argument is missing.");
        }

        private static int GetNumberFromArguments(IKrlCall call)
        {
            if (call.Arguments.Count > 1)
            {
                return call
                    .Arguments[1]
                    .TryGetConstantInteger(out int number)
                    ? number
                    : throw new System.InvalidOperationException("Number argument is not a constant.");
            }

            throw new System.InvalidOperationException("Number argument is missing.");
        }

        private static int GetTimerValueFromArguments(IKrlCall call)
        {
            if (call.Arguments.Count > 2)
            {
                return call
                    .Arguments[2]
                    .TryGetConstantInteger(out int timer)
                    ? timer
                    : throw new System.InvalidOperationException("Value argument is not a constant.");
            }

            throw new System.InvalidOperationException("Value argument is missing.");
        }

        /// <summary>
        /// A TimerAction call always imports the reset flag as true and the off-expert flag as
        /// false; action, number and value come from the three arguments, each read only if the
        /// form defines the matching parameter.
        /// </summary>
        private void ImportForCall(
            IKrlCall call
        )
        {
            ImportParameter(
                "TimerAction",
                () => GetActionFromArguments(call)
            );
            ImportParameter(
                "TimerOnResetFlag",
                () => true
            );
            ImportParameter(
                "TimerOffExpertFlag",
                () => false
            );
            ImportParameter(
                "TimerNumber",
                () => GetNumberFromArguments(call)
            );
            ImportParameter(
                "TimerValue",
                () => GetTimerValueFromArguments(call)
            );
        }

        private void ImportForAssignment(
            IKrlAssignment assignment
        )
        {
            if ("$TIMER_STOP".Equals(
                assignment.Identifier.Name,
                System.StringComparison.InvariantCultureIgnoreCase
            ))
            {
                ImportForTimerStopAssignement(assignment);
            }
            else
            {
                throw new System.InvalidOperationException(
                    $"Invalid timer assignment '{assignment.ToKrl()}'."
                );
            }
        }

        /// <summary>
        /// Assigning TRUE to $TIMER_STOP stops the timer, FALSE starts it. Example:
        /// $TIMER_STOP[3]=FALSE gives number 3 and startTimer true, so with direct mapping
        /// TimerAction is #TimerStart and both flags are false.
        /// </summary>
        private void ImportForTimerStopAssignement(IKrlAssignment assignment)
        {
            IKrlAddition addition = assignment
                .IdReference
                .Indices
                .FirstOrDefault();
            if (addition == null)
            {
                throw new System.InvalidOperationException(
                    $"Invalid timer assignment '{assignment.ToKrl()}'. Index not found."
                );
            }

            if (!addition.TryGetConstantInteger(out int number))
            {
                throw new System.InvalidOperationException(
                    $"Invalid timer assignment '{assignment.ToKrl()}'. Index not a constant."
                );
            }

            if (!assignment.Expression.TryGetConstantBoolean(out bool value))
            {
                throw new System.InvalidOperationException(
                    $"Invalid timer assignment '{assignment.ToKrl()}'. Expression is not a constant."
                );
            }

            bool startTimer = !value;
            // Direct mapping is used for the action-timer version and whenever there is no parent
            // fold, since ComputeTimerOnly reads ParentFold.Comment.
            if (timerVersion == TimerVersion.TimerWithActionTimer || assignment.ParentFold == null)
            {
                ImportParameter(
                    "TimerAction",
                    () => startTimer ? "#TimerStart" : "#TimerStop"
                );
                ImportParameter(
                    "TimerOnResetFlag",
                    () => !startTimer
                );
            }
            else
            {
                ComputeTimerOnly(assignment);
            }

            // Set on both paths: the off-expert flag is true exactly when the timer is stopped.
            ImportParameter(
                "TimerOffExpertFlag",
                () => !startTimer
            );
            ImportParameter(
                "TimerNumber",
                () => number
            );
        }

        /// <summary>
        /// Reset is true when the directly preceding statement assigns $TIMER (exact-case match);
        /// timeout and on/off come from whether the fold comment contains TIMEOUT or ON, both
        /// case-sensitive.
        /// </summary>
        private void ComputeTimerOnly(IKrlAssignment assignment)
        {
            bool isWaitSecInCode = false;
            var prev = assignment.Previous as IKrlAssignment;
            bool reset = prev != null && prev.Identifier.Name.Equals("$TIMER");

            bool isTimeout = assignment.ParentFold.Comment.Contains("TIMEOUT");
            bool isOn = assignment.ParentFold.Comment.Contains("ON");

            // With no preceding statement, reset and timeout are off and the wait-sec search is
            // skipped, which leaves blending on.
            if (assignment.Previous == null)
            {
                reset = false;
                isTimeout = false;
            }
            else
            {
                isWaitSecInCode = ComputeWaitSec(assignment);
            }
            
            // Timeout takes precedence, so a comment containing both TIMEOUT and ON yields
            // #Timeout.
            if (isTimeout)
            {
                ComputeTimeout(assignment);
            }
            else
            {
                ImportParameter(
                    "TimerAction",
                    () => isOn ? "#TimerStart" : "#TimerStop"
                );
            }

            ImportParameter(
                "TimerOnResetFlag",
                () => reset
            );

            // Overwrites the TimerBlending value set in FromKrl: blending is off whenever a WAIT
            // SEC statement occurs anywhere before the assignment.
            ImportParameter(
                "TimerBlending",
                () => !isWaitSecInCode
            );
        }

        /// <summary>
        /// Walks the Previous chain back to the first statement and returns true at the first
        /// wait-sec statement found; false when there is none.
        /// </summary>
        private static bool ComputeWaitSec(IKrlAssignment assignment)
        {
            bool isWaitSecInCode = assignment.Previous is BelneVel.Krl2.Contracts.IKrlWaitSecStatement;
            for (IKrlStatement previous = assignment.Previous; previous != null; previous = previous.Previous)
            {
                isWaitSecInCode = previous is BelneVel.Krl2.Contracts.IKrlWaitSecStatement;
                if (isWaitSecInCode)
                {
                    return true;
                }
            }

            return isWaitSecInCode;
        }

        /// <summary>
        /// A preceding assignment supplies TimerValue from its constant integer expression, for
        /// example 5000; -1 marks that the preceding statement is not an assignment.
        /// </summary>
        private void ComputeTimeout(IKrlAssignment assignment)
        {
            ImportParameter(
                "TimerAction",
                () => "#Timeout"
            );
            
            if (assignment.Previous is IKrlAssignment previous)
            {
                previous.Expression.TryGetConstantInteger(out int timeoutValue);
                ImportParameter(
                    "TimerValue",
                    () => timeoutValue
                );
            }
            else
            {
                ImportParameter(
                    "TimerValue",
                    () => -1
                );
            }
        }

        /// <summary>
        /// Missing parameters are skipped, and the selector runs only after the parameter is found,
        /// so a throwing value is never computed for a form without that parameter.
        /// </summary>
        private void ImportParameter<TValue>(string parameterIdentifier, System.Func<TValue> valueSelector)
        {
            var parameter = InlineForm.GetParameter(parameterIdentifier);
            if (parameter == null)
            {
                return;
            }

            parameter.Value = valueSelector();
        }
    }
}
