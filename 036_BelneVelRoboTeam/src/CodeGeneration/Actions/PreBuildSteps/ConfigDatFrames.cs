/*
 * Collects from $config.dat the tool or base entries that belong to machines of other team
 * controllers, as TeamFrame objects carrying their table index, trimmed name, geometry id and
 * matching domain object. The caller picks the table by passing the variable names and the TYPE
 * value to match. Entries are appended to the caller's list, and existing entries stay.
 */
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Reads the tool or base tables of $config.dat (TOOL_/BASE_ DATA, NAME, TYPE and the
    /// MACHINE_TOOL_DAT/MACHINE_FRAME_DAT links to MACHINE_DEF).
    /// </summary>
    internal static class ConfigDatFrames
    {
        /// <summary>
        /// Adds each entry of the given kind whose machine is a cooperating machine of another
        /// controller (COOP_KRC_INDEX above 1; 1 is the local controller).
        /// </summary>
        internal static void Gather(VariableProvider configDat, IDomainObjectProvider domainObjectProvider, string dataName, string nameName, string typeName, string linkName, string kind, IList<TeamFrame> frames)
        {
            var module = configDat.Module;
            var data = module.GetVariable<KrlArrayClass<KrlFrameClass>>(dataName);
            var names = module.GetVariable<KrlCharArrayClass>(nameName);
            var types = module.GetVariable<KrlArrayClass<KrlEnumerationClass>>(typeName);
            var links = module.GetVariable<KrlArrayClass<KrlStructClass>>(linkName);
            var machineDef = module.GetVariable<KrlArrayClass<KrlStructClass>>("MACHINE_DEF");
            // If any of the five variables is missing, nothing is added.
            if (data == null || names == null || types == null || links == null || machineDef == null)
            {
                return;
            }
            // Walks entries 1 to Length of the data array; the name, type and link arrays are
            // indexed with the same i.
            for (int i = 1; i <= data.Length; i++)
            {
                if (types[i].Value == null || types[i].Value.GetString() != kind)
                {
                    continue;
                }
                int machineIndex = ((KrlIntegerClass)links[i]["MACH_DEF_INDEX"]).Value;
                // Example: entry 3 of matching type with MACH_DEF_INDEX 2 is added when
                // MACHINE_DEF[2].COOP_KRC_INDEX is 2 or more. It is skipped when that value is 1,
                // or when the index lies outside 1 to the MACHINE_DEF length.
                if (machineIndex < 1 || machineIndex > machineDef.Length || ((KrlIntegerClass)machineDef[machineIndex]["COOP_KRC_INDEX"]).Value <= 1)
                {
                    continue;
                }
                var id = ((KrlCharArrayClass)links[i]["GEOMETRY"]).GetString(true);
                // Reference stays null when no domain object has the geometry id.
                frames.Add(new TeamFrame
                {
                    Index = i,
                    Name = names.GetString(i).Trim(),
                    Id = id,
                    Reference = domainObjectProvider.DomainObjectExists(id) ? domainObjectProvider.GetDomainObjectById<INamedDomainObject>(id) : null
                });
            }
        }
    }
}
