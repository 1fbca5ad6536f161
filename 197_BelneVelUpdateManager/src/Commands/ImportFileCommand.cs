/*
 * Imports target connection infos chosen through a file dialog into the current rollout and
 * reports the entries that could not be added. OnExecute gets the candidates from the dialog and,
 * only in the rollout manager, passes them to AddTargetsToRollout. That method uses
 * GetAddableTargets to split them into new targets and rejected ones, adds the new ones, and logs
 * the rest through the message logger. GetCommandState always enables the command in the update
 * monitor, and in the rollout manager only while the rollout accepts targets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Commands
{
    public class ImportFileCommand : Command
    {
        private readonly IImportFileDialog importFileDialog;
        private readonly ICommandMediator mediator;

        [NotNull]
        private readonly IMessageLogger messageLogger;

        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(ImportFileCommand));

        public ImportFileCommand(ICommandMediator mediator, [NotNull] IImportFileDialog importFileDialog,
            [NotNull] IMessageLogger messageLogger)
        {
            if (mediator == null)
                throw new ArgumentNullException(nameof(mediator));
            if (importFileDialog == null)
                throw new ArgumentNullException(nameof(importFileDialog));
            this.messageLogger =
                messageLogger ?? throw new ArgumentNullException(nameof(messageLogger));

            this.mediator = mediator;
            this.importFileDialog = importFileDialog;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (mediator.IsUpdateMonitor())
                return CommandStates.Executable;
            if (mediator.IsRolloutManager())
            {
                var rollout = mediator.GetRollout();
                if (rollout != null && rollout.CanAddTargets())
                    return CommandStates.Executable;
            }

            return CommandStates.Disabled;
        }

        private void AddTargetsToRollout(IRollout rollout, IEnumerable<TargetConnectionInfo> candidates)
        {
            var addableTargets = GetAddableTargets(rollout, candidates, out var notAddableTargets);
            try
            {
                rollout.AddTargets(addableTargets);

                if (notAddableTargets.Any())
                {
                    // More than 50 rejected targets give one summary error with the count: 51
                    // gives a single message carrying 51, while 3 give three messages, each naming
                    // a target by DisplayName.
                    if (notAddableTargets.Count > 50)
                    {
                        messageLogger.AddError("DuplicateTargetManyErrors", notAddableTargets.Count);
                        return;
                    }

                    foreach (var notAddableTarget in notAddableTargets)
                    {
                        messageLogger.AddError("DuplicateTargetError", notAddableTarget.DisplayName);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, from AddTargets or from the logging, goes to the trace log at
                // info level and reaches the user as one generic error. If AddTargets threw, the
                // rejected targets are not listed.
                logger.Info("Error while adding rollout targets");
                logger.Info(e.ToString());
                messageLogger.AddError("UnknownErrorWhileAddingTargets");
            }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // A false result from the dialog, such as a cancel, ends the command with no changes.
            if (!importFileDialog.TryGetConnectionInfos(out var targets))
                return;

            if (mediator.IsRolloutManager())
            {
                AddTargetsToRollout(mediator.GetRollout(), targets);
            }
        }

        private static IEnumerable<TargetConnectionInfo> GetAddableTargets(
            IRollout rollout,
            IEnumerable<TargetConnectionInfo> candidates, out IList<TargetConnectionInfo> notAddableTargets)
        {
            // A null target list from the rollout is treated as empty.
            var currentTargets = rollout.GetTargets() ?? new Collection<IRolloutTarget>();
            var ret = new HashSet<TargetConnectionInfo>();

            notAddableTargets = new List<TargetConnectionInfo>(currentTargets.Count);

            foreach (var connectionInfo in candidates)
            {
                // A candidate is rejected if it repeats one already accepted from this import or
                // matches a target already in the rollout. The first occurrence wins: candidates
                // A, B, A with B already present give addable {A} and rejected [B, A].
                if (ret.Contains(connectionInfo) || currentTargets.Any(t => t.ConnectionInfo == connectionInfo))
                {
                    notAddableTargets.Add(connectionInfo);
                    continue;
                }

                ret.Add(connectionInfo);
            }

            // Returned as a HashSet, so AddTargets is not guaranteed to receive the targets in
            // import order.
            return ret;
        }
    }
}
