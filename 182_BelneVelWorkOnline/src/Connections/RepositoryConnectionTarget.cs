/*
 * Adapts an IFileRepository to the IConnectionTarget contract. Most operations forward straight to
 * the repository and turn repository entries into their RepositoryPath strings. Known exception
 * types are wrapped with a formatted resource message through ConnectionTargetExceptionBuilder.
 * Checksums and Write go through OpenRead and OpenWrite, so they get the same wrapping. The
 * description it reports pairs its own full type name with the repository root path, which is the
 * pair TargetFactory later resolves and initializes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.WorkOnline.Connections.OperatingContext;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Properties;

namespace BelneVel.WorkOnline.Connections
{
  public class RepositoryConnectionTarget : IConnectionTarget
  {
    [NotNull]
    public IFileRepository Repository { get; }

    public RepositoryConnectionTarget([NotNull] IFileRepository repository)
    {
      this.Repository = repository ?? throw new ArgumentNullException(nameof(repository));
    }

    public event EventHandler AvailabilityChanged;
    public event EventHandler ConnectionChanged;

    public IOperatingContext CreateOperatingContext()
    {
      return new DefaultOperatingContext();
    }

    /// <summary>
    /// The connection string is not used here; each call only raises ConnectionChanged, so
    /// listeners hear of it once per Initialize.
    /// </summary>
    public void Initialize(string connectionString)
    {
      this.ConnectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public bool IsAvailable
    {
      // Reading this property throws NotSupportedException, as does CheckAvailability, so callers
      // cannot poll availability on this target.
      get { throw new NotSupportedException(); }
    }

    public ConnectionDescription GetConnectionDescription()
    {
      // Type is the runtime type's full name, so a subclass records its own name; the connection
      // string is the repository root path.
      return new ConnectionDescription(this.GetType().FullName, this.Repository.RootPath);
    }

    public void CheckAvailability()
    {
      throw new NotSupportedException();
    }

    public void CreateDirectory(string path)
    {
      this.Repository.CreateDirectory(path);
    }

    public bool FileExists(string path)
    {
      return this.Repository.FileExists(path);
    }

    public IList<TargetInfo> GetInfos(IEnumerable<string> directoryPaths, bool recursive)
    {
      var targetInfos = new List<TargetInfo>();
      // Each file is opened twice, once per checksum. Entries follow the order of directoryPaths,
      // and a path listed twice, or nested under another path when recursive is true, yields
      // repeated entries.
      foreach (var directoryPath in directoryPaths)
      {
        var files = this.Repository.GetFiles(directoryPath, recursive);
        foreach (var file in files)
        {
          var checksum = this.GetFileChecksum(file.FullPath);
          var simpleChecksum = this.GetSimpleFileChecksum(file.FullPath);
          TargetInfo p = new TargetFileInfo(file.RepositoryPath, checksum, simpleChecksum);
          targetInfos.Add(p);
        }
      }

      return targetInfos;
    }

    public IList<string> GetFiles(string directoryPath, bool recursive)
    {
      return this.Repository.GetFiles(directoryPath, recursive).Select(f => f.RepositoryPath).ToList();
    }

    public IList<string> GetFiles()
    {
      return this.Repository.GetFiles().Select(f => f.RepositoryPath).ToList();
    }

    public void DeleteDirectory(string path, bool recursive)
    {
      // Forwards to the one-argument overload, which wraps the repository's exceptions.
      this.DeleteDirectory(path);
    }

    public void DeleteFile(string filePath)
    {
      try
      {
        // UnauthorizedAccessException and NotSupportedException do not derive from IOException, so
        // the order of these catches does not change which one runs. The IOException catch also
        // takes subclasses such as FileNotFoundException, and any other exception type propagates
        // unwrapped.
        this.Repository.DeleteFile(filePath);
      }
      catch (UnauthorizedAccessException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_DeleteFileUnauthorizedAccessException, filePath), e);
      }
      catch (NotSupportedException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<NotSupportedException>(
          string.Format(Resources.ConnectionTarget_DeleteFileNotSupportedException, filePath), e);
      }
      catch (IOException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_DeleteFileIOException, filePath), e);
      }
    }

    public void DeleteDirectory(string path)
    {
      try
      {
        this.Repository.DeleteDirectory(path);
      }
      catch (UnauthorizedAccessException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_DeleteDirectoryUnauthorizedAccessException, path), e);
      }
      catch (IOException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_DeleteDirectoryIOException, path), e);
      }
    }

    public bool DirectoryExists(string path)
    {
      return this.Repository.DirectoryExists(path);
    }

    public IList<string> GetDirectories(bool recursive)
    {
      // Breadth-first walk: root directories come first, then each level's children in queue
      // order. For roots A and B where A holds A/C, the result is A, B, A/C; with recursive false
      // only A and B are returned.
      var rootDirectories = this.Repository.GetDirectories().Select(d => d.RepositoryPath).ToList();
      var dequeue = new Queue<string>(rootDirectories);
      var directories = new List<string>(rootDirectories);
      while (recursive && dequeue.Count > 0)
      {
        string currentPath = dequeue.Dequeue();
        var currentDirectories = this.Repository.GetDirectories(currentPath);
        if (currentDirectories.Count > 0)
        {
          var children = currentDirectories.Select(d => d.RepositoryPath);
          foreach (string p in children)
          {
            // Each child is queued so its own subdirectories are fetched on a later pass, and it
            // is added to the result at the same time.
            dequeue.Enqueue(p);
            directories.Add(p);
          }
        }
      }

      return directories;
    }

    public void MoveDirectory(string currentPath, string newPath)
    {
      try
      {
        this.Repository.MoveDirectory(currentPath, newPath);
      }
      catch (UnauthorizedAccessException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_DeleteDirectoryUnauthorizedAccessException, currentPath, newPath),
          e);
      }
      catch (IOException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_DeleteDirectoryIOException, currentPath, newPath), e);
      }
    }

    public void MoveFile(string currentPath, string newPath)
    {
      try
      {
        // Wraps the repository move, mapping each caught exception type to a message formatted
        // with both paths.
        this.Repository.MoveFile(currentPath, newPath);
      }
      catch (UnauthorizedAccessException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_MoveFileUnauthorizedAccessException, currentPath, newPath), e);
      }
      catch (NotSupportedException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<NotSupportedException>(
          string.Format(Resources.ConnectionTarget_MoveFileNotSupportedException, currentPath, newPath), e);
      }
      catch (IOException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_MoveFileIOException, currentPath, newPath), e);
      }
    }

    public Stream OpenRead(string filePath)
    {
      try
      {
        // The returned stream belongs to the caller, who must dispose it; exceptions are wrapped
        // per type with the file path in the message.
        return this.Repository.OpenRead(filePath);
      }
      catch (IOException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_OpenReadIOException, filePath), e);
      }
      catch (System.Security.SecurityException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<System.Security.SecurityException>(
          string.Format(Resources.ConnectionTarget_OpenReadSecurityException, filePath), e);
      }
      catch (UnauthorizedAccessException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_OpenReadUnauthorizedAccessException, filePath), e);
      }
      catch (NotSupportedException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<NotSupportedException>(
          string.Format(Resources.ConnectionTarget_OpenReadNotSupportedException, filePath), e);
      }
    }

    public Stream OpenWrite(string filePath)
    {
      try
      {
        // Same ownership as OpenRead: the caller disposes the returned stream.
        return this.Repository.OpenWrite(filePath);
      }
      catch (UnauthorizedAccessException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_OpenWriteUnauthorizedAccessException, filePath), e);
      }
      catch (NotSupportedException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<NotSupportedException>(
          string.Format(Resources.ConnectionTarget_OpenWriteNotSupportedException, filePath), e);
      }
      catch (IOException e)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_OpenWriteIOException, filePath), e);
      }
    }

    public string GetFileChecksum(string path)
    {
      // The stream is disposed once the MD5 checksum is computed, so no handle stays open between
      // calls.
      using (var stream = this.OpenRead(path))
      {
        return new Md5ChecksumProvider().GetChecksum(stream);
      }
    }

    public string GetSimpleFileChecksum(string path)
    {
      using (var stream = this.OpenRead(path))
      {
        // Same open-and-dispose pattern as GetFileChecksum, with the simpler checksum from
        // FileExtended.
        return FileExtended.GetSimpleChecksum(stream);
      }
    }

    public void Write(string filePath, Stream stream)
    {
      // Only the destination stream is disposed here; the source stream stays with the caller.
      using (var fileStream = this.OpenWrite(filePath))
      {
        StreamCopy.CopyStream(stream, fileStream);
      }
    }

    public bool IsConnected()
    {
      // This target keeps no connection state, so it always reports true.
      return true;
    }

    protected virtual void OnTargetAvailabilityChanged()
    {
      // Raises AvailabilityChanged with empty args; subclasses can override it to add behaviour.
      this.AvailabilityChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
