/*
 * Warns about every kinematic machine in a cell that has no controller, and offers fixes that
 * attach it to a suitable controller. Analyze filters the cell's physical objects lazily and
 * yields one warning per uncontrolled machine. CreateSolutions walks the cell's device controllers
 * and skips any that are out of date. It also skips controllers that already drive a robot when
 * the machine is a robot, and controllers whose options lack the machine's option identifier and
 * minimum version. Each remaining controller becomes a solution whose delegate runs the add-device
 * command.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.ProjectAnalysis.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using Resources = BelneVel.ProjectAnalysis.Properties.Resources;
using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using System.Collections;

namespace BelneVel.ProjectAnalysis.Analyzers
{
    public class UncontrolledDeviceAnalyzer : AnalyzerBase<ICell>
    {
        /// <summary>
        /// A null provider is rejected here because CreateSolutions asks it for a command on every
        /// controller.
        /// </summary>
        [InjectionConstructor]
        public UncontrolledDeviceAnalyzer([NotNull] ICommandProvider commandProvider)
        {
            if (commandProvider == null) { throw new ArgumentNullException(nameof(commandProvider)); }
            CommandProvider = commandProvider;
        }

        /// <summary>
        /// The setter allows replacement; a solution delegate checks this property only when it
        /// runs.
        /// </summary>
        public ICommandProvider CommandProvider { get; set; }

        /// <summary>
        /// This is an iterator, so the cell is queried only when the results are enumerated, and
        /// again on each new enumeration.
        /// </summary>
        public override IEnumerable<AnalyzerResult> Analyze(ICell cell)
        {
            var uncontrolledMachines = from machine in cell.PhysicalObjects.OfType<IKinematicMachine>()
                                       where machine.Controller == null
                                       select machine;

            foreach (IKinematicMachine kinematicMachine in uncontrolledMachines)
            {
                // The key joins the machine Name and "#UncontrolledMachine", for example
                // "M1#UncontrolledMachine". The solutions array is empty when no controller
                // qualifies.
                yield return AnalyzerResult.Warning(this, kinematicMachine.Name + "#UncontrolledMachine",
                                      string.Format(Resources.UnassignedMachineResult, kinematicMachine.DefaultName()),
                                      CreateSolutions(cell, kinematicMachine));
            }
        }

        private Solution[] CreateSolutions(ICell cell, IKinematicMachine machine)
        {
            List<Solution> solutions = new List<Solution>();

            foreach (IDeviceController deviceController in cell.DeviceControllers)
            {
                // The solution delegate captures this local together with the command fetched
                // below.
                IDeviceController theControllerToAdd = deviceController;
                // The command is fetched before the skip checks, so it is requested even for
                // controllers that are skipped; its ObjectStore feeds the option check.
                IAddActiveDeviceToControllerCommand command = CommandProvider.GetCommand<IAddActiveDeviceToControllerCommand>();

                if (theControllerToAdd.IsOutOfDate)
                {
                    continue;
                }

                // A robot is never offered to a controller that already has a robot, while
                // non-robot machines pass this check.
                if (ControllerHasAlreadyAttachedRobots(theControllerToAdd) && machine.IsRobot)
                {
                    continue;
                }

                if (!IsOptionInDeviceController(machine, theControllerToAdd, command.ObjectStore))
                {
                    continue;
                }

                Solution solutionOptionA = new Solution(
                    string.Format(Resources.AddMachineToControllerSolution, machine.DefaultName(), deviceController.DefaultName()),
                    c =>
                    {
                        // The command was captured earlier, so the null check on the property only
                        // decides whether it runs; the delegate returns true either way.
                        if (CommandProvider != null)
                        {
                            command.Execute(theControllerToAdd, machine);
                        }
                        return true;
                    },
                    deviceController);

                solutions.Add(solutionOptionA);
            }
            return solutions.ToArray();
        }

        private bool IsOptionInDeviceController(IActiveDevice activeDevice, IDeviceController deviceController, IObjectStore objectStore)
        {
            IOptionDescription optionDescription = activeDevice.GetOptionDescriptionFromActiveDevice(objectStore);
            // A machine without an option description gets no solution for any controller.
            if (optionDescription == null)
            {
                return false;
            }

            //Check if controller has already the device option
            return deviceController.Options.FirstOrDefault(o => o.Identifier == optionDescription.Identifier && o.MinVersion == optionDescription.MinVersion) != null;
        }

        private bool ControllerHasAlreadyAttachedRobots(IDeviceController controller)
        {
            // Only kinematic machines flagged IsRobot count; other active devices are ignored.
            return controller.ActiveDevices.OfType<IKinematicMachine>().Any(kinematic => kinematic.IsRobot);
        }
    }
}
