/*
 * Validates the open solution's object store by calling Validate with false, where
 * ValidateAndRepairCommand passes true. OnExecute runs GetCommandState itself, so nothing happens
 * unless a solution is open and is not a catalog converter.
 */
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;
using System.ComponentModel;

namespace Syritia.ObjectStoreUI.Commands
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ValidateCommand : ObjectStoreUICommand
    {
        public ValidateCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "Validate";
        }
        public ValidateCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            if (GetCommandState(context, parameters) == CommandStates.Enabled)
                ObjectStore.Validate(false);
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            if (Solution == null || !Solution.IsOpen || Solution.SolutionType == SolutionType.CatalogConverter)
                return CommandStates.None;

            return CommandStates.Enabled;
        }
    }

}
