/*
 * Expands the selected rows in whichever view is active: update targets from the manager view
 * model in the monitor, or rollout targets supplied by the mediator in the rollout manager. In the
 * monitor, any selection enables the command. In the rollout view, at least one selected target
 * must report CanExpand. When it runs, only targets that allow expansion are opened on the rollout
 * side.
 */
using System;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.Utils;
namespace BelneVel.UpdateManager.Commands
{
    [SonarSuppression("S1309", "DuplicatedBlocks")]
    public class ExpandSelectionCommand : TargetManagerCommand
    {
        private readonly ICommandMediator commandMediator;

        public ExpandSelectionCommand([NotNull] IUIFramework2 uiFramework, [NotNull] ICommandMediator commandMediator)
            : base(uiFramework)
        {
            if (commandMediator == null)
            {
                throw new ArgumentNullException(nameof(commandMediator));
            }

            this.commandMediator = commandMediator;
            OriginalName = "UpdateManager.ExpandSelection";
        }

        [SonarSuppression("S1309", "S1066")]
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // In the monitor view the command is enabled for any selection, even when every row is
            // already expanded.
            if (commandMediator.IsUpdateMonitor()
                && ViewModel != null
                && ViewModel.SelectedTargets.Any())
            {
                return CommandStates.Enabled;
            }

            if (commandMediator.IsRolloutManager())
            {
                // The mediator's selection is materialised once so both checks see the same items.
                var rolloutTargets = commandMediator.GetSelectedRolloutTargets().ToList();
                if (rolloutTargets.Any() && rolloutTargets.Any(t => t.CanExpand))
                {
                    return CommandStates.Enabled;
                }
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (commandMediator.IsUpdateMonitor())
            {
                // A missing view model or selection returns from the whole method, which also
                // skips the rollout block.
                var selectedTargets = ViewModel?.SelectedTargets?.ToArray();

                if (selectedTargets == null)
                {
                    return;
                }

                foreach (var target in selectedTargets)
                {
                    target.IsExpanded = true;
                }
            }

            if (commandMediator.IsRolloutManager())
            {
                var rolloutTargets = commandMediator.GetSelectedRolloutTargets();
                // The selection is enumerated directly here rather than through a materialised
                // list.
                foreach (var rolloutTarget in rolloutTargets)
                {
                    // Targets that cannot expand are left as they are, so a mixed selection opens
                    // only the expandable ones.
                    if (rolloutTarget.CanExpand)
                    {
                        rolloutTarget.IsExpanded = true;
                    }
                }
            }
        }
    }
}
