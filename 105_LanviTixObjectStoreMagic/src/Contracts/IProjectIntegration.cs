namespace LanviTix.ObjectStoreMagic.Contracts
{
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.RoboTeam;
    using LanviTix.Progress;
    using System;
    using System.Threading;

    /// <summary>
    /// Defines the services which are provided by the OpenBC addin and needed by WorkVisual addins.
    /// </summary>
    public interface IProjectIntegration
    {
        /// <summary>
        /// Determines if the opened project is a OpenBC project.
        /// </summary>
        bool IsProjectOpen { get; }

        /// <summary>
        /// Exports the WorkVisual project.
        /// </summary>
        /// <param name="desiredProjectFilePath">The target directory and name for the exported project.</param>
        /// <param name="overwrite">Determines if the file exchange will overwrite an existing project.</param>
        /// <param name="includeLayout">Determines if this file exchange will include the current application layout.</param>
        void ExportProject(string desiredProjectFilePath, bool overwrite, bool includeLayout);

        /// <summary>
        /// Determines if the currently opened project can be exported.
        /// </summary>
        /// <param name="errorMessage">An error message that notifies the user why the project cannot be exported.</param>
        bool CanExportProject(out string errorMessage);

        /// <summary>
        /// Imports a project from a file and opens it immediately.
        /// </summary>
        /// <param name="projectFilePath">The file path of the project.</param>
        void ImportProject(string projectFilePath);

        /// <summary>
        /// Synchronizes the changed OpenBC project to the simulated components.
        /// </summary>
        void SyncToSimulation(bool overwriteSceneInfo);

        /// <summary>
        /// Synchronizes the simulated components to the OpenBc project.
        /// </summary>
        void SyncToProject();

        /// <summary>
        /// Gets a flag, whether the code generation was requested at least once with or without immediate flag.
        /// </summary>
        bool IsCodeGenerationRequested { get; }

        /// <summary>
        /// Requests the code generation in KRC for FB and SS.
        /// </summary>
        /// <param name="immediate">Flag, whether the code generation should start synchronously</param>
        /// <param name="progress">Progress instance for code generation</param>
        /// <param name="cancellationToken">Cancellation token for code generation</param>
        /// <param name="throwOnFail">Flag, whether the code generation should throw if an error occurs or not</param>
        void RequestCodeGeneration(bool immediate, bool throwOnFail, IProgressReporter progress,
            CancellationToken cancellationToken);

        /// <summary>
        /// Requests the code generation in KRC using a filter for devices.
        /// </summary>
        /// <param name="immediate">Flag, whether the code generation should start synchronously</param>
        /// <param name="filter">Code generation exclusion filter</param>
        /// <param name="progress">Progress instance for code generation</param>
        /// <param name="cancellationToken">Cancellation token for code generation</param>
        /// <param name="throwOnFail">Flag, whether the code generation should throw if an error occurs or not</param>
        void RequestCodeGeneration(bool immediate, bool throwOnFail, CodeGenerationFilter filter,
            IProgressReporter progress, CancellationToken cancellationToken);
    }
}
