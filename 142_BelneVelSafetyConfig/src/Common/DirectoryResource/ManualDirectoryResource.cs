/*
 * Wraps a directory path the caller already owns. Dispose does nothing, so the directory is never
 * deleted; an empty path is rejected with ArgumentNullException, just like null.
 */
namespace BelneVel.SafetyConfig.Common.DirectoryResource
{
  using System;


  public sealed class ManualDirectoryResource : IDirectoryResource
  {
    public ManualDirectoryResource(string directoryPath)
    {
      if (String.IsNullOrEmpty(directoryPath))
      {
        throw new ArgumentNullException("directoryPath");
      }

      DirectoryPath = directoryPath;
    }

    public void Dispose()
    {
    }

    public string DirectoryPath { get; private set; }
  }
}
