/*
 * Cancels the active update job on each selected target of the manager view while a modal progress
 * dialog with a cancel button is shown. GetCommandState enables the command only when there is a
 * selection and every selected target reports that its job can be cancelled. OnExecute takes a
 * snapshot of the selection and passes the closure built by GetCancelOperation to the progress
 * reporter's Execute. The closure works through the targets one at a time. A failure on one target
 * is logged through the message logger, and the loop then moves on to the next target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.Properties;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.Client;
using BelneVel.Update.Core;
using BelneVel.UpdateManager.Utils;
using BelneVel.WorkVisualCommonUI.Progress;
namespace BelneVel.UpdateManager.Commands
{
    public class CancelActiveJobCommand : TargetManagerCommand
    {
        /// <summary>
        /// Static trace output shared by all instances; it is written only for unexpected
        /// exceptions, next to the user-facing error.
        /// </summary>
        private static readonly IOutputWindow TraceLogger = OutputWindow.GetInstance("BelneVel.UpdateManager");
        private readonly IMessageLogger messageLogger;

        public CancelActiveJobCommand([NotNull] IUIFramework2 uiFramework, [NotNull] IMessageLogger messageLogger)
            : base(uiFramework)
        {
            this.messageLogger = messageLogger ?? throw new ArgumentNullException(nameof(messageLogger));
            OriginalName = "UpdateManager.CancelActiveJob";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The Any check is needed because All on an empty selection would return true and
            // enable the command with nothing to cancel.
            return ViewModel != null && ViewModel.SelectedTargets.Any()
                    && ViewModel.SelectedTargets.All(t => t.CanCancelActiveJob())
                      ? CommandStates.Enabled
                      : CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // ToArray takes a snapshot, so the loop is not affected if the selection changes while
            // the dialog runs.
            var selectedTargets = ViewModel?.SelectedTargets?.ToArray();

            if (selectedTargets == null)
            {
                return;
            }

            // Without a main UI parent no dialog is opened and nothing is cancelled.
            if (TheApplication.MainUIParent == null)
            {
                return;
            }

            var dialogSettings = new ProgressDialogSettings
                                   {
                                       IncludeHeaderTextInProgress = false,
                                       ShowCancelButton = true,
                                       ShowProgressBarIndeterminate = false
                                   };
            var progressReporter = new ModalProgressReporter(Resources.CancelUpdateJobProgressTitle, dialogSettings);
            progressReporter.Execute(GetCancelOperation(selectedTargets, progressReporter));
        }

        [SonarSuppression("S1309", "S3776")]
        private Func<IProgressReporter, ProgressResult> GetCancelOperation(
            IList<TargetViewModel> targets,
            IProgressReporter reporter)
        {
            // The closure ignores its own parameter and uses the captured reporter for both cancel
            // checks and progress.
            return r =>
                {
                    // Each target adds an equal share of the bar. With 4 targets, percent is 25.0.
                    // An empty list gives positive infinity, but the loop then never runs.
                    var percent = 100.0 / targets.Count;

                    for (var i = 0; i < targets.Count; i++)
                    {
                        var target = targets[i];

                        try
                        {
                            // Cancellation is checked before each target, so jobs already
                            // cancelled stay cancelled and the remaining targets are skipped.
                            if (reporter.Canceled)
                            {
                                return new ProgressResult { Cancelled = true };
                            }

                            // Progress is reported before the cancel call, so with 4 targets the
                            // third step shows 75 before its job is touched.
                            reporter.Progress(
                                (i + 1) * percent,
                                string.Format(Resources.CancelUpdateJobProcessTarget, target.DisplayName));

                            // For five or fewer targets, each step blocks for 200 ms, so 3 targets
                            // add about 600 ms. Larger batches run without the pause.
                            if (targets.Count <= 5)
                            {
                                Task.Delay(200).Wait();
                            }

                            target.CancelActiveJob();
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // Known failures map to their own message keys, each given the
                            // target's display name.
                            messageLogger.AddError("CancelJobUnauthorizedAccess", new[] { target.DisplayName });
                        }
                        catch (ServerNotFoundException)
                        {
                            messageLogger.AddError("CancelJobServerNotFound", new[] { target.DisplayName });
                        }
                        catch (UpdateJobNotFoundException)
                        {
                            messageLogger.AddError("CancelJobUpdateJobNotFound", new[] { target.DisplayName });
                        }
                        catch (Exception ex)
                        {
                            // Any other exception gets a generic user message, and only its
                            // message text goes to the trace output.
                            messageLogger.AddError("CancelJobUnknownError", new[] { target.DisplayName });
                            TraceLogger.Info("Unknown error while canceling the active update job on target {0}", target.DisplayName);
                            TraceLogger.Info(ex.Message);
                        }
                    }

                    // Reports cancelled if the user pressed cancel during the last target, after
                    // the final check inside the loop.
                    return new ProgressResult { Cancelled = reporter.Canceled };
                };
        }
    }
}
