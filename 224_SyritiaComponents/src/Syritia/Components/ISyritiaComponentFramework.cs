using System;
using System.ComponentModel;

namespace Syritia.Components
{
    /// <summary>
    /// The component framework as the components see it.
    /// </summary>
    public interface ISyritiaComponentFramework : IServiceProvider
    {
        /// <summary>Raised after all components are initialized, before <see cref="StartupCompleted"/>.</summary>
        event EventHandler StartupCompleting;

        event EventHandler StartupCompleted;

        /// <summary>Raised before termination; a handler may cancel it.</summary>
        event CancelEventHandler Terminating;

        event EventHandler Terminated;

        bool UserInteractive { get; }

        bool IsComponentAvailable(string name);

        IComponent GetComponent(string name);

        bool CanTerminate();

        void Terminate();

        void ReportUnexpectedException(Exception exception, string message);
    }
}
