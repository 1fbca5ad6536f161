/*
 * Writes into the link table of $config.dat, for each base frame and (when tool generation is on)
 * each tool frame of the controller, which MACHINE_DEF entry and which parent name its carrying
 * machine has. Execute pools the machines of the local controller and of all team controllers,
 * then Link walks the model's frames and fills the matching table entries. It relies on the
 * machines having been added to the controller models beforehand; with empty machine lists nothing
 * is linked.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat
{
    /// <summary>
    /// Links each written team base (and tool, when tool generation is on) to the MACHINE_DEF entry
    /// of the machine that carries it: MACH_DEF_INDEX and PARENT.
    /// </summary>
    public class LinkFramesAction : ICodeGenerationAction
    {
        private readonly VariableProvider configDat;
        private readonly bool toolGenerationEnabled;

        public LinkFramesAction(VariableProvider configDat, bool toolGenerationEnabled)
        {
            this.configDat = configDat;
            this.toolGenerationEnabled = toolGenerationEnabled;
        }

        public void Execute(Controller controller)
        {
            // Copying the local list means adding the team machines leaves controller.Machines
            // unchanged.
            var machines = new List<Machine>(controller.Machines);
            foreach (var teamController in controller.TeamConfiguration.TeamControllers)
            {
                machines.AddRange(teamController.Machines);
            }
            var bases = FrameTable.Bases(configDat);
            if (bases.Exists)
            {
                Link(bases, controller.Bases, machines);
            }
            var tools = FrameTable.Tools(configDat);
            if (toolGenerationEnabled && tools.Exists)
            {
                Link(tools, controller.Tools, machines);
            }
        }

        private void Link(FrameTable table, IEnumerable<TeamFrame> frames, IList<Machine> machines)
        {
            var machineDef = MachineDefWriter.GetMachineDef(configDat);
            foreach (var frame in frames)
            {
                // Index 0 has no table entry, since the config tables are read from 1 upwards. A
                // frame without a master machine has nothing to link to.
                if (frame.Index == 0 || frame.Master == null)
                {
                    continue;
                }
                // A frame whose machine is not among the pooled machines keeps its existing link
                // values.
                var master = machines.FirstOrDefault(machine => machine.KinematicMachine == frame.Master);
                if (master == null)
                {
                    continue;
                }
                table.Links[frame.Index].SetValue("MACH_DEF_INDEX", MachineDefWriter.IndexOf(machineDef, master.Id));
                table.Links[frame.Index].SetValue("PARENT", master.Name ?? string.Empty);
            }
        }
    }
}
