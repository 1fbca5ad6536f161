/*
 * Fills $config.dat with the local controller's machines during code generation. It looks up the
 * MACHINE_DEF variable through MachineDefWriter and writes controller.Machines into it. When
 * $config.dat has no such variable, the step does nothing.
 */
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat
{
    /// <summary>
    /// Writes the local controller's machines into the first MACHINE_DEF entries of $config.dat.
    /// </summary>
    public class CreateLocalMachinesEntriesAction : ICodeGenerationAction
    {
        private readonly VariableProvider configDat;

        public CreateLocalMachinesEntriesAction(VariableProvider configDat)
        {
            this.configDat = configDat;
        }

        public void Execute(Controller controller)
        {
            var machineDef = MachineDefWriter.GetMachineDef(configDat);
            if (machineDef != null)
            {
                MachineDefWriter.Write(machineDef, 1, controller.Machines, 1);
            }
        }
    }
}
