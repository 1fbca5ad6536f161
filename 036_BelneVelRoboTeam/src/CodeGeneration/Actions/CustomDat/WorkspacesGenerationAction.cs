/*
 * Fills the WS_NAME field of each $WS_CONFIG entry from controller.Workspaces and writes an empty
 * string into the entries past the list's end. If the module has no $WS_CONFIG, nothing is
 * changed.
 */
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.CustomDat
{
    /// <summary>
    /// Writes the team's work space names into $WS_CONFIG[].WS_NAME[] of $custom.dat, in order, and
    /// empties the entries after them.
    /// </summary>
    public class WorkspacesGenerationAction : ICodeGenerationAction
    {
        private readonly VariableProvider customDat;

        public WorkspacesGenerationAction(VariableProvider customDat)
        {
            this.customDat = customDat;
        }

        public void Execute(Controller controller)
        {
            var workspaces = customDat.Module.GetVariable<KrlArrayClass<KrlStructClass>>("$WS_CONFIG");
            if (workspaces == null)
            {
                return;
            }
            // The array is indexed from 1 here. With 3 work spaces and a length of 8, entries 1 to
            // 3 take Workspaces[0] to [2] and entries 4 to 8 are emptied. Work spaces beyond the
            // array's length are not written.
            for (int index = 1; index <= workspaces.Length; index++)
            {
                workspaces[index].SetValue("WS_NAME", index <= controller.Workspaces.Count ? controller.Workspaces[index - 1] : string.Empty);
            }
        }
    }
}
