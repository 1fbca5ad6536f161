namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport.Interfaces
{
  using System.Collections.Generic;

  using JetBrains.Annotations;

  using BelneVel.WorkVisual.Trace.Analysis.ViewModel;
  using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;

  /// <summary>
  /// Interface for any class that exports or imports trace results data (files).
  /// </summary>
  public interface ITraceResultsImportExport
  {
    /// <summary>
    /// Retrieves list of paths for all files belonging to a given trace result that should be exported
    /// </summary>
    /// <param name="sourcePath">Path of the trace result file to export</param>
    /// <param name="ending">Suffix for result files, e.g. .AUF</param>
    /// <returns>List of all file paths within the directory of the given trace result that should be exported</returns>
    System.Collections.Generic.List<string> GetPathsOfFilesToCopy(string sourcePath, string ending);

    /// <summary>
    /// Retrieves the valid result trace name out of the given path
    /// </summary>
    /// <param name="path">Path of the trace result file</param>
    /// <param name="ending">Suffix for result files</param>
    /// <returns>Name of specified trace</returns>
    string GetTraceName(string path, string ending);

    /// <summary>
    /// Checks the content of a folder for files with the same name
    /// </summary>
    /// <param name="pathsOfFilesToCheck">Paths of the files that should be checked</param>
    /// <param name="targetDirectory">Directory in which should be checked</param>
    void CheckDirectoryForDuplicateFiles(IEnumerable<string> pathsOfFilesToCheck, string targetDirectory);

    /// <summary>
    /// Refreshes file list, selected channels and opened files based on the path given in the file table ("selectedAvailableTraceResult").
    /// </summary>
    /// <param name="traceAnalysisViewModel">View model of the view displaying <see cref="FilesTabViewModel"/></param>
    /// <param name="changedFilePaths">List of changed file paths, meaning either added or changed</param>
    /// <param name="fullChannelHeaderRefresher">Refresher for <see cref="FullChannelHeader"/></param>
    /// <returns>True: If files are loaded successfully. False: If loading fails, e.g. because the files tab view model is missing or an exception occurs.</returns>
    bool Refresh([NotNull] TraceAnalysisViewModel traceAnalysisViewModel, [NotNull] System.Collections.Generic.IList<string> changedFilePaths, [NotNull] IFullChannelHeaderRefresher fullChannelHeaderRefresher);
  }
}
