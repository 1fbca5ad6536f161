/*
 * Supplies the four services of the statement environment by resolving each from the
 * Caliburn.Micro IoC container on first access and caching it in a field. A shared static instance
 * is exposed through the LanviTix property.
 */
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Variables;
using Caliburn.Micro;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// This implementation of <see cref="IStatementEnvironment"/> uses the IoC container to resolve dependencies.
    /// </summary>
    public class StatementEnvironment : IStatementEnvironment
    {
        /// <summary>
        /// Static implementation of <see cref="IStatementEnvironment"/> associated with the current application thread.
        /// </summary>
        public static IStatementEnvironment LanviTix { get; } = new StatementEnvironment();

        /// <inheritdoc />
        public IApplication Application
        {
            // The ?? assignment resolves only while the field is null, so a container that yields
            // null is asked again on the next read; the other three getters follow the same rule.
            get { return application ?? (application = Caliburn.Micro.IoC.Get<IApplication>()); }
        }

        /// <inheritdoc />
        public IProgramManagerProvider ProgramManagerProvider
        {
            get { return programManagerProvider ?? (programManagerProvider = Caliburn.Micro.IoC.Get<IProgramManagerProvider>()); }
        }

        /// <inheritdoc />
        public IProgramVariableManager ProgramVariableManager
        {
            get { return programVariableManager ?? (programVariableManager = Caliburn.Micro.IoC.Get<IProgramVariableManager>()); }
        }

        /// <inheritdoc />
        public IProgramsObserver ProgramsObserver
        {
            get { return programsObserver ?? (programsObserver = Caliburn.Micro.IoC.Get<IProgramsObserver>()); }
        }

        /// <summary>
        /// Cache fields, each filled by its property getter on first successful resolve.
        /// </summary>
        private IApplication application;
        private IProgramManagerProvider programManagerProvider;
        private IProgramVariableManager programVariableManager;
        private IProgramsObserver programsObserver;
    }
}
