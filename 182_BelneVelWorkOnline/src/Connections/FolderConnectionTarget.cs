namespace BelneVel.WorkOnline.Connections
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using JetBrains.Annotations;

  using BelneVel.CoreUtil.IO;
  using BelneVel.WorkOnline.Contracts;
  using BelneVel.WorkOnline.Properties;

  /// <summary>
  /// Exposes a local folder as a connection target. Callers pass relative paths, which are expanded
  /// under ConnectionString, and listings are collapsed back to relative form. Availability is
  /// cached in isAvailable and refreshed by a watcher on the parent folder.
  /// </summary>
  public class FolderConnectionTarget : IConnectionTarget, IDisposable
  {
    private FileSystemWatcher folderExistsWatcher;
    private bool isAvailable;
    private bool isDisposed = false;

    /// <inheritdoc />
    public IList<string> GetDirectories(bool recursive)
    {
      var directoryNames = new List<string>(100);
      var dirInfo = new DirectoryInfo(this.ConnectionString);
      // Only directories whose name followed by a colon is a known mirror are taken; a folder
      // named C is tested as "C:". Each taken directory then contributes all its subdirectories,
      // whatever the recursive flag says.
      foreach (DirectoryInfo di in dirInfo.GetDirectories("*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
      {
        if (KnownMirrors.IsKnownMirror(di.Name + ":"))
        {
          directoryNames.Add(di.FullName);
          directoryNames.AddRange(Directory.GetDirectories(di.FullName, "*", SearchOption.AllDirectories));
        }
      }

      // Results are returned relative to ConnectionString, in the form the other methods accept as
      // input.
      return directoryNames
        .Select(p => KnownMirrors.CollapseToRelativePath(this.ConnectionString, p))
        .ToList();
    }

    /// <summary>
    /// Maps a caller's relative path into the mirror folder. A null path throws
    /// ArgumentNullException, which FileExists, DirectoryExists and the other callers rely on.
    /// </summary>
    internal string TransformPath([NotNull] string filePath)
    {
      if (filePath == null)
      {
        throw new ArgumentNullException(nameof(filePath));
      }

      return KnownMirrors.ExpandToAbsolutePath(this.ConnectionString, filePath);
    }

    /// <summary>
    /// Gets or sets the connection string.
    /// </summary>
    /// <value>The connection string.</value>
    [System.Xml.Serialization.XmlIgnore]
    public string ConnectionString { get; private set; }

    public bool IsAvailable
    {
      get
      {
        return this.isAvailable;
      }
    }

    /// <summary>Opens the write.</summary>
    /// <param name="filePath">The file path.</param>
    /// <returns>A stream to able to write files.</returns>
    public Stream OpenWrite([NotNull] string filePath)
    {
      if (filePath == null)
      {
        throw new ArgumentNullException(nameof(filePath));
      }

      var transformedPath = this.TransformPath(filePath);
      // Missing parent folders are created before opening. Failures here happen outside the try
      // block and reach the caller unwrapped.
      EnsureDirectory(transformedPath);
      try
      {
        // An existing file is truncated, so no old tail remains after shorter content.
        return new FileStream(transformedPath, FileMode.Create, FileAccess.Write, FileShare.None);
      }
      catch (UnauthorizedAccessException unauthorizedAccessException)
      {
        // Messages name the caller's relative path, not the expanded one.
        // UnauthorizedAccessException and NotSupportedException are not IOExceptions, so each
        // needs its own catch. IOException also covers DirectoryNotFoundException and
        // PathTooLongException.
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_OpenWriteUnauthorizedAccessException, filePath),
          unauthorizedAccessException);
      }
      catch (NotSupportedException notSupportedException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<NotSupportedException>(
          string.Format(Resources.ConnectionTarget_OpenWriteNotSupportedException, filePath),
          notSupportedException);
      }
      catch (IOException ioException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_OpenWriteIOException, filePath),
          ioException);
      }
    }

    /// <summary>Writes the specified file path.</summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="stream">The stream.</param>
    public void Write([NotNull] string filePath, [NotNull] Stream stream)
    {
      if (filePath == null)
      {
        throw new ArgumentNullException(nameof(filePath));
      }
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      var transformedPath = this.TransformPath(filePath);
      EnsureDirectory(transformedPath);
      try
      {
        // FileShare.Read lets other readers open the file while it is written. The using block
        // closes the file when the copy ends, also when it throws.
        using (var wirteStream = new FileStream(transformedPath, FileMode.Create, FileAccess.Write, FileShare.Read))
        {
          stream.CopyStream(wirteStream);
        }
      }
      catch (UnauthorizedAccessException unauthorizedAccessException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_WriteFileUnauthorizedAccessException, filePath),
          unauthorizedAccessException);
      }
      catch (System.Security.SecurityException securityException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<System.Security.SecurityException>(
          string.Format(Resources.ConnectionTarget_WriteFileSecurityException, filePath),
          securityException);
      }
      catch (IOException ioException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_WriteFileIOException, filePath),
          ioException);
      }
    }

    /// <summary>Determines whether the given file exists.</summary>
    /// <param name="path">The path.</param>
    /// <returns><c>true</c> if the file exists <c>false</c> otherwise.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="path" /> is <see langword="null" />.</exception>
    public bool FileExists(string path)
    {
      return File.Exists(this.TransformPath(path));
    }

    /// <summary>Determines whether the given directory exists.</summary>
    /// <param name="path">The path.</param>
    /// <returns><see langword="true" /> if the directory exists <see langword="false" /> otherwise.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="path" /> is <see langword="null" />.</exception>
    public bool DirectoryExists(string path)
    {
      return Directory.Exists(this.TransformPath(path));
    }

    /// <summary>Creates the directory specified by <paramref name="directoryPath" />.</summary>
    /// <param name="directoryPath">The directory path.</param>
    public void CreateDirectory(string directoryPath)
    {
      // Directory.CreateDirectory also creates missing intermediate folders and does not fail when
      // the directory already exists.
      var transformedPath = this.TransformPath(directoryPath);

      try
      {
        Directory.CreateDirectory(transformedPath);
      }
      catch (UnauthorizedAccessException unauthorizedAccessException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_CreateDirectoryUnauthorizedAccessException, directoryPath),
          unauthorizedAccessException);
      }
      catch (IOException ioException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_CreateDirectoryIOException, directoryPath),
          ioException);
      }
    }

    /// <summary>Deletes the specified directory.</summary>
    /// <param name="path">The path.</param>
    public void DeleteDirectory(string path)
    {
      // This overload is non-recursive, so a directory that still holds files or subdirectories
      // fails with a wrapped IOException.
      this.DeleteDirectory(path, false);
    }

    /// <summary>Deletes the specified directory.</summary>
    /// <param name="path">The path.</param>
    /// <param name="recursive">if set to <c>true</c> [recursive].</param>
    public void DeleteDirectory(string path, bool recursive)
    {
      try
      {
        Directory.Delete(this.TransformPath(path), recursive);
      }
      catch (UnauthorizedAccessException unauthorizedAccessException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_DeleteDirectoryUnauthorizedAccessException, path),
          unauthorizedAccessException);
      }
      catch (IOException ioException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_DeleteDirectoryIOException, path),
          ioException);
      }
    }

    /// <summary>
    /// Moves the directory from <paramref name="currentPath" /> to <paramref name="newPath" />.
    /// </summary>
    /// <param name="currentPath">The current path.</param>
    /// <param name="newPath">The new path.</param>
    /// <exception cref="System.UnauthorizedAccessException">Access is denied.</exception>
    /// <exception cref="System.IO.DirectoryNotFoundException">
    /// <paramref name="currentPath" /> could not be found.
    /// </exception>
    /// <exception cref="System.IO.IOException">A file or directory with the same name already exists.</exception>
    /// <exception cref="System.ArgumentException">The path is not of a legal form.</exception>
    /// <exception cref="System.ArgumentNullException"><paramref name="currentPath" /> or <paramref name="newPath" /> is <see langword="null" />.</exception>
    public void MoveDirectory(string currentPath, string newPath)
    {
      var currentPathTransformed = this.TransformPath(currentPath);
      var newPathTransformed = this.TransformPath(newPath);
      // Exceptions here are not wrapped and reach the caller as listed above. Directory.Move fails
      // if the target already exists.
      Directory.Move(currentPathTransformed, newPathTransformed);
    }

    /// <summary>Gets the checksum of the file specified by <paramref name="path" />.</summary>
    /// <param name="path">The path.</param>
    /// <returns>A string that contains the file checksum.</returns>
    public string GetFileChecksum(string path)
    {
      var transformPath = this.TransformPath(path);
      using (Stream stream = this.OpenRead(path))
      {
        // The stream is disposed after hashing, also when hashing throws.
        return new Md5ChecksumProvider().GetChecksum(stream);
      }
    }

    /// <summary>
    /// Gets the content of the simple hash.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>A string that contains the simple file checksum.</returns>
    public string GetSimpleFileChecksum(string path)
    {
      var transformPath = this.TransformPath(path);
      using (Stream stream = this.OpenRead(path))
      {
        return stream.GetSimpleChecksum();
      }
    }

    /// <summary>Deletes the specified <paramref name="filePath" />.</summary>
    /// <param name="filePath">The file path.</param>
    public void DeleteFile([NotNull]string filePath)
    {
      var transformedFilePath = this.TransformPath(filePath);

      // File.Delete does not throw for a missing file, so this check is what turns a missing file
      // into a synchronization exception.
      if (!File.Exists(transformedFilePath))
      {
        throw ConnectionTargetExceptionBuilder.CreateSynchronizationException<FileNotFoundException>(
          string.Format("File {0} not found.", filePath));
      }

      try
      {
        File.Delete(transformedFilePath);
      }
      catch (UnauthorizedAccessException unauthorizedAccessException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_DeleteFileUnauthorizedAccessException, filePath),
          unauthorizedAccessException);
      }
      catch (NotSupportedException notSupportedException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<NotSupportedException>(
          string.Format(Resources.ConnectionTarget_DeleteFileNotSupportedException, filePath),
          notSupportedException);
      }
      catch (IOException ioException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_DeleteFileIOException, filePath),
          ioException);
      }
    }

    /// <see cref="IConnectionTarget.OpenRead"/>
    public Stream OpenRead(string filePath)
    {
      try
      {
        return File.OpenRead(this.TransformPath(filePath));
      }
      catch (IOException exception)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<IOException>(
          string.Format(Resources.ConnectionTarget_OpenReadIOException, filePath),
          exception);
      }
      catch (System.Security.SecurityException exception)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<System.Security.SecurityException>(
          string.Format(Resources.ConnectionTarget_OpenReadSecurityException, filePath),
          exception);
      }
      catch (UnauthorizedAccessException exception)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_OpenReadUnauthorizedAccessException, filePath),
          exception);
      }
      catch (NotSupportedException exception)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<NotSupportedException>(
          string.Format(Resources.ConnectionTarget_OpenReadNotSupportedException, filePath),
          exception);
      }
    }

    /// <summary>Moves the file in the FolderConnectionTarget from its given path to <paramref name="newPath"/>.</summary>
    /// <param name="currentPath">The current path.</param>
    /// <param name="newPath">The new path.</param>
    public void MoveFile([NotNull]string currentPath, [NotNull]string newPath)
    {
      if (currentPath == null)
      {
        throw new ArgumentNullException(nameof(currentPath));
      }
      if (newPath == null)
      {
        throw new ArgumentNullException(nameof(newPath));
      }

      var transformedPath = this.TransformPath(currentPath);
      // File.Move does not overwrite an existing target and throws IOException instead. Neither
      // exception is wrapped here.
      if (!File.Exists(transformedPath))
      {
        throw new FileNotFoundException("File must exist to be able to move it", transformedPath);
      }

      var newTransformedPath = this.TransformPath(newPath);
      File.Move(transformedPath, newTransformedPath);
    }

    /// <see cref="IConnectionTarget.Initialize"/>
    public void Initialize(string connectionString)
    {
      // The availability check runs before the watcher exists. Since isAvailable starts false, an
      // existing folder raises AvailabilityChanged and then ConnectionChanged during this call, so
      // handlers must be attached beforehand to see it.
      this.ConnectionString = connectionString;
      this.RefreshTargetAvailablity();
      if (this.isAvailable)
      {
        var connection = new DirectoryInfo(this.ConnectionString);
        // A drive root such as C:\ has no parent to watch, so it is rejected here.
        if (connection.Parent == null)
        {
          throw new InvalidOperationException(string.Format("No parent directory found for '{0}'", this.ConnectionString));
        }

        // The parent folder is watched rather than the folder itself, because creating, deleting
        // or renaming the folder shows up as an entry change in its parent. A change to any
        // sibling also triggers a recheck, which raises events only when the result differs. If
        // the folder is missing at this point, no watcher is created and the state changes only
        // through CheckAvailability.
        this.folderExistsWatcher = new FileSystemWatcher(connection.Parent.FullName);
        this.folderExistsWatcher.EnableRaisingEvents = true;
        this.folderExistsWatcher.IncludeSubdirectories = false;
        this.folderExistsWatcher.Changed += this.OnChanged;
        this.folderExistsWatcher.Renamed += this.OnRenamed;
        this.folderExistsWatcher.Created += this.OnCreated;
        this.folderExistsWatcher.Deleted += this.OnDeleted;
      }
    }

    /// <summary>
    /// Gets the info.
    /// </summary>
    /// <param name="directoryPaths">The directory paths.</param>
    /// <param name="recursive">if set to <see langword="true"/> [recursive].</param>
    /// <returns>All <see langword="TargetInfo"/> objects ordered by levels starting with an empty path.</returns>
    public IList<TargetInfo> GetInfos(
      [NotNull, ItemNotNull] IEnumerable<string> directoryPaths,
      bool recursive)
    {
      if (directoryPaths == null)
      {
        throw new ArgumentNullException(nameof(directoryPaths));
      }

      var results = new List<TargetInfo>();

      var md5Provider = new Md5ChecksumProvider();
      var option = recursive
        ? SearchOption.AllDirectories
        : SearchOption.TopDirectoryOnly;

      foreach (var directoryPath in directoryPaths)
      {
        // For each input path, subdirectories are listed first and then files. The input directory
        // itself is not included in the results.
        var transformedPath = this.TransformPath(directoryPath);

        var subFolders = Directory.GetDirectories(transformedPath, "*", option);
        foreach (var subFolder in subFolders)
        {
          results.Add(new TargetDirectoryInfo(KnownMirrors.CollapseToRelativePath(this.ConnectionString, subFolder)));
        }

        var files = Directory.GetFiles(transformedPath, "*", option);
        foreach (var file in files)
        {
          string fileHash, simpleHash;
          // Each file is opened twice, once per checksum, so both hashes start from the beginning
          // of the file.
          using (var openRead = this.OpenRead(KnownMirrors.CollapseToRelativePath(this.ConnectionString, file)))
          {
            fileHash = md5Provider.GetChecksum(openRead);
          }

          using (var openRead = this.OpenRead(KnownMirrors.CollapseToRelativePath(this.ConnectionString, file)))
          {
            simpleHash = openRead.GetSimpleChecksum();
          }

          results.Add(new TargetFileInfo(KnownMirrors.CollapseToRelativePath(this.ConnectionString, file), fileHash, simpleHash));
        }
      }

      return results;
    }

    #region TargetState private

    private void RefreshTargetAvailablity()
    {
      // Watcher events arrive on thread pool threads, so AvailabilityChanged and ConnectionChanged
      // subscribers may run off the UI thread.
      var newValue = Directory.Exists(this.ConnectionString);
      if (newValue == this.isAvailable)
      {
        // check if this really is a new event
        return;
      }

      this.isAvailable = newValue;
      // AvailabilityChanged is always raised before ConnectionChanged.
      this.FireAvailabilityChanged();
      this.ConnectionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnCreated(object sender, FileSystemEventArgs e)
    {
      this.RefreshTargetAvailablity();
    }

    private void OnDeleted(object sender, FileSystemEventArgs e)
    {
      this.RefreshTargetAvailablity();
    }

    private void OnRenamed(object sender, RenamedEventArgs e)
    {
      this.RefreshTargetAvailablity();
    }

    private void OnChanged(object sender, FileSystemEventArgs e)
    {
      this.RefreshTargetAvailablity();
    }

    #endregion

    #region TargetState public Event

    /// <summary>
    /// Gets all files in a given directory path of the mirror or in the whole prg directory.
    /// </summary>
    /// <param name="directoryPath">The directory path.</param>
    /// <param name="recursive">if set to <c>true</c> [recursive].</param>
    /// <returns>An array of all relative file paths.</returns>
    /// <exception cref="TargetNotReachableException">
    /// The mirror or one of its known directories are not reachable.
    /// </exception>
    /// <exception cref="UnauthorizedAccessException">
    /// Call the method CheckAvailability to determine if the connection is active before calling
    /// this method.
    /// </exception>
    public IList<string> GetFiles(string directoryPath, bool recursive)
    {
      try
      {
        // directoryPath is used as given, without TransformPath, and the returned paths are not
        // collapsed to relative form.
        return Directory.GetFiles(directoryPath, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
      }
      catch (DirectoryNotFoundException directoryNotFoundException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<DirectoryNotFoundException>(
          string.Format(Resources.ConnectionTarget_GetFilesDirectoryNotFoundException, ConnectionString),
          directoryNotFoundException);
      }
      catch (UnauthorizedAccessException unauthorizedAccessException)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_GetFilesDirectoryNotFoundException, ConnectionString),
          unauthorizedAccessException);
      }
    }

    /// <summary>
    /// Gets all files in the connection target.
    /// </summary>
    /// <returns>An array of all relative file paths.</returns>
    /// <exception cref="TargetNotReachableException">
    /// The mirror or one of its known directories are not reachable.
    /// </exception>
    /// <exception cref="UnauthorizedAccessException">
    /// Call the method CheckAvailability to determine if the connection is active before calling
    /// this method.
    /// </exception>
    public IList<string> GetFiles()
    {
      var files = new List<string>();
      try
      {
        var directoryInfo = new DirectoryInfo(this.ConnectionString);
        // Only the top level of ConnectionString is scanned for mirror folders, so files lying
        // directly in ConnectionString are never listed.
        var knownMirrorDirectories = directoryInfo.GetDirectories();
        foreach (var knownMirrorDirectory in knownMirrorDirectories)
        {
          if (KnownMirrors.IsKnownMirrorPath(knownMirrorDirectory.Name + ":"))
          {
            files.AddRange(knownMirrorDirectory.GetFiles("*", SearchOption.AllDirectories).Select(p => KnownMirrors.CollapseToRelativePath(this.ConnectionString, p.FullName)));
          }
        }

        return files;
      }
      catch (DirectoryNotFoundException exception)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<DirectoryNotFoundException>(
          string.Format(Resources.ConnectionTarget_GetFilesDirectoryNotFoundException, this.ConnectionString),
         exception);
      }
      catch (UnauthorizedAccessException exception)
      {
        throw ConnectionTargetExceptionBuilder.WrapException<UnauthorizedAccessException>(
          string.Format(Resources.ConnectionTarget_GetFilesDirectoryNotFoundException, this.ConnectionString),
          exception);
      }
    }
    
    #endregion

    /// <summary>
    /// Gets the connection details.
    /// </summary>
    /// <returns>The connection description.</returns>
    public ConnectionDescription GetConnectionDescription()
    {
      return new ConnectionDescription(this.GetType().FullName, this.ConnectionString);
    }

    /// <summary>Tests if a connection to the current target is possible.</summary>
    /// <returns><c>true</c> if the connection is given; <c>false</c> otherwise.</returns>
    public bool TestOnline()
    {
      // Returns the cached flag without touching the disk. When no watcher was set up, it stays as
      // it was at the last Initialize or CheckAvailability.
      return this.IsAvailable;
    }

    /// <summary>
    /// Checks the availability of this connection target and fires the 'IsAvailable' event, if the
    /// path is not available.
    /// </summary>
    /// <exception cref="TargetNotReachableException">If the path is not available at this time.</exception>
    public void CheckAvailability()
    {
      // Unlike RefreshTargetAvailablity, a change found here raises only AvailabilityChanged, not
      // ConnectionChanged. The exception is thrown on every call while the folder is missing, not
      // only when the state changes.
      var available = Directory.Exists(this.ConnectionString);

      if (available != this.isAvailable)
      {
        this.isAvailable = available;
        this.FireAvailabilityChanged();
      }

      if (!available)
      {
        throw new TargetNotReachableException(string.Format(Resources.FolderConnectionNotAvailable, this.ConnectionString));
      }
    }

    #region Event AvailabilityChanged

    /// <summary>
    /// Occurs when [is available changed].
    /// </summary>
    public event EventHandler AvailabilityChanged;

    /// <summary>
    /// Handles the <see cref="AvailabilityChanged"/> event on the current instance.
    /// </summary>
    protected virtual void FireAvailabilityChanged()
    {
      // The delegate is copied before the null check, so an unsubscribe on another thread between
      // the check and the call cannot leave it null.
      var handler = this.AvailabilityChanged;
      handler?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Ensures that the directory of the given filePath does exist.
    /// </summary>
    private void EnsureDirectory(string filePath)
    {
      var directory = Path.GetDirectoryName(filePath);
      // Path.GetDirectoryName returns null for a root path such as C:\, which has no parent folder
      // to create.
      if (directory == null)
      {
        throw new InvalidOperationException(
          string.Format("Could not create the directory for path {0}", filePath));
      }

      if (!Directory.Exists(directory))
      {
        Directory.CreateDirectory(directory);
      }
    }

    /// <inheritdoc />
    public override string ToString()
    {
      return this.ConnectionString;
    }

    public IOperatingContext CreateOperatingContext()
    {
      return new OperatingContext.FolderOperatingContext(this.ConnectionString);
    }

    #endregion

    #region IDisposable Support

    public event EventHandler ConnectionChanged;

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (this.isDisposed)
      {
        return;
      }

      // With disposing false the call comes from the finalizer, where the watcher may already be
      // finalized, so it is left alone. A second call returns early at the isDisposed check.
      if (disposing && this.folderExistsWatcher != null)
      {
        this.folderExistsWatcher.Changed -= this.OnChanged;
        this.folderExistsWatcher.Renamed -= this.OnRenamed;
        this.folderExistsWatcher.Created -= this.OnCreated;
        this.folderExistsWatcher.Deleted -= this.OnDeleted;
      }

      this.isDisposed = true;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases allocated resources.
    /// </summary>
    ~FolderConnectionTarget()
    {
      this.Dispose(false);
    }

    #endregion
  }
}
