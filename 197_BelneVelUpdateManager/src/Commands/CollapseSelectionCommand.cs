/*
 * Collapses the selected rows in whichever view is active: update targets from the manager view
 * model in the update monitor, or rollout targets supplied by the mediator in the rollout manager.
 * In the monitor, any selection enables the command. In the rollout view, at least one selected
 * target must be expanded. Execution sets IsExpanded to false on the relevant selection.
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
    public class CollapseSelectionCommand : TargetManagerCommand
    {
        private readonly ICommandMediator commandMediator;

        public CollapseSelectionCommand([NotNull] IUIFramework2 uiFramework, [NotNull] ICommandMediator commandMediator)
            : base(uiFramework)
        {
            if (commandMediator == null)
            {
                throw new ArgumentNullException(nameof(commandMediator));
            }

            this.commandMediator = commandMediator;
            OriginalName = "UpdateManager.CollapseSelection";
        }

        [SonarSuppression("S1309", "S1066")]
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // In the monitor view the command is enabled for any selection, even when every
            // selected row is already collapsed.
            if (commandMediator.IsUpdateMonitor()
                && ViewModel != null
                && ViewModel.SelectedTargets.Any())
            {
                return CommandStates.Enabled;
            }

            if (commandMediator.IsRolloutManager())
            {
                // ToList materialises the mediator's selection once, so both Any checks run over
                // the same items.
                var rolloutTargets = commandMediator.GetSelectedRolloutTargets().ToList();
                if (rolloutTargets.Any() && rolloutTargets.Any(t => t.IsExpanded))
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
                // A missing view model or selection returns from the whole method, so the rollout
                // block below is not reached either.
                var selectedTargets = ViewModel?.SelectedTargets?.ToArray();

                if (selectedTargets == null)
                {
                    return;
                }

                foreach (var target in selectedTargets)
                {
                    target.IsExpanded = false;
                }
            }

            if (commandMediator.IsRolloutManager())
            {
                var rolloutTargets = commandMediator.GetSelectedRolloutTargets();
                // Every selected rollout target is collapsed whatever its current state.
                foreach (var rolloutTarget in rolloutTargets)
                {
                    rolloutTarget.IsExpanded = false;
                }
            }
        }
    }
}
