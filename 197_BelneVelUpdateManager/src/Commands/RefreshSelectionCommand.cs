using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Properties;
using System;
using System.Linq;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Command um selektierte Robotercontroller zu aktualisieren.
    /// </summary>
    public class RefreshSelectionCommand : Command
    {
        private readonly ICommandMediator commandMediator;

        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshSelectionCommand"/> class.
        /// </summary>
        /// <param name="commandMediator">Der Kommunikationsmittler.</param>
        public RefreshSelectionCommand([NotNull] ICommandMediator commandMediator)
        {
            if (commandMediator == null)
            {
                throw new ArgumentNullException(nameof(commandMediator));
            }

            this.commandMediator = commandMediator;

            OriginalName = "UpdateManager.RefreshSelection";
        }

        #region Overrides of Command

        /// <summary>Überprüft, ob der Befehl ausführbar ist.</summary>
        /// <param name="context">Der Command-Kontext.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        /// <returns>Der Status des Befehls.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Reports hidden and disabled in every editor.
            return CommandStates.Hidden | CommandStates.Disabled;
        }

        /// <summary>Wird von PerformCommand, falls der Befehl verfügbar, aufgerufen.</summary>
        /// <param name="context">Optionaler Kontext des Befehls.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            if (commandMediator.IsRolloutManager())
            {
                // ToArray takes a snapshot on the calling thread, so the lazy selection query is
                // not evaluated on the background thread and later selection changes do not affect
                // the loop.
                var selectedTargets = commandMediator.GetSelectedRolloutTargets().ToArray();
                // Runs without waiting. Exceptions from Refresh are not observed here, and a
                // failure stops the refresh of any remaining targets.
                System.Threading.Tasks.Task.Run(() =>
                {
                    foreach (var target in selectedTargets)
                    {
                        target.Target.Refresh();
                    }
                });
            }
        }
        #endregion
    }
}
