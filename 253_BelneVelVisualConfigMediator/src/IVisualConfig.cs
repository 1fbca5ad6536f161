using System;

namespace BelneVel.VisualConfig.Mediator
{
    /// <summary>
    /// The I/O mapping (VisualConfig) mediator: its view and its connection project.
    /// </summary>
    public interface IVisualConfig
    {
        /// <summary>
        /// Fires if the modification state of the project changed.
        /// </summary>
        event EventHandler ModificationChanged;

        /// <summary>
        /// Fires before the connections of a project are loaded.
        /// </summary>
        event EventHandler ConnectionsLoading;

        /// <summary>
        /// Gets a value indicating whether the project is modified.
        /// </summary>
        bool Modified { get; }

        /// <summary>
        /// Gets a value indicating whether the editor panel is visible.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// Gets a UI service of the mediator.
        /// </summary>
        object GetUIService(Type type);

        /// <summary>
        /// Clears the message logs before an evaluation starts.
        /// </summary>
        void ClearMessageLogs();

        /// <summary>
        /// Shows the project in the main form's caption.
        /// </summary>
        void SetMainFormProjectInfo(string projectPath);

        /// <summary>
        /// Creates a new project.
        /// </summary>
        void NewProject();

        /// <summary>
        /// Makes the editor panel visible.
        /// </summary>
        void OpenView();

        /// <summary>
        /// Hides the editor panel.
        /// </summary>
        void CloseView();

        /// <summary>
        /// Closes the current project.
        /// </summary>
        void CloseProject();

        /// <summary>
        /// Opens the project of <paramref name="file"/>.
        /// </summary>
        bool OpenProject(string file);

        /// <summary>
        /// Saves the current project into <paramref name="file"/>.
        /// </summary>
        bool SaveProject(string file);

        /// <summary>
        /// The version with which the given project was created or stored.
        /// </summary>
        string GetProjectVersion(string projectName);
    }
}
