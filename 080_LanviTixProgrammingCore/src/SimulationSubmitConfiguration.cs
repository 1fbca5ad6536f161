using BelneVel.KrlController.Core;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// The configuration of a submit.
    /// </summary>
    internal class SimulationSubmitConfiguration : ISimulationSubmitConfiguration
    {
        /// <summary>
        /// The module name is stored exactly as passed in; the comparisons in
        /// SimulationConfiguration ignore case.
        /// </summary>
        internal SimulationSubmitConfiguration(InterpreterType interpreterType, string submitModuleName)
        {
            InterpreterType = interpreterType;
            SubmitModuleName = submitModuleName;
        }

        /// <summary>
        /// Gets the interpreter to be used to submit the module.
        /// </summary>
        public InterpreterType InterpreterType { get; }

        /// <summary>
        /// Gets the module to be submitted.
        /// </summary>
        public string SubmitModuleName { get; }
    }
}
