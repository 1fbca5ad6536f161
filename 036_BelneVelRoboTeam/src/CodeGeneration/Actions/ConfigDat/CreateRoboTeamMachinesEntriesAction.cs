using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat
{
    /// <summary>
    /// Writes the machines of the team controllers into MACHINE_DEF after the local ones, each with
    /// its controller's $COOP_KRC index, and resets the entries after them.
    /// </summary>
    public class CreateRoboTeamMachinesEntriesAction : ICodeGenerationAction
    {
        private readonly VariableProvider configDat;

        public CreateRoboTeamMachinesEntriesAction(VariableProvider configDat)
        {
            this.configDat = configDat;
        }

        public void Execute(Controller controller)
        {
            var machineDef = MachineDefWriter.GetMachineDef(configDat);
            if (machineDef == null)
            {
                return;
            }
            int index = controller.Machines.Count + 1;
            int coopKrcIndex = 2;
            foreach (var teamController in controller.TeamConfiguration.TeamControllers)
            {
                index = MachineDefWriter.Write(machineDef, index, teamController.Machines, coopKrcIndex++);
            }
            for (; index <= machineDef.Length; index++)
            {
                machineDef[index].Reset();
            }
        }
    }
}
