/*
 * Checks kinematic machines on a controller for display names that are longer than the firmware
 * allows or, for machines that are not robots, used more than once. Analyze yields a warning for a
 * long name and an error for a duplicate; one machine can get both. Every result offers a MADA
 * import as its first solution, then one rename per proposed name. Proposals come from
 * ComputeValidNames, which ToLongComputeValidNames extends with a cut-off name. Renaming runs
 * inside an object-store transaction and logs the old and new name.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using JetBrains.Annotations;

    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.ProjectAnalysis.Contracts;

    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.Device;
    using MadaConfiguration.WorkVisual.Properties;
    using BelneVel.ProjectAnalysis.Analyzers;
    using MadaConfiguration.Model;

    [UsedImplicitly]
    public class MachineNameAnalyzer: AnalyzerBase<IActiveDevice>
    {
        /// <summary>
        /// Filled on first use of AtomsServices and kept for later calls.
        /// </summary>
        private IAtomsServices atomsServices;
        public IAtomsServices AtomsServices
        {
            // The service is resolved from the application only once; later reads return the
            // cached instance.
            get { return this.atomsServices ?? (this.atomsServices = TheApplication.GetService<IAtomsServices>()); }
        }

        public override IEnumerable<AnalyzerResult> Analyze(IActiveDevice device)
        {
            // Only kinematic machines that have a display name and a controller are checked; any
            // other device yields nothing.
            var machine = device as IKinematicMachine;

            if (machine == null || machine.DisplayName == null || machine.Controller == null)
            {
                yield break;
            }

            // The allowed length depends on whether the machine is a robot and on the controller's
            // firmware version.
            var maxNameLength = machine.IsRobot
                ? MachineConstants.GetMaxRobotNameLength(machine.Controller.GetFirmwareVersion())
                : MachineConstants.GetMaxExternalKinematicNameLength(machine.Controller.GetFirmwareVersion());

            if (machine.DisplayName.Length > maxNameLength)
            {
                yield return AnalyzerResult
                    .Warning(this, 
                        machine.Name + "#MachineNameToLong",
                        string.Format(Resources.MachineNameToLong, machine.DisplayName), 
                        CreateSolutions(machine, ToLongComputeValidNames));
            }

            // The count includes the machine itself, so a value above 1 means another kinematic
            // machine on the same controller has the same display name. Robots are not checked for
            // duplicates.
            if (!machine.IsRobot && machine.Controller.ActiveDevices.OfType<IKinematicMachine>().Count(m => m.DisplayName == machine.DisplayName) > 1)
            {
                yield return AnalyzerResult
                    .Error(this, 
                        machine.Name + "#DuplicatedMachineName",
                        string.Format(Resources.DuplicatedMachineName, machine.DisplayName),
                        CreateSolutions(machine, ComputeValidNames));
            }
        }


        /// <summary>
        /// Adds name proposals for a robot: the first two space-separated words and the first
        /// three, each only if it fits the robot name limit, and always "Robot n" with n the number
        /// of robots on the controller. Example: "Alpha Beta Gamma Delta" gives "Alpha Beta" (10
        /// chars) and "Alpha Beta Gamma" (16 chars) when the limit is at least 16, plus "Robot 2"
        /// for two robots.
        /// </summary>
        private static void ValidRoboterNames(IKinematicMachine machine, string tooLongName, Dictionary<string, IKinematicMachine> proposals, int robotsCount)
        {
            var splittetName = tooLongName.Split(' ');
            var maxNameLength = MachineConstants.GetMaxRobotNameLength(machine.Controller?.GetFirmwareVersion());

            if (splittetName.Length > 1)
            {
                var twoSections = splittetName[0] + " " + splittetName[1];
                if (twoSections.Length <= maxNameLength)
                {
                    proposals.Add(twoSections, machine);
                }
            }

            if (splittetName.Length > 2)
            {
                var threeSections = splittetName[0] + " " + splittetName[1] + " " + splittetName[2];
                if (threeSections.Length <= maxNameLength)
                {
                    proposals.Add(threeSections, machine);
                }
            }

            proposals.Add(string.Format("Robot {0}", robotsCount), machine);
        }


        /// <summary>
        /// Builds the map of proposed names to the machine. Non-robots that are too long get their
        /// first '-' section and their first two sections when they fit. Every non-robot then gets
        /// its original name if it fits, a truncated name with a 1-based index, and "Machine n".
        /// Example: limit 10, name "Conveyor-Track-A", first non-robot: "Conveyor" fits,
        /// "Conveyor-Track" (14) does not, and the indexed name is "Conveyor_1".
        /// </summary>
        private Dictionary<string, IKinematicMachine> ComputeValidNames(IKinematicMachine machine)
        {
            var tooLongName = machine.DisplayName;
            var Machines = (machine.Controller.ActiveDevices).OfType<IKinematicMachine>().ToList();

            // Counts every robot on the controller, not only those before this machine, and uses
            // the total as the number in "Robot n".
            var robotsCount = Machines.Count(m => MadaAtomsExtensions.IsRobot(m));
            var maxNameLength = MachineConstants.GetMaxExternalKinematicNameLength(machine.Controller?.GetFirmwareVersion());

            var validNames = new Dictionary<string, IKinematicMachine>();

            if (MadaAtomsExtensions.IsRobot(machine))
            {
                ValidRoboterNames(machine, tooLongName, validNames, robotsCount);
            }
            else
            {
                //es ist kein Robot
                if (tooLongName.Length > maxNameLength)
                {
                    var nameSections = tooLongName.Split('-');
                    if (nameSections.Length > 0)
                    {
                        var nameFirstSection = nameSections[0] ?? "";

                        if (nameFirstSection.Length <= maxNameLength)
                        {
                            validNames.Add(nameFirstSection, machine);
                        }
                    }

                    if (nameSections.Length > 1)
                    {
                        var nameTwoSection = nameSections[0] + "-" + nameSections[1];
                        if (nameTwoSection.Length <= maxNameLength)
                        {
                            validNames.Add(nameTwoSection, machine);
                        }
                    }
                }

                // The original name is stored through the indexer, so it may match a section
                // already proposed.
                var originalName = machine.GetOriginalName();

                if (!string.IsNullOrEmpty(originalName) && originalName.Length <= maxNameLength)
                {
                    validNames[originalName] = machine;
                }

                // The index is the machine's 1-based position among the controller's machines that
                // are not robots.
                var index = Machines.Where(m => !MadaAtomsExtensions.IsRobot(m)).ToList().IndexOf(machine) + 1;
                // The name is cut to two characters below the limit so that an underscore and a
                // one-digit index still fit.
                validNames.Add(string.Format("{0}_{1}", tooLongName.Substring(0, Math.Min(tooLongName.Length,  maxNameLength - 2)), index), machine);
                validNames.Add(string.Format("Machine {0}", index), machine);
            }

            return validNames;
        }


        /// <summary>
        /// The import solution always comes first and has no state. After it comes one rename
        /// solution per proposal, with its name and machine pair as state.
        /// </summary>
        private Solution[] CreateSolutions(IKinematicMachine machine, Func<IKinematicMachine, Dictionary<string, IKinematicMachine>> computValidNames)
        {
            var solutions = new List<Solution>();

            solutions.Add(new Solution(
                Resources.ExecuteMadaImport,
                StartMadaImport,
                null));

            foreach (var pair in computValidNames(machine))
            {
                var solution = new Solution(
                    string.Format(Resources.RenameMachineTo, pair.Key),
                    SolveInvalidName,
                    pair);

                solutions.Add(solution);
            }

            return solutions.ToArray();
        }


        /// <summary>
        /// Casts the state back to the proposal pair, renames the machine inside an object-store
        /// transaction, and logs a warning with the old and new names.
        /// </summary>
        private bool SolveInvalidName(object proposalKinematicMachinePair)
        {
            var pair = (KeyValuePair<string, IKinematicMachine>)proposalKinematicMachinePair;
            // The old name is kept before the rename so the log entry can show both names.
            var origNmae = pair.Value.DisplayName;

            using (var engineeringChange = new OsTrans(pair.Value))
            {
                pair.Value.SetDefaultName(pair.Key);
                engineeringChange.EndUpdate();
            }

            MessageLogger.WriteWarning("General", "MachineNameChanged", null, origNmae, pair.Key);

            return true;
        }


        /// <summary>
        /// Ignores its parameter and starts the MADA import through the importer service from
        /// AtomsServices.
        /// </summary>
        private bool StartMadaImport(object parameter)
        {
            this.AtomsServices.GetServiceSafe<IMadaImporter>().ImportMada();
            return true;
        }


        /// <summary>
        /// Starts from the ComputeValidNames proposals and adds the display name cut to exactly the
        /// limit. Analyze calls it only when the name is longer than the limit, so the Substring
        /// stays in range.
        /// </summary>
        private Dictionary<string, IKinematicMachine> ToLongComputeValidNames(IKinematicMachine machine)
        {
            var validNames = ComputeValidNames(machine);

            var maxNameLength = machine.IsRobot
                ? MachineConstants.GetMaxRobotNameLength(machine.Controller?.GetFirmwareVersion())
                : MachineConstants.GetMaxExternalKinematicNameLength(machine.Controller?.GetFirmwareVersion());
            validNames[machine.DisplayName.Substring(0, maxNameLength)] = machine;
            return validNames;
        }
    }
}
