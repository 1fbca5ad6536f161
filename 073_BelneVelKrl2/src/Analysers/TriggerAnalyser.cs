/*
 * Checks KRL trigger statements in source and sub files. Every statement of each function is
 * walked recursively through statement holders. Each trigger found has its delay, distance, path
 * and priority checked in that order, followed by the call it triggers. Constant delay, distance
 * and priority values are range-checked and reported as InvalidTriggerDefinition. Non-constant
 * delay and distance expressions, path expressions and the trigger call are searched for calls,
 * and any call resolving to a function in a non-hidden file is reported as HiddenModuleOnly. Both
 * suppression flags are read once per file into a SourceFileInfo that is passed down every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Finders;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Analyser for triggers that checks delay, distance and priority values and
    /// reports calls to functions outside of hidden modules.
    /// </summary>
    public class TriggerAnalyser : BackgroundFileAnalyser
    {
        internal const string HiddenModuleOnly = "HiddenModuleOnly";
        internal const string InvalidTriggerDefinition = "InvalidTriggerDefinition";

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerAnalyser"/> class.
        /// </summary>
        public TriggerAnalyser()
        {
            // Both IDs default to Error.
            this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
            {
                {InvalidTriggerDefinition, AnalyserResultType.Error},
                {HiddenModuleOnly, AnalyserResultType.Error}
            };
        }

        /// <summary>
        /// Gets the default result types.
        /// </summary>
        public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        /// <summary>
        /// Gets the type of the analyser.
        /// </summary>
        /// <returns>The FileTypes enum value for this analyser.</returns>
        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }

        /// <summary>
        /// Returns a new instance of the IAnalyser implementation.
        /// </summary>
        public override object Clone()
        {
            return new TriggerAnalyser();
        }

        /// <summary>
        /// Builds a result spanning the node from its start column to its end column, and formats
        /// the message's placeholder with the node's KRL text.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        internal void AddResult(IKrlNode node, string id, string message)
        {
            var result = new AnalyserResult(this, id)
            {
                Line = node.Line,
                Column = node.Column,
                Message = string.Format(message, node.ToKrl()),
                Length = node.EndColumn - node.Column,
                Path = node.GetPath(),
                Node = node
            };

            this.AddResult(result);
        }

        /// <summary>
        /// Analysis implementation for source files.
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            // Suppression is read once here, before any function is walked, so every check in this
            // file sees the same flags.
            var fileInfo = this.CreateFileInfo();
            foreach (var function in sourceFile.GetFunctions())
            {
                this.AnalyseFunction(function, fileInfo);
            }
        }

        private void AnalyseDelay(Trigger trigger, SourceFileInfo fileInfo)
        {
            var delayExpression = trigger.DelayExpression;
            if (delayExpression == null)
            {
                return;
            }

            // Only a constant delay is range-checked: 1000 passes and 1000.5 is reported. A
            // non-constant delay is searched for calls instead.
            if (delayExpression.TryGetConstantDouble(out var numberValue))
            {
                if (numberValue > 1000 && !fileInfo.InvalidTriggerDefinitionSuppressed)
                {
                    this.AddResult(delayExpression, InvalidTriggerDefinition, AnalyserResources.DelayBiggerThanAllowed);
                }
            }
            else
            {
                this.EnsureOnlyHiddenCalls(delayExpression, fileInfo);
            }
        }

        private void AnalyseDistance(Trigger trigger, SourceFileInfo fileInfo)
        {
            if (trigger.Distance == null)
            {
                return;
            }

            if (trigger.Distance.TryGetConstantInteger(out var distanceNumber))
            {
                // A constant distance must be 0 or 1; any other constant is reported. A
                // non-constant distance is searched for calls instead.
                if (distanceNumber != 0 && distanceNumber != 1 && !fileInfo.InvalidTriggerDefinitionSuppressed)
                {
                    this.AddResult(trigger.Distance, InvalidTriggerDefinition, AnalyserResources.OnlyOneAndZeroAllowedInDistance);
                }
            }
            else
            {
                this.EnsureOnlyHiddenCalls(trigger.Distance, fileInfo);
            }

            // Whatever the value, any trigger that has a distance and is also marked OnStart is
            // reported at the distance expression. Such a trigger can therefore get two results at
            // the same node.
            if (!fileInfo.InvalidTriggerDefinitionSuppressed && trigger.OnStart)
            {
                this.AddResult(trigger.Distance, InvalidTriggerDefinition, AnalyserResources.NoOnStartAtDistance);
            }
        }

        private void AnalyseFunction(IKrlFunction function, SourceFileInfo fileInfo)
        {
            foreach (var statement in function.Statements)
            {
                this.AnalyzeStatement(statement, fileInfo);
            }
        }

        private void AnalysePath(Trigger trigger, SourceFileInfo fileInfo)
        {
            if (trigger.PathExpression == null)
            {
                return;
            }

            // Checked here as well as in EnsureCalledFunctionIsHidden, so the path's terms are not
            // collected at all when the check is suppressed.
            if (fileInfo.HiddenModuleOnlySuppressed)
            {
                return;
            }

            var calls = trigger.PathExpression.GetAllTerms(true).OfType<IKrlCall>();
            foreach (var call in calls)
            {
                this.EnsureCalledFunctionIsHidden(call, fileInfo);
            }
        }

        private void AnalysePriority(IKrlTrigger trigger, SourceFileInfo fileInfo)
        {
            if (trigger?.PrioExpression == null)
            {
                return;
            }

            var constantValue = trigger.PrioExpression.TryGetConstantInteger(out var result);
            if (!constantValue)
            {
                return;
            }

            // Because && binds tighter than ||, this passes -1, 1 and 2 with no further check.
            // Every other constant, including 0 and 3, goes on to ResolvePrioRanges, and a
            // non-constant priority is not checked at all.
            if (result == -1 || result > 0 && result < 3)
            {
                return;
            }

            this.ResolvePrioRanges(trigger.PrioExpression, result, fileInfo);
        }

        private void AnalyzeStatement(IKrlStatement statement, SourceFileInfo fileInfo)
        {
            // A trigger is checked but not descended into. Any other statement holder is walked,
            // so nested triggers are found at any depth.
            if (statement is Trigger triggerStmt)
            {
                this.AnalyzeTrigger(triggerStmt, fileInfo);
                return;
            }

            if (statement is IStatementHolder containerStmt)
            {
                foreach (var stmt in containerStmt.GetStatements())
                {
                    this.AnalyzeStatement(stmt, fileInfo);
                }
            }
        }

        private void AnalyzeTrigger(Trigger trigger, SourceFileInfo fileInfo)
        {
            this.AnalyseDelay(trigger, fileInfo);

            this.AnalyseDistance(trigger, fileInfo);

            this.AnalysePath(trigger, fileInfo);

            this.AnalysePriority(trigger, fileInfo);

            // WHEN {condition} DO {call}
            if (trigger.Call != null && !fileInfo.HiddenModuleOnlySuppressed)
            {
                // Without this step, only calls inside the delay, distance and path expressions
                // would be checked.
                this.EnsureCalledFunctionIsHidden(trigger.Call, fileInfo);
            }
        }

        private SourceFileInfo CreateFileInfo()
        {
            var fileInfo = new SourceFileInfo
            {
                InvalidTriggerDefinitionSuppressed = this.IsSuppressed(InvalidTriggerDefinition),
                HiddenModuleOnlySuppressed = this.IsSuppressed(HiddenModuleOnly)
            };
            return fileInfo;
        }

        private void EnsureCalledFunctionIsHidden(IKrlCall call, SourceFileInfo fileInfo)
        {
            if (fileInfo.HiddenModuleOnlySuppressed)
            {
                return;
            }

            // A call that does not resolve, or whose function's parent is not a file, produces
            // nothing. Only a resolved function in a file that is not hidden yields a result.
            var calledFunction = call.GetCalledFunction();
            if (calledFunction?.Parent is IKrlFile file && !file.IsHidden())
            {
                var result = new AnalyserResult(this, HiddenModuleOnly)
                {
                    Line = call.Line,
                    Column = call.Column,
                    Message = string.Format(AnalyserResources.OnlyHiddenModuleAllowed, call.ToKrl()),
                    Length = call.EndColumn - call.Column,
                    Path = call.GetPath(),
                    Node = call
                };

                this.AddResult(result);
            }
        }

        private void EnsureOnlyHiddenCalls(IKrlAddition addition, SourceFileInfo fileInfo)
        {
            if (fileInfo.HiddenModuleOnlySuppressed)
            {
                return;
            }

            // Every call among the expression's terms is checked, so one expression can yield
            // several results.
            var calls = addition.GetAllTerms().OfType<IKrlCall>();
            foreach (var call in calls)
            {
                this.EnsureCalledFunctionIsHidden(call, fileInfo);
            }
        }

        /// <summary>
        /// Sorts priorities other than -1, 1 and 2. Values 4 to 39 and 81 to 128 pass, while 40 to
        /// 80 are reported with the message suggesting -1. Everything else, for example 0, 3, -5 or
        /// 200, is reported as invalid. No report is made when InvalidTriggerDefinition is
        /// suppressed.
        /// </summary>
        private void ResolvePrioRanges(IKrlAddition triggerPrioExpression, int result, SourceFileInfo fileInfo)
        {
            if (result >= 4 && result <= 39)
            {
                return;
            }

            if (result > 39 && result <= 80)
            {
                if (!fileInfo.InvalidTriggerDefinitionSuppressed)
                {
                    this.AddResult(triggerPrioExpression, InvalidTriggerDefinition, AnalyserResources.TriggerPrioShouldBeNegOne);
                }

                return;
            }

            if (result > 80 && result <= 128)
            {
                return;
            }

            if (!fileInfo.InvalidTriggerDefinitionSuppressed)
            {
                this.AddResult(triggerPrioExpression, InvalidTriggerDefinition, AnalyserResources.PrioNotValid);
            }
        }

        /// <summary>
        /// Per-file snapshot of the two suppression flags, created by CreateFileInfo.
        /// </summary>
        private class SourceFileInfo
        {
            public bool HiddenModuleOnlySuppressed { get; set; }

            public bool InvalidTriggerDefinitionSuppressed { get; set; }
        }
    }
}
