/*
 * Creates a uniquely named "SC-" directory under the system temp path, and deletes it with all its
 * contents when disposed. A finalizer runs the same cleanup if Dispose is never called, and the
 * disposed flag makes the cleanup run at most once.
 */
namespace BelneVel.SafetyConfig.Common.DirectoryResource
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;

  using BelneVel.CoreUtil.IO;


  public sealed class TemporaryDirectoryResource : IDirectoryResource
  {
    #region fields
    private bool disposed;
    #endregion

    #region construction and destruction
    public TemporaryDirectoryResource()
    {
      DirectoryPath = Path.Combine(Path.GetTempPath(), String.Format("SC-{0}", Guid.NewGuid()));
      FileExtended.DeleteIfExisting(DirectoryPath);
      Directory.CreateDirectory(DirectoryPath);
    }

    ~TemporaryDirectoryResource()
    {
      Dispose();
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      if (!this.disposed)
      {
        try
        {
          // An IOException, such as a file still in use, is swallowed and the directory is left
          // behind. Other exceptions propagate, but the finally block still marks the object as
          // disposed.
          Directory.Delete(DirectoryPath, true);
        }
#pragma warning disable 168
        catch (IOException ex)
#pragma warning restore 168
        {
          //ignore
        }
        finally
        {
          // Once Dispose has run, the finalizer is no longer needed.
          GC.SuppressFinalize(this);
          this.disposed = true;
        }
      }
    }
    #endregion

    #region properties

    public string DirectoryPath { get; private set; }
    #endregion
  }
}
