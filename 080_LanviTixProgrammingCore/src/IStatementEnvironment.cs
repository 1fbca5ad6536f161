using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Variables;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Represents the environment what could used by a <see cref="IProgramStatement"/> to get dependent objects.
    /// </summary>
    public interface IStatementEnvironment
    {
        /// <summary>
        /// Gets the <see cref="IApplication"/> instance of the LANDALIA.Sim.ProgrammingStudio application.
        /// </summary>
        IApplication Application { get; }

        /// <summary>
        /// Gets the <see cref="IProgramManagerProvider"/> instance.
        /// </summary>
        IProgramManagerProvider ProgramManagerProvider { get; }

        /// <summary>
        /// Gets the <see cref="IProgramVariableManager"/> instance.
        /// </summary>
        IProgramVariableManager ProgramVariableManager { get; }

        /// <summary>
        /// Gets the <see cref="IProgramsObserver"/>.
        /// </summary>
        IProgramsObserver ProgramsObserver { get; }
    }
}
