using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    /// <summary>
    ///  Extensions for <see cref="ISimulationController"/>.
    /// </summary>
    public static class SimulationControllerExtensions
    {
        /// <summary>
        ///  Gets the robot interpreter of a controller.
        /// </summary>
        /// <param name="simulationController">The simulation controller.</param>
        /// <returns>The interpreter or <c>null</c>.</returns>
        public static IInterpreter GetRobotInterpreter(this ISimulationController simulationController)
        {
            // Returns null when the controller's KrlController is not an IKrlController.
            if (simulationController == null)
            {
                throw new ArgumentNullException(nameof(simulationController));
            }

            var krlController = simulationController.KrlController;
            return krlController?.GetInterpreter(InterpreterType.Robot);
        }

        /// <summary>
        /// Gets simulation controller according to the given component.
        /// </summary>
        /// <param name="controllers">The enumerable containing controllers.</param>
        /// <param name="component">The component for that to return a controller.</param>
        /// <returns>The <see cref="ISimulationController"/> of the component specified.</returns>
        public static ISimulationController GetSimulationController(
            this IEnumerable<ISimulationController> controllers, ISimComponent component)
        {
            if (controllers == null)
            {
                throw new ArgumentNullException(nameof(controllers));
            }

            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            // SingleOrDefault throws when two controllers share the same component, and gives null
            // when none matches.
            return controllers.SingleOrDefault(controller => component.Equals(controller.Component));
        }

        /// <summary>
        ///  Gets the interpreter for an program.
        /// </summary>
        /// <param name="controllers">The simulation controllers.</param>
        /// <param name="program">The program.</param>
        /// <returns>The interpreter or <c>null</c>.</returns>
        public static IInterpreter GetInterpreter(
            this IEnumerable<ISimulationController> controllers, IManagedProgram program)
        {
            if (controllers == null)
            {
                throw new ArgumentNullException(nameof(controllers));
            }

            if (program == null)
            {
                throw new ArgumentNullException(nameof(program));
            }

            // Null when no controller belongs to the program's component or when that controller
            // is not an IKrlController.
            var controller = controllers.GetSimulationController(program)?.KrlController;
            if (controller == null)
            {
                return null;
            }

            // Only sequence programs are matched to an interpreter by name; the name is compared
            // with the interpreter's file name without extension, ignoring case. Without a name or
            // a match, the robot interpreter is used.
            if (program.ProgramType == ProgramType.Sequence)
            {
                var programName = program.Name;
                if (string.IsNullOrWhiteSpace(programName))
                {
                    return controller.GetInterpreter(InterpreterType.Robot);
                }

                foreach (var interpreter in controller.Interpreters)
                {
                    if (programName.Equals(System.IO.Path.GetFileNameWithoutExtension(interpreter.Path),
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        return interpreter;
                    }
                }
            }

            return controller.GetInterpreter(InterpreterType.Robot);
        }

        /// <summary>
        ///  Gets the simulation controller for a program.
        /// </summary>
        /// <param name="controllers">The simulation controllers.</param>
        /// <param name="program">The program.</param>
        /// <returns>The simulation controller or <c>null</c>.</returns>
        public static ISimulationController GetSimulationController(
            this IEnumerable<ISimulationController> controllers, IManagedProgram program)
        {
            if (controllers == null)
            {
                throw new ArgumentNullException(nameof(controllers));
            }

            if (program == null)
            {
                throw new ArgumentNullException(nameof(program));
            }

            // A missing or invalid program node, or an executor chain with no component, gives
            // null instead of throwing.
            var programNode = program.OriginalProgram;
            if (programNode == null || !programNode.IsValid)
            {
                return null;
            }

            var component = programNode.Executor?.Node?.Component;
            if (component == null)
            {
                return null;
            }

            return controllers.GetSimulationController(component);
        }
    }
}
