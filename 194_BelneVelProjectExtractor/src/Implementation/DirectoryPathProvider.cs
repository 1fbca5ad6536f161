/*
 * Supplies the two base folders the logger creator chooses between: the application's base
 * directory and the user's Personal (Documents) folder.
 */
using System;
using BelneVel.ProjectExtractor.Interfaces;

namespace BelneVel.ProjectExtractor.Implementation
{
  public class DirectoryPathProvider : IDirectoryPathProvider
  {
    public string ExecutionDirectory()
    {
      return AppDomain.CurrentDomain.BaseDirectory;
    }

    public string DocumentsDirectory()
    {
      return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    }
  }
}
