using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// Connects the FDT frame to a TCI call of an engineering system: finds or creates the project of
    /// the invocation and sets up its DTMs from the invocation's devices.
    /// </summary>
    public interface ISyritiaTciFdtConnector
    {
        /// <summary>
        /// Asks the host to run the TCI project creation assistant.
        /// </summary>
        event EventHandler<StartTciProjectCreationAssistantEventArgs> StartingTciProjectCreationAssistant;

        /// <summary>
        /// Asks the host to open a project.
        /// </summary>
        event EventHandler<LoadProjectEventArgs> LoadProject;

        /// <summary>
        /// Asks the host to create a project.
        /// </summary>
        event EventHandler<CreateNewProjectEventArgs> CreateNewProject;

        /// <summary>
        /// The project update starts.
        /// </summary>
        event EventHandler<EventArgs> ProjectCreating;

        /// <summary>
        /// The project update is finished.
        /// </summary>
        event EventHandler<EventArgs> ProjectCreated;

        /// <summary>
        /// The progress of the project update.
        /// </summary>
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// An error to be shown to the user.
        /// </summary>
        event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

        /// <summary>
        /// The DTMs of the catalog by TCI device type id.
        /// </summary>
        IDictionary<string, IList<IDtmProxy>> DeviceTypeIdToListOfDtmProxyTable { get; }

        /// <summary>
        /// The TCI device type ids by DTM hash key.
        /// </summary>
        IDictionary<string, IList<string>> HashKeyToDeviceTypeIdsTable { get; }

        /// <summary>
        /// Whether a TCI based project creation is running.
        /// </summary>
        bool WizardIsRunning { get; }

        /// <summary>
        /// Connects to the FDT container and reads the catalog's TCI entries.
        /// </summary>
        void Initialize(ISyritiaFdtContainer syritiaFdtContainer, IStorageHandler storageHandler, string xmlSchemaDirectoryPath, string toolGuid, string projectFileExtension, bool showErrorsAsDialog);

        /// <summary>
        /// Adds the tool's name and description in <paramref name="language"/> to its TCI registration.
        /// </summary>
        void AddToolDescriptionForLanguage(string language, string toolName, string toolDescription);

        /// <summary>
        /// Whether the project of <paramref name="invocationInterface"/> exists, and its path.
        /// </summary>
        bool CheckForExistingTciFdtProject(IInvocationInterface invocationInterface, out string projectFilePath);

        /// <summary>
        /// Opens or creates the project of <paramref name="invocationInterface"/> and updates it from the invocation.
        /// </summary>
        void StartTciBasedProjectCreation(IInvocationInterface invocationInterface, FdtProjectStatus fdtProjectStatus, string projectFilePath);

        /// <summary>
        /// Stops a running project update.
        /// </summary>
        void AbortTciBasedProjectCreation();
    }
}
