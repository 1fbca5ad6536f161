using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines an environment that can provide a <see cref="ISelectionInfo"/>.
    /// </summary>
    public interface IProgrammingEnvironment : IProgrammingContext
    {
        /// <summary>
        /// Gets the service to start and pause a simulation. Same as on simulation control in ribbon.
        /// </summary>
        ISimulationControl SimulationControl { get; }
   }
}
