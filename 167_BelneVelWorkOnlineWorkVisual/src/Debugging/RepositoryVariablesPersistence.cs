/*
 * Persists watched-variable descriptions in a local ConfigMon.ini for a repository, with
 * ConfigMonIniPersistence handling the format. Reading opens the local file, first downloading it
 * from the controller's fixed ConfigMon path through the file handling facade when it is missing.
 * Writing creates the file through the same FileSystem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.Debugging.Watch;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnlineWorkVisual.Debugging
{
  public class RepositoryVariablesPersistence : IVariableDescriptionPersistence
  {
    private readonly Func<IFileHandlingFacade> fileHandlingFactory;

    private readonly string path;

    private readonly ConfigMonIniPersistence persistence;
    private IFileSystemOperations fileSystem;

    public static string ConfigMonPath => @"C:\KRC\USER\ConfigMon.ini";

    public RepositoryVariablesPersistence([NotNull] string path, Func<IFileHandlingFacade> fileHandlingFactory)
    {
      this.path = path ?? throw new ArgumentNullException(nameof (path));
      this.fileHandlingFactory = fileHandlingFactory;
      // Both delegates read the FileSystem property when called, so a replacement set through the
      // internal setter before first use is honoured.
      persistence = new ConfigMonIniPersistence(OpenRead, () => FileSystem.FileCreate(path));
    }

    public IList<VariableDescription> Read()
    {
      return persistence.Read();
    }

    public void Write(IList<VariableDescription> descriptions)
    {
      persistence.Write(descriptions);
    }

    public IFileSystemOperations FileSystem
    {
      // Creates a FileSystemWrapper on first access unless one was assigned.
      get => fileSystem ?? (fileSystem = new FileSystemWrapper());
      internal set => fileSystem = value;
    }

    private Stream OpenRead()
    {
      // Up to three attempts. After an exception, each one logs it and waits i*50 ms (50, then
      // 100, then 150) before retrying. After three failures it returns null. A missing file with
      // no factory returns null at once.
      for (int i = 1; i <= 3; i++)
        try
        {
          if (!FileSystem.FileExists(path))
          {
            if (fileHandlingFactory == null)
              return null;
            IFileHandlingFacade fileHandlingFacade = fileHandlingFactory();
            fileHandlingFacade.Download(ConfigMonPath, path);
          }

          return FileSystem.FileOpenRead(path);
        }
        catch (Exception ex)
        {
          DebugLogger.WriteError(ex);
          System.Threading.Thread.Sleep(i * 50);
        }

      return null;
    }
  }
}
