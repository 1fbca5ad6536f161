/*
 * Counts merges and code generations over the analyzer's lifetime and, once enough time or
 * activity has built up, reports a result that asks for an application restart. A merge is counted
 * when the merge-state context changes to "done", and a generation when the transformation service
 * raises TransformationFinished. The result is a warning that turns into an error at higher
 * counts. Its one solution closes the open solution before restarting, and the result class
 * declares itself still available after the next analysis call.
 */
using System;
using System.Collections.Generic;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Properties;

namespace BelneVel.ProjectAnalysis.Analyzers
{
    using AFApplicationCore.Contracts;

    using JetBrains.Annotations;

    using Syritia.UIFramework;
    using BelneVel.ProjectAnalysis.Ioc;
    using BelneVel.TransformationService;
    using Atoms;

    public class OutOfMemoryAnalyzer : AnalyzerBase<ICell>
    {
        private const string MergeStateChangedContextName = "BelneVel.MergeStateChanged";

        private readonly IExtensionManager extensionManager;
        private readonly Syritia.Components.Command closeSolutionCommand;

        /// <summary>
        /// Measured from startTime, which is taken at construction, so the result appears three
        /// hours after this instance is created even with no merges or generations.
        /// </summary>
        private readonly TimeSpan graceTime = TimeSpan.FromHours(3);
        private readonly DateTime startTime = DateTime.Now;

        [InjectionConstructor]
        public OutOfMemoryAnalyzer(
            IExtensionManager extensionManager,
            IUIFramework2 uiFramework, ITransformationService transformationService,
            ISyritiaCommandManager commandManager)
        {
            this.extensionManager = extensionManager;
            // These handlers stay subscribed for the analyzer's lifetime, and nothing here resets
            // the counters.
            uiFramework.GetContext(MergeStateChangedContextName).ValueChanged += (sender, args) =>
            {
                if (args.NewValue as string == "done")
                {
                    MergeCount++;
                }
            };

            transformationService.TransformationFinished += (sender, args) => { CodeGenerationCount++; };

            // Null when the close-solution command is not registered; the restart then happens
            // without closing first.
            closeSolutionCommand = commandManager.Contains("BrisaLio.File.CloseSolution") ?
                                      commandManager.GetCommandInfo("BrisaLio.File.CloseSolution").Command : null;
        }

        /// <summary>
        /// A fixed name replaces the base-class default.
        /// </summary>
        public override string Name
        {
            get { return "OutOfMemoryAnalyzer"; }
        }

        internal int MergeCount { get; private set; }
        internal int CodeGenerationCount { get; private set; }

        public override IEnumerable<AnalyzerResult> Analyze(ICell cell)
        {
            if (this.ShouldShowResult())
            {
                OutOfMemoryAnalyzerResult result = new OutOfMemoryAnalyzerResult(
                    this,
                    "WorkVisualNeedsRestart",
                    this.GetAnalyzerResultType(),
                    Resources.WorkVisualNeedsRestart);
                result.Solutions.Add(
                    new Solution(
                        Resources.RestartApplication,
                        o =>
                        {
                            // Without the close command the solution goes straight to the restart.
                            if (this.closeSolutionCommand != null)
                            {
                                if ((this.closeSolutionCommand.GetCommandState(null)
                                     & Syritia.Components.CommandStates.Available)
                                    == Syritia.Components.CommandStates.Available)
                                {
                                    this.closeSolutionCommand.Execute(null);
                                }

                                // If the command is still available after running, the solution is
                                // taken as not closed, the restart is skipped and false is
                                // returned.
                                if ((this.closeSolutionCommand.GetCommandState(null)
                                     & Syritia.Components.CommandStates.Available)
                                    == Syritia.Components.CommandStates.Available)
                                {
                                    return false;
                                }
                            }

                            this.extensionManager.CloseApplication(restart: true);
                            return true;
                        },
                        null));
                yield return result;
            }
        }

        private bool ShouldShowResult()
        {
            // Any one condition is enough, e.g. 15 merges or 75 code generations, even within the
            // grace time.
            return DateTime.Now - this.startTime > this.graceTime ||
                   this.MergeCount >= MergeCountWarningLimt ||
                   this.CodeGenerationCount >= CodeGenerationCountWarningLimit;
        }

        private ResultType GetAnalyzerResultType()
        {
            const int LowValue = 15;
            const int HighValue = 75;
            // The extra margins are 1.5 and 7.5, so an error needs at least 17 merges or 83 code
            // generations; e.g. 16 merges stays a warning.
            if ((this.MergeCount >= MergeCountWarningLimt + (LowValue * 0.1)) ||
                (this.CodeGenerationCount >= CodeGenerationCountWarningLimit + (HighValue * 0.1)))
            {
                return ResultType.Error;
            }
            return ResultType.Warning;
        }

        private const int MergeCountWarningLimt = 15;
        private const int CodeGenerationCountWarningLimit = 75;


        /// <summary>
        /// Implements IFixedAnalyzerResult; StillAvailableAfterNextAnalyzeCall returns true
        /// unconditionally.
        /// </summary>
        internal class OutOfMemoryAnalyzerResult : AnalyzerResult, IFixedAnalyzerResult
        {
            public OutOfMemoryAnalyzerResult([NotNull] IProjectAnalyzer source, string id, ResultType type, [NotNull] string message) :
                base(source, id, type, message)
            {
            }

            public bool StillAvailableAfterNextAnalyzeCall()
            {
                return true;
            }
        }
    }
}
