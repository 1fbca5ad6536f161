/*
 * Builds the ProjectExtractorLogger. It first picks a log directory: the custom one if given,
 * otherwise the execution directory. It switches to Documents\ProjectExtractor when that directory
 * can't be created or isn't accessible, and empties an oversized log file. Once the logger exists,
 * it records a warning about the fallback and an error if the custom path names a file. Directory
 * checks go through the injected providers; the size check and truncation use System.IO directly.
 */
using System.IO;
using BelneVel.ProjectExtractor.Interfaces;
using Resources = BelneVel.ProjectExtractor.Properties.Resources;

namespace BelneVel.ProjectExtractor.Implementation
{
  public class ProjectExtractorLoggerCreator
  {
    private readonly IDirectoryPathProvider directoryPathProvider;
    private readonly IFileSystemAccessExtended fileSystemAccess;

    public ProjectExtractorLoggerCreator(IDirectoryPathProvider directoryPathProvider, IFileSystemAccessExtended fileSystemAccess)
    {
      this.directoryPathProvider = directoryPathProvider;
      this.fileSystemAccess = fileSystemAccess;
    }

    public ProjectExtractorLogger CreateLogger(string customLogDirectory, int maxLogFileSize)
    {
      var logDirectory = GetLogDirectory(customLogDirectory);
      var logDirectoryCreationSuccessful = true;

      try
      {
        // This may fail if there is no write permission to the directory.
        CreateLogDirectoryIfNeeded(logDirectory);
      }
      catch
      {
        logDirectoryCreationSuccessful = false;
      }

      // The original choice is kept so the fallback warning can name both directories.
      var logDirectoryOriginalValue = logDirectory;

      var logDirectoryAccessible = fileSystemAccess.IsDirectoryAccessible(logDirectory);
      if(!logDirectoryAccessible || !logDirectoryCreationSuccessful)
      {
        logDirectory = Path.Combine(directoryPathProvider.DocumentsDirectory(), "ProjectExtractor");
        // This second creation is not inside a try, so if the Documents fallback also fails, the
        // exception leaves CreateLogger.
        CreateLogDirectoryIfNeeded(logDirectory);
      }

      var logFilePath = GetLogFilePath(logDirectory);
      ClearLogFileIfNeeded(maxLogFileSize, logFilePath);

      var projectExtractorLogger = new ProjectExtractorLogger(logFilePath);
      // The warning is written only now, because before this point there was no logger to write it
      // to.
      if(!logDirectoryAccessible || !logDirectoryCreationSuccessful)
      {
        projectExtractorLogger.WriteWarning(string.Format(Resources.LogDirectoryAccessDeniedWarning, logDirectoryOriginalValue, logDirectory));
      }

      // This checks the raw argument, which GetLogDirectory already skipped when it names a file,
      // so the error explains why the execution directory was used.
      if(fileSystemAccess.FileExists(customLogDirectory))
      {
        projectExtractorLogger.WriteError(string.Format(Resources.LogDirectoryExistsAsFileError, customLogDirectory));
      }

      return projectExtractorLogger;
    }

    private static string GetLogFilePath(string logDirectory)
    {
      return Path.Combine(logDirectory, "ProjectExtractor.log");
    }

    private static void ClearLogFileIfNeeded(int maximumLogFileSize, string logFilePath)
    {
      if(!File.Exists(logFilePath))
      {
        return;
      }

      // A limit of zero or below means 10 MB. Example: with limit 5, a 5,242,880-byte file gives
      // exactly 5.0 MB, which meets ">=" and is emptied.
      var maximumFileSizeInMegaByte = 10;
      if(maximumLogFileSize > 0)
      {
        maximumFileSizeInMegaByte = maximumLogFileSize;
      }

      var logFileInfo = new FileInfo(logFilePath);
      var sizeInByte = ( double ) logFileInfo.Length;
      const double megaByte = 1024.0 * 1024.0;
      if(sizeInByte / megaByte >= maximumFileSizeInMegaByte)
      {
        // The file is emptied in place rather than deleted, so the new logger appends to the same
        // path.
        File.WriteAllText(logFilePath, string.Empty);
      }
    }

    private void CreateLogDirectoryIfNeeded(string logDirectory)
    {
      if(!fileSystemAccess.DirectoryExists(logDirectory))
      {
        fileSystemAccess.CreateDirectory(logDirectory);
      }
    }

    /// <summary>
    /// Falls back to the execution directory when the argument is null, empty or an existing file;
    /// any other path is returned even if it doesn't exist yet.
    /// </summary>
    private string GetLogDirectory(string logDirectory)
    {
      var possibleLogDirectory = directoryPathProvider.ExecutionDirectory();

      if(!string.IsNullOrEmpty(logDirectory))
      {
        // if logDirectory is a file it will be ignored.
        if(!fileSystemAccess.FileExists(logDirectory))
        {
          possibleLogDirectory = logDirectory;
        }
      }

      return possibleLogDirectory;
    }
  }
}
