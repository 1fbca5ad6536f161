using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
	/// Provides access to the MultiProg application.
	/// </summary>
	public interface IMpTool
	{
        /// <summary>
        /// Raised when the multiprog tool has been closed.
        /// </summary>
        event EventHandler
			Closed;

        /// <summary>
        /// Raised when the project has been opened.
        /// </summary>
        event EventHandler ProjectOpened;

        /// <summary>
        /// Raised when the project has been closed.
        /// </summary>
        event EventHandler ProjectClosed;

        /// <summary>
        /// Raised when the project modified state has been changed.
        /// </summary>
        event EventHandler ProjectModifiedChanged;

        /// <summary>
        /// Occurs when project-structure has been changed.
        /// </summary>
        event EventHandler<MpChangedEventArgs> ProjectStructureChanged;

        /// <summary>
        /// Raised when the variable groups in the project have been changed.
        /// </summary>
        event EventHandler<MpChangedEventArgs> VariablesGroupsChanged;

        /// <summary>
        /// Raised when the variables have been changed.
        /// </summary>
        event EventHandler<MpChangedEventArgs> VariablesChanged;

        /// <summary>
        /// Raised when the data types have been changed.
        /// </summary>
        event EventHandler DataTypesChanged;

		/// <summary>
		/// Raised when the project compilation by multiprog has started.
		/// </summary>
		event EventHandler CompileStarted;

		/// <summary>
		/// Raised when the project has been compiled by multiprog.
		/// </summary>
		event EventHandler CompileCompleted;

	    /// <summary>
	    /// Raised when the project io configurations have been changed.
	    /// </summary>
	    event EventHandler ProjectIOConfigurationsChanged;

        /// <summary>
        /// Gets a value indicating whether the multiprog tool is installed.
        /// </summary>
        bool IsInstalled
        {
            // Tells whether the tool exists on this machine; it stays false regardless of project
            // state when not installed.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the multiprog tool is started.
        /// </summary>
        bool IsStarted
        {
            // Reports whether the tool process is running; IsInstalled only reports that it is
            // present on the machine.
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the multiprog tool is visible.
        /// </summary>
        bool Visible
        {
            // Reads whether the tool window is visible to the user.
            get;
            // Setting this only shows or hides the tool window; it does not start the tool.
            set;
        }



        /// <summary>
        /// Gets the current data.
        /// </summary>
        IMpProjectData CurrentData
        {
            // Data of the project that is loaded at the moment.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether a project is loaded.
        /// </summary>
        bool IsProjectLoaded
        {
            // Check this before using CurrentData or the project operations.
            get;
        }

        /// <summary>
        /// Gets the current project path.
        /// Returns an empty string is none is loaded right now.
        /// </summary>
        string CurrentProjectPath
        {
            // An empty string means no project is loaded, so check for it before building paths.
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current project is modified.
        /// </summary>
        bool CurrentProjectModified
        {
            // Reads whether the loaded project has unsaved changes; ProjectModifiedChanged reports
            // changes to this state.
            get;
            // Setting this marks the project as modified or clean without saving it.
            set;
        }

        /// <summary>
        /// Gets a value indicating whether the current project is compiled.
        /// </summary>
        bool CurrentProjectCompiled
        {
            // Tells whether the current project is compiled; Make and Rebuild block until
            // compilation has finished.
            get;
        }

        /// <summary>
        /// Gets the last exception that occurred while compiling.
        /// </summary>
        Exception LastCompileException
        {
            // The exception from the most recent compile; check it after CompileCompleted.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether a compile process is in progress.
        /// </summary>
        bool IsCompiling
        {
            // True between CompileStarted and CompileCompleted.
            get;
        }

        /// <summary>
        /// Gets the current multiprog *PP* application instance object.
        /// </summary>
        object CurrentApplicationInstance
        {
            // Typed as object because the tool's application instance type is not exposed through
            // this contract.
            get;
        }

        /// <summary>
        /// Gets the project IO configurations.
        /// </summary>
        IMpIOConfigurations ProjectIOConfigurations { get; }

        /// <summary>
        /// Starts the multiprog tool.
        /// </summary>
        void Start();

        /// <summary>
        /// Activates the multiprog tool.
        /// </summary>
        void Activate();

        /// <summary>
        /// Opens a project.
        /// </summary>
        /// <param name="fullPath">The full path of the project.</param>
        void OpenProject(string fullPath);

        /// <summary>
        /// Allows the user to chose a project template.
        /// </summary>
        /// <param name="owner">The window that provides the modal dialog box's owner window.</param>
        /// <param name="selectedTemplate">Contains the selected project template.</param>
        /// <param name="proconosVersion">The PlcVersion required by the project.</param>
        /// <param name="controllerType">Type of the controller.</param>
        /// <returns>True if the user selected a project template.</returns>
        bool SelectProjectTemplate(IWin32Window owner, out string selectedTemplate, string proconosVersion, string controllerType);

        /// <summary>
        /// Creates a project.
        /// </summary>
        /// <param name="templatePath">The template path.</param>
        /// <param name="fullPath">The full path.</param>
		void CreateProject(string templatePath, string fullPath);

        /// <summary>
        /// Saves the current project.
        /// </summary>
        void SaveProject();

        /// <summary>
        /// Closes the current project.
        /// </summary>
        void CloseProject();

	    /// <summary>
	    /// Sets Multiprog segments
	    /// </summary>
	    void SetIOConfiguration(IList<IMpIOConfiguration> inputIOConfigs, IList<IMpIOConfiguration> outputIOConfigs, IDictionary<string, string> variablesAddresses, IList<string> pddFlaggedVariables);


        /// <summary>
        /// Compiles the project.
        /// </summary>
        /// <remarks>This method blocks until the project compiled.</remarks>
        void Make();

        /// <summary>
        /// Rebuilds the project.
        /// </summary>
        /// <remarks>This method blocks until the project rebuilt.</remarks>
        void Rebuild();

        /// <summary>
        /// Gets the communication parameter of the project.
        /// </summary>
        /// <returns>The communication parameter</returns>
        string GetCommunicationParameter();

        /// <summary>
        /// Set the communication parameter of the project.
        /// </summary>
        /// <param name="parameter">The communication parameter</param>
        void SetCommunicationParameter(string parameter);
    }
}
