using System;
using System.ComponentModel;
using System.Resources;

namespace Syritia.Tool
{
    /// <summary>
    /// Every tool wrapper fulfils this contract. Projects are passed as object, so each
    /// implementation decides what type or path it accepts. All documented failures derive from
    /// ToolException, so a caller can catch that base class to handle any of them. Members marked
    /// "see exceptions of Start" can fail in the same ways Start does. CompileAsync only starts the
    /// work. Check IsCompiling and wait for CompileCompleted, whose AsyncCompletedEventArgs carry
    /// the error or cancellation, instead of reading results when the call returns. OpenProject and
    /// SaveProject report a user cancellation by returning false rather than throwing, so a false
    /// result must not be treated as success. When ProjectUpdateRequired returns true, the project
    /// content is no longer compatible with this tool version, and UpdateProject performs the
    /// conversion for that case. ProjectChanged is raised alike for open, close, update and save,
    /// and its plain EventArgs carry no detail, so handlers must read CurrentProject to learn the
    /// new state.
    /// </summary>
    public interface ITool
    {
        #region Compiler

        /// <summary>
        /// Checks whether the tool is capable of compiling the current project.
        /// </summary>
        /// <returns><see langword="true" /> if the project can be compiled; otherwise, <see langword="false" /></returns>
        /// <exception cref="ToolException">See exceptions of <see cref="Start"/>.</exception>
        bool CanCompile { get; }

        /// <summary>
        /// Starts asynchronous compilation of the current project.
        /// </summary>
        /// <exception cref="ToolProjectNotLoadedException">Failed to compile the project due to a missing project.</exception>
        /// <exception cref="ToolCompilerException">Failed to compile the project due to a compiler specific issue.</exception>
        /// <exception cref="ToolGeneralException">Failed to compile the project for another reason.</exception>
        /// <exception cref="ToolException">See exceptions of <see cref="Start"/>.</exception>
        void CompileAsync();

        /// <summary>
        /// Checks whether any compiler instances are running.
        /// </summary>
        /// <returns><see langword="true" /> if any compiler instances are running; otherwise, <see langword="false" />.</returns>
        bool IsCompiling { get; }

        /// <summary>
        /// Occurs when one or more instances of the tool have finished compilation.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> CompileCompleted;

        #endregion

        #region Changes in current project

        /// <summary>
        /// Gets the paths of all files containing compiled code of the specified project path.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>The paths of all files containing compiled code of the project.</returns>
        /// <exception cref="ToolGeneralException">Failed to find or evaluate files for another reason.</exception>
        string[] GetCompiledFiles(object project);

        /// <summary>
        /// Gets or sets a value indicating whether unsaved changes exist.
        /// </summary>
        /// <value><see langword="true" /> if unsaved changes exist; otherwise, <see langword="false" />.</value>
        bool IsProjectModified { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the window is visible.
        /// </summary>
        /// <value><see langword="true"/> if the window is visible; otherwise, <see langword="false"/>.</value>
        /// <exception cref="ToolException">See exceptions of <see cref="Start"/> and <see cref="Exception.Message"/> for details.</exception>
        bool Visible { get; set; }

        #endregion

        #region General

        /// <summary>
        /// Starts the tool; the window opens.
        /// </summary>
        /// <exception cref="ToolGeneralException">Failed to start the tool.</exception>
        void Start();

        /// <summary>
        /// Closes the tool.
        /// </summary>
        /// <exception cref="ToolException">See exceptions of <see cref="Start"/>.</exception>
        void Close();

        #endregion

        #region Local project related

        /// <summary>
        /// Creates a new project at the specified project path.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <exception cref="ToolNotAccessibleException">Can't create project folder.</exception>
        void NewProject(object project);

        /// <summary>
        /// Opens the project of the specified path.
        /// </summary>
        /// <param name="project">The project path to open.</param>
        /// <returns><see langword="true" /> if the project is opened; <see langword="false" /> if the user has cancelled opening.</returns>
        /// <exception cref="ToolGeneralException">Failed to open the project due to a missing reference.</exception>
        bool OpenProject(object project);

        /// <summary>
        /// Saves the current project.
        /// </summary>
        /// <param name="project">The project. Can be null.</param>
        /// <returns><see langword="true" /> if the project is saved; <see langword="false" /> if the user has cancelled saving.</returns>
        /// <exception cref="ToolProjectNotLoadedException">Failed to save the project, because no project could be found.</exception>
        bool SaveProject(object project);

        /// <summary>
        /// Closes the current project.
        /// </summary>
        void CloseProject();

        #endregion

        #region Global project related

        /// <summary>
        /// Gets the current project.
        /// </summary>
        /// <value>The current project.</value>
        object CurrentProject { get; }

        /// <summary>
        /// Occurs when a project has opened, closed, updated, saved.
        /// </summary>
        event EventHandler ProjectChanged;

        #endregion

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        string ToolVersion { get; }

        /// <summary>
        /// Checks whether the version of the project is supported by the current tool version.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns><see langword="true" /> if the content of the specified project isn't compatible anymore.</returns>
        /// <exception cref="ToolException">See exceptions of <see cref="Start"/>.</exception>
        bool ProjectUpdateRequired(object project);

        /// <summary>
        /// Converts the project of the specified path to be supported by the current used tool version.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <exception cref="ToolGeneralException">Failed to find or update project files.</exception>
        /// <exception cref="ToolException">See exceptions of <see cref="Start"/>.</exception>
        void UpdateProject(object project);

        /// <remarks>
        /// Warning: Using this method causes compatibility problems in this ToolCaller with newer versions of the respective tool! Use only if no generic ToolCaller method (like e.g. ItalicaFrame.SaveProject()) can do the same job.
        /// </remarks>
        void ExecuteSpecificCommand(string command, params object[] args);

        /// <summary>
        /// Unlike ToolVersion and CurrentProject, this member is settable. The contract here gives
        /// it no format, so callers should not rely on a particular value.
        /// </summary>
        string SystemName { get; set; }
    }
}
