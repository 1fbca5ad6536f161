using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
	/// Provides access to the proconos environment.
	/// </summary>
	public interface IMpMediator
	{
        /// <summary>
        /// Occurs when the DateProvider changed.
        /// </summary>
        event EventHandler DataProviderChanged;

        /// <summary>
        /// Occurs when the connection mode changed.
        /// </summary>
        event EventHandler ConnectionModeChange;

        /// <summary>
        /// Gets a value indicating whether multiprog is installed.
        /// </summary>
        bool IsMultiprogInstalled
        {
            // Reports whether MultiProg is installed; a separate check from whether the current
            // controller has a project.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether option multiprog - proconos integration is present.
        /// </summary>
        bool HasProConOSMultiprogOption { get; }

	    /// <summary>
        /// Gets a value indicating whether option catalog is present.
        /// </summary>
        bool HasProConOSCatalogOption { get; }

        /// <summary>
        /// Gets a value indicating whether the current controller has a multiprog project.
        /// </summary>
        bool HasMultiprogProject
        {
            // True when the current controller owns a MultiProg project; it can be true before
            // that project has been opened.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the multiprog project of the current controller has been opened yet.
        /// </summary>
        bool IsMultiprogProjectOpened
        {
            // The project can exist without being opened; IsMultiprogProjectCompiled and
            // IsMultiprogProjectSynchronized only have meaning once it has been opened.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the multiprog project of the current controller has been compiled yet.
        /// </summary>
        bool IsMultiprogProjectCompiled
        {
            // Reports whether the opened project has been compiled, which is a separate state from
            // whether it is synchronized with the application definition.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the multiprog project of the current controller have been synchronized with the application definition yet.
        /// </summary>
        bool IsMultiprogProjectSynchronized
        {
            // True only after the project has been synchronized with the application definition; a
            // compiled project can still be out of sync.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the multiprog project of the current controller is using fixed segments.
        /// </summary>
        bool IsMultiprogUsingFixedSegments
        {
            // With fixed segments, segment layout is taken from the project instead of being
            // recalculated.
            get;
        }

        /// <summary>
        /// Gets the deviceController.
        /// </summary>
        IDeviceController CurrentController
        {
            // The controller that all project state properties on this mediator refer to.
            get;
        }

        /// <summary>
        /// Gets the multiprog project data.
        /// </summary>
        IMpProjectData Project
        {
            // Data of the project that belongs to CurrentController.
            get;
        }

        /// <summary>
        /// Gets the multiProgProject settings.
        /// </summary>
        IMpProjectSettings ProjectSettings
        {
            // Settings that hold the connection mode and the library inclusion options.
            get;
        }

	    /// <summary>
        /// Creates a project based on an existing project depending on the controller type and ProconOS version.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="deviceController">The controller.</param>
        /// <param name="plcOptionIdentifier">Identifier of the plc option.</param>
        void ImportProject(string fileName, IDeviceController deviceController, string plcOptionIdentifier);

        /// <summary>
        /// Exports a multiprog project to the export directory.
        /// </summary>
        /// <param name="exportDirectory">The export directory name.</param>
        /// <param name="deviceController">The controller.</param>
        void ExportProject(string exportDirectory, IDeviceController deviceController);

	    /// <summary>
	    /// Exports the project as catalog.
	    /// </summary>
	    /// <param name="exportFile">The export file.</param>
	    /// <param name="optionsName">The name of the option.</param>
	    /// <param name="deviceController">The controller to export the file for.</param>
	    void ExportAsCatalog(string exportFile, String optionsName, IDeviceController deviceController);

	    /// <summary>
	    /// Determines whether the specified file contains the option.
	    /// </summary>
	    /// <param name="filePath">The file path.</param>
	    /// <param name="optionsName">The name of the option.</param>
	    /// <returns><c>true</c> if catalog has option; <c>false</c> otherwise.</returns>
	    bool CatalogFileContainsOption(string filePath, string optionsName);

        /// <summary>
        /// Determines whether catalog file can be open in the current multiprog.
        /// </summary>
        /// <param name="filePath">The catalog file path.</param>
        /// <returns>True, if catalog can be open; otherwise, false.</returns>
	    bool CanOpenCatalogFile(String filePath);

        /// <summary>
        /// Determines whether the multi prog project is in the current controller or not.
        /// </summary>
        /// <returns><c>true</c> if it is synchronized; otherwise <c>false</c>.</returns>
        bool IsMultiprogProjectInController(IDeviceController controller);

        /// <summary>
        /// Recomiles the application defined IO of the multiprog project.
        /// </summary>
        /// <param name="inputIOConfigs">The input io configuration.</param>
        /// <param name="outputIOConfigs">The output io configuration.</param>
        /// <param name="variablesAddresses">The variable address dictionary.</param>
        /// <param name="pddFlaggedVariables">The variable names that should get the address attribute.</param>
		void Recompile(IList<IMpIOConfiguration> inputIOConfigs, IList<IMpIOConfiguration> outputIOConfigs, IDictionary<string, string> variablesAddresses, IList<string> pddFlaggedVariables);
        
        /// <summary>
        /// Sets the PLC debug address for the current controller.
        /// </summary>
        /// <param name="address">The debug address name.</param>
        void SetControllerDebugAddress(string address);

        /// <summary>
        /// Gets the boot file.
        /// </summary>
        /// <returns>Returns the boot file as an array of bytes.</returns>
        byte[] GetBootFile();

        /// <summary>
        /// Activates the connection mode.
        /// </summary>
        /// <param name="connectionMode">The connection mode.</param>
        void ActivateConnectionMode([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "The attribute does not consider values defined within other assemblies")] MpConnectionMode connectionMode);
	}
}
