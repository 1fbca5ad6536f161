/*
 * Routes the global Edit.Delete command to WPF's ApplicationCommands.Delete, but only while a
 * watch window or its view is the context. In any other context the command is invisible.
 */
using Syritia.Components;
using System.Windows.Input;
using Syritia.UIFramework;

namespace BelneVel.Debugging.Commands
{
    public class DeleteCommand : Command
    {
        public DeleteCommand()
        {
            OriginalName = "Edit.Delete";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (context is WatchWindow || context is WatchWindowView)
            {
                // With a null target, the routed command is evaluated against the element that has
                // keyboard focus. It is enabled only if that element can handle Delete.
                if (ApplicationCommands.Delete.CanExecute(null, null))
                {
                    return CommandStates.Enabled;
                }
            }

            return CommandStates.Invisible;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (context is WatchWindow || context is WatchWindowView)
            {
                ApplicationCommands.Delete.Execute(null, null);
            }
        }
    }
}
