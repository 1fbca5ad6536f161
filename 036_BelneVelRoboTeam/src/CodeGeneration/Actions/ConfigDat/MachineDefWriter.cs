using System.Collections.Generic;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.KrlDataTypesExtensions;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat
{
    /// <summary>
    /// Writes MACHINE_DEF entries of $config.dat: NAME, COOP_KRC_INDEX (1 for the local controller,
    /// 2 and up for the team controllers in $COOP_KRC order), PARENT, ROOT, MECH_TYPE, GEOMETRY.
    /// </summary>
    internal static class MachineDefWriter
    {
        internal static KrlArrayClass<KrlStructClass> GetMachineDef(VariableProvider configDat)
        {
            return configDat.Module.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_DEF");
        }

        /// <summary>
        /// Writes the machines from entry <paramref name="firstIndex"/> on and returns the entry after
        /// the last one written; machines beyond the array's end are left out.
        /// </summary>
        internal static int Write(KrlArrayClass<KrlStructClass> machineDef, int firstIndex, IEnumerable<Machine> machines, int coopKrcIndex)
        {
            int index = firstIndex;
            foreach (var machine in machines)
            {
                if (index > machineDef.Length)
                {
                    break;
                }
                var entry = machineDef[index];
                entry.SetValue("NAME", machine.Name);
                entry.SetValue("COOP_KRC_INDEX", coopKrcIndex);
                entry.SetValue("PARENT", "WORLD");
                ((KrlFrameClass)entry["ROOT"]).SetByFrame(machine.Root);
                entry.SetValue("MECH_TYPE", string.IsNullOrEmpty(machine.MechType) ? "NONE" : machine.MechType);
                entry.SetValue("GEOMETRY", machine.Id ?? string.Empty);
                index++;
            }
            return index;
        }

        /// <summary>
        /// The MACHINE_DEF entry whose GEOMETRY is <paramref name="id"/>, or 0.
        /// </summary>
        internal static int IndexOf(KrlArrayClass<KrlStructClass> machineDef, string id)
        {
            for (int i = 1; machineDef != null && i <= machineDef.Length; i++)
            {
                if (((KrlCharArrayClass)machineDef[i]["GEOMETRY"]).GetString().Trim() == id)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
