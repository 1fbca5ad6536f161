/*
 * Finds, checks and reloads the files of trace results, where a trace's name is its result file
 * name minus the ending. GetPathsOfFilesToCopy lists the files that start with that name and drops
 * those belonging to longer-named traces. CheckDirectoryForDuplicateFiles throws an IOException
 * when the target directory already holds any of those files. Refresh rebuilds the files tab list,
 * reloads channels whose data files changed, and selects the previous trace result again.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport
{
  using System.IO;
  using System.Linq;
  using System.Text.RegularExpressions;

  using JetBrains.Annotations;

  using BelneVel.CoreUtil.Logging;
  using BelneVel.WorkVisual.Trace.Analysis.ImportExport.Interfaces;
  using BelneVel.WorkVisual.Trace.Analysis.Properties;
  using BelneVel.WorkVisual.Trace.Analysis.util;

  using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
  using BelneVel.WorkVisual.Trace.Analysis.ViewModel;

  public class TraceResultsImportExport : ITraceResultsImportExport
  {
    public string GetTraceName(string path, string ending)
    {
      if (string.IsNullOrEmpty(path))
      {
        return string.Empty;
      }

      // The ending is matched case-insensitively and only at the end of the file name. For
      // example, C:\T\Run1.AUF with ending .AUF gives Run1, and a name without that ending comes
      // back whole.
      return Regex.Replace(Path.GetFileName(path), string.Format("{0}$", ending), string.Empty, RegexOptions.IgnoreCase);
    }

    public System.Collections.Generic.List<string> GetPathsOfFilesToCopy(string sourcePath, string ending)
    {
      if (string.IsNullOrEmpty(sourcePath))
      {
        return new System.Collections.Generic.List<string>();
      }

      var traceName = this.GetTraceName(sourcePath, ending);
      if (string.IsNullOrEmpty(traceName))
      {
        return new System.Collections.Generic.List<string>();
      }

      var sourceDir = Path.GetDirectoryName(sourcePath);
      if (sourceDir == null)
      {
        return new System.Collections.Generic.List<string>();
      }

      // This is a prefix search, so for trace Run1 it also finds files of a trace named Run10, for
      // example Run10.AUF.
      var files = new System.Collections.ObjectModel.ReadOnlyCollection<string>(
        System.Linq.Enumerable.ToList(Directory.GetFiles(sourceDir, string.Format("{0}*", traceName))));

      return this.RemoveFileNamesStartingWithTraceName(files, sourcePath, ending);
    }

    public void CheckDirectoryForDuplicateFiles(System.Collections.Generic.IEnumerable<string> pathsOfFilesToCheck, string targetDirectory)
    {
      if (pathsOfFilesToCheck == null)
      {
        return;
      }

      var targetdirectory = targetDirectory;
      if (string.IsNullOrEmpty(targetdirectory))
      {
        return;
      }

      // Each distinct path is checked once, and only its file name is looked up in the target
      // directory. A null or empty entry throws an IOException when ToArray runs the filter.
      var existingFileNames =
        pathsOfFilesToCheck.Distinct().Where(
          name =>
          {
            if (string.IsNullOrEmpty(name))
            {
              throw new IOException(Resources.InvalidFileName);
            }

            return File.Exists(System.IO.Path.Combine(targetdirectory, Path.GetFileName(name)));
          }).Select(Path.GetFileName).ToArray();

      if (!existingFileNames.Any())
      {
        return;
      }

      // The message is the singular or plural heading, a blank line, then one file name per line.
      var messageLine1 = existingFileNames.Count() == 1
        ? Resources.AbortImportExportAlreadyExistingFile
        : Resources.AbortImportExportAlreadyExistingFiles;
      var fileNames = string.Join(System.Environment.NewLine, existingFileNames);
      throw new IOException(string.Format("{0}{1}{1}{2}", messageLine1, System.Environment.NewLine, fileNames));
    }

    public bool Refresh([NotNull] TraceAnalysisViewModel traceAnalysisViewModel, [NotNull] System.Collections.Generic.IList<string> changedFilePaths, [NotNull] IFullChannelHeaderRefresher fullChannelHeaderRefresher)
    {
      if (traceAnalysisViewModel == null)
      {
        throw new System.ArgumentNullException("traceAnalysisViewModel");
      }

      if (changedFilePaths == null)
      {
        throw new System.ArgumentNullException("changedFilePaths");
      }

      if (fullChannelHeaderRefresher == null)
      {
        throw new System.ArgumentNullException("fullChannelHeaderRefresher");
      }

      FilesTabViewModel filesTabViewModel = null;
      if (traceAnalysisViewModel.FilesTabVM != null)
      {
        filesTabViewModel = traceAnalysisViewModel.FilesTabVM as FilesTabViewModel;
      }

      if (filesTabViewModel == null)
      {
        DebugLogger.WriteInfo("General", "Refresh: traceAnalysisViewModel.FilesTabVM is null or not a FilesTabViewModel. Refresh is not possible.");
        return false;
      }

      try
      {
        // Read before RefreshTraceFileList so the same result can be selected again afterwards.
        var selectedTraceResultBeforeRefresh = filesTabViewModel.SelectedAvailableTraceResult;
        filesTabViewModel.RefreshTraceFileList();

        // With no changed paths, only the list is rebuilt and the selection restored; no channels
        // are reloaded.
        if (changedFilePaths.Any())
        {
          var filesToReload = GetFilesToReload(filesTabViewModel, changedFilePaths);

          var refreshedResult = fullChannelHeaderRefresher.RefreshChannels(filesToReload, filesTabViewModel.SelectedChannels, filesTabViewModel.AvailableTraceResults);
          if (traceAnalysisViewModel.RefreshCommand.CanExecute(refreshedResult))
          {
            traceAnalysisViewModel.RefreshCommand.Execute(refreshedResult);
          }
        }

        if (!string.IsNullOrEmpty(selectedTraceResultBeforeRefresh))
        {
          filesTabViewModel.SetSelectedTraceResult(selectedTraceResultBeforeRefresh);
        }
      }
      catch (System.Exception exception)
      {
        // Any failure inside the try block is logged and reported as false, while the argument
        // checks above throw instead.
        DebugLogger.WriteInfo("General", string.Format("Refresh: Exception occured: {0}, {1}", System.Environment.NewLine, exception.Message));
        return false;
      }

      return true;
    }

    private static System.Collections.Generic.IEnumerable<string> GetFilesToReload(
        FilesTabViewModel filesTabViewModel, 
        System.Collections.Generic.ICollection<string> changedFilePathsList)
    {
      // Union removes paths shared by selected and available channels, and only paths in the
      // changed list are kept. For example, selected a.dat, available a.dat and b.dat, and changed
      // b.dat and c.dat give b.dat.
      return filesTabViewModel.SelectedChannels
        .Select(x => x.DatFileFullPath).Union(
          filesTabViewModel.AvailableChannels.Select(x => x.DatFileFullPath)).ToList().Where(changedFilePathsList.Contains).ToList();
    }

    private System.Collections.Generic.List<string> RemoveFileNamesStartingWithTraceName(System.Collections.ObjectModel.ReadOnlyCollection<string> files, string sourcePath, string ending)
    {
      var copy = System.Linq.Enumerable.ToList(files);

      // EndsWith here is an ordinal, case-insensitive comparison, like the case-insensitive match
      // in GetTraceName.
      var paths = files.Where(f => f.EndsWith(ending, System.StringComparison.OrdinalIgnoreCase)).ToList();
      // With at most one candidate ending in the result suffix, no other result file shares the
      // prefix, so all files are kept.
      if (paths.Count() <= 1)
      {
        return System.Linq.Enumerable.ToList(copy);
      }

      // The source's own result file is taken out, leaving the result files of other traces whose
      // names start with this trace's name.
      paths.Remove(sourcePath);

      var remove = new System.Collections.Generic.List<string>();

      foreach (var path in paths)
      {
        var traceName = this.GetTraceName(path, ending);
        remove.AddRange(copy.Where(f =>
        {
          var tempFile = Path.GetFileName(f);
          // This uses the default culture-sensitive, case-sensitive StartsWith. For Run10.AUF it
          // drops every file starting with Run10, leaving Run1.AUF and Run1's other files.
          return tempFile == null ? false : tempFile.StartsWith(traceName);
        }));
      }

      foreach (var file in remove)
      {
        copy.Remove(file);
      }

      return copy;
    }

  }
}
