using System;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// Asks the host to run the TCI project creation assistant; the host sets how the user left it.
    /// </summary>
    public class StartTciProjectCreationAssistantEventArgs : EventArgs
    {
        public StartTciProjectCreationAssistantEventArgs(IInvocationInterface invocationInterface)
        {
            this.InvocationInterface = invocationInterface;
            this.WizardExecutionMode = WizardExecutionMode.ProjectUpdate;
        }

        /// <summary>
        /// The invocation the assistant sets up.
        /// </summary>
        public IInvocationInterface InvocationInterface { get; }

        /// <summary>
        /// How the assistant ended; the project is updated unless the user cancelled.
        /// </summary>
        public WizardExecutionMode WizardExecutionMode { get; set; }
    }
}
