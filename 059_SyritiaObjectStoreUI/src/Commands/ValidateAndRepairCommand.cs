/*
 * Validates the open solution's object store by passing true to Validate. Execution re-checks the
 * command state first, so a call while the command is disabled does nothing. It is disabled when
 * no solution is open or the solution is a catalog converter.
 */
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;
using System.ComponentModel;

namespace Syritia.ObjectStoreUI.Commands
{
    /// <summary>
    /// EditorBrowsableState.Advanced lets editors hide this class unless advanced members are
    /// shown.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ValidateAndRepairCommand : ObjectStoreUICommand
    {
        public ValidateAndRepairCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "ValidateAndRepair";
        }
        public ValidateAndRepairCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }

        protected override void OnExecute(object? context, params object?[] parameters)
        {
            // Passing true is the only difference from ValidateCommand, which passes false.
            if (GetCommandState(context, parameters) == CommandStates.Enabled)
                ObjectStore.Validate(true);
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            if (Solution == null || !Solution.IsOpen || Solution.SolutionType == SolutionType.CatalogConverter)
                return CommandStates.None;

            return CommandStates.Enabled;
        }
    }

}
