/*
 * Toggles the WatchOnlineChanges option on the first RepositoriesViewModel found among the command
 * parameters. The state shows Checked when watching is on, Enabled when it is off, and Disabled
 * when no such view model is passed.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System.Linq;

    using Syritia.Components;

    using BelneVel.WorkOnline.ViewModel;

    public class WatchOnlineChangesCommand : Command
    {
        public WatchOnlineChangesCommand()
        {
            this.OriginalName = "BelneVel.WatchOnlineChanges";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                return CommandStates.Disabled;
            }

            // Parameters of other types are ignored; only the first repositories view model is
            // used.
            var repositories = parameters.OfType<RepositoriesViewModel>().FirstOrDefault();
            if (repositories == null)
            {
                return CommandStates.Disabled;
            }

            return repositories.Options.WatchOnlineChanges ? CommandStates.Checked : CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                return;
            }

            var repositories = parameters.OfType<RepositoriesViewModel>().FirstOrDefault();
            if (repositories == null)
            {
                return;
            }

            // Each execution flips the flag, so running the command twice restores the original
            // value.
            repositories.Options.WatchOnlineChanges = !repositories.Options.WatchOnlineChanges;
        }
    }
}
