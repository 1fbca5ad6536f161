namespace BelneVel.WorkOnline.Connections
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using JetBrains.Annotations;

  using OperatingContext;
  using Connections;

  using BelneVel.Contracts.Discovery; 

  using BelneVel.Contracts.FileHandling;

  using BelneVel.Online;

  using BelneVel.OnlineServicesFacade;

  using CoreUtil.DependencyInjection;
  using CoreUtil.IO;

  using BelneVel.Contracts.DeviceInfoService;

  using BelneVel.WorkOnline.Contracts;
  using Version = BelneVel.Contracts.Version;
  using TargetDirectoryInfo = BelneVel.WorkOnline.Contracts.TargetDirectoryInfo;
  using TargetFileInfo = BelneVel.WorkOnline.Contracts.TargetFileInfo;

  /// <summary>
  /// Instances of this class represent a connection to a landalia robot controller.
  /// </summary>
  public class KrcConnectionTarget : IKrcConnectionTarget
  {
    /// <summary>
    /// Lock object to dispatch simultaneous initialization on the same instance.
    /// This may heal shutdown or connection timeout problems because of concurrency problems (login failed).
    /// </summary>
    private readonly object syncObj = new object();

    /// <summary>
    /// The factory method that creates <see cref="BelneVel.OnlineServicesFacade.FileHandlingFacade"/>.
    /// </summary>
    /// <remarks>Could be used to overrule default <see cref="BelneVel.OnlineServicesFacade.FileHandlingFacade"/> with a derived type.</remarks>
    private readonly Func<BelneVel.Contracts.DeviceInfoService.DeviceInfo, IFileHandlingFacade> createFacade;

    /// <summary>
    /// Provider for user credentials
    /// </summary>
    private readonly ICredentialProvider credentialProvider;

    /// <summary>
    /// Provides access to online devices (robot controller).
    /// </summary>
    private readonly IOnlineDevices onlineDevices;

    /// <summary>
    /// Device info of connected robot controller
    /// </summary>
    private FullDeviceInfo deviceInfo;

    /// <summary>
    /// The facade handling all files on a remote host.
    /// </summary>
    private IFileHandlingFacade fileHandlingFacade;

    /// <summary>
    /// Indicates whether robot controller is available
    /// </summary>
    private bool isAvailable;

    /// <summary>
    /// Indicates whether this instance is disposed, so it must not be used.
    /// </summary>
    private bool isDisposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="KrcConnectionTarget"/> class.
    /// </summary>
    /// <remarks>Designated initializer.</remarks>
    /// <param name="onlineDevices">Used to determine device availability. May be <c>null</c>, if no device availability should be determined.</param>
    /// <param name="mirrors">Used to get default login and password for given mirror.</param>
    /// <param name="credentialProvider">Provider for the user credentials.</param>
    [InjectionConstructor]
    public KrcConnectionTarget([CanBeNull] IOnlineDevices onlineDevices, IMirrors mirrors, ICredentialProvider credentialProvider)
      : this(
      onlineDevices, di => new FileHandlingFacade(di, credentialProvider, mirrors))
    {
      // The chained constructor does not set credentialProvider, so each public constructor
      // assigns it here after chaining; the internal test constructor leaves it null, which then
      // reaches the facades built in CreateOperatingContext.
      this.credentialProvider=credentialProvider;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="KrcConnectionTarget"/> class.
    /// </summary>
    /// <param name="onlineDevices">Used to determine device availability. May be <c>null</c>, if no device availability should be determined.</param>
    /// <param name="credentialProvider">Provider for the user credentials.</param>
    public KrcConnectionTarget([CanBeNull] IOnlineDevices onlineDevices, [NotNull] ICredentialProvider credentialProvider)
      : this(onlineDevices,
      di => new FileHandlingFacade(di.BaseAddress, credentialProvider))
    {
      // Same as the other public constructor: the provider is stored after chaining because the
      // chained constructor only keeps the factory, which captures it separately.
      this.credentialProvider = credentialProvider;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="KrcConnectionTarget"/> class.
    /// </summary>
    /// <remarks>
    /// This constructor is used by unit tests. 
    /// </remarks>
    /// <param name="onlineDevices">Used to determine device availability. May be <c>null</c>, if no device availability should be determined.</param>
    /// <param name="createFacade">Function for creation the facade</param>
    internal KrcConnectionTarget([CanBeNull] IOnlineDevices onlineDevices, Func<BelneVel.Contracts.DeviceInfoService.DeviceInfo, IFileHandlingFacade> createFacade)
    {
      this.onlineDevices = onlineDevices;
      // NULL 'createFacade' is automatically covered here (and not handled explicitly), because we want a NullReferenceException. Code analysis warnings are deactivated.
      this.createFacade = createFacade;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="KrcConnectionTarget"/> class. 
    /// </summary>
    ~KrcConnectionTarget()
    {
      // Finalizer path: passes false so Dispose does not touch the device watcher, which may
      // already have been finalized.
      this.Dispose(false);
    }

    /// <summary>
    /// Is triggered whenever the <see cref="IsAvailable"/> property changes.
    /// </summary>
    public event EventHandler AvailabilityChanged;

    /// <summary>
    /// Triggered whenever the <see cref="DeviceInfo"/> or <see cref="IsAvailable"/> property changes.
    /// </summary>
    public event EventHandler ConnectionChanged;

    /// <summary>
    /// Releases resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // The event unsubscription is done, so the finalizer has nothing left to do.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Creates the operating context.
    /// </summary>
    /// <returns>The operating context for the connected controller.</returns>
    public IOperatingContext CreateOperatingContext()
    {
      // The factories read DeviceInfo when the context invokes them, not now, so a device info
      // refreshed later by UpdateDeviceInfo is used.
      return new KrcSpocOperatingContext(
        () => new UserAccessFacade(this.DeviceInfo, this.credentialProvider), 
        () => new RuntimeManagerFacade(this.DeviceInfo, this.credentialProvider, false));
    }

    /// <summary>
    /// Obtains information about the specified directories and the files beneath them.
    /// </summary>
    /// <param name="directoryPaths">The directory paths to obtain information.</param>
    /// <param name="recursive"><c>True</c> if all files and directories starting in scipDirectory shall be included (including files in subdirectories); othewise the scipDirectory itself will be included (not including files in subdirectories).</param>
    /// <returns>Returns the file or directory infos from the specified directory paths.</returns>
    public IList<TargetInfo> GetInfos([NotNull] IEnumerable<string> directoryPaths, bool recursive)
    {
      if (directoryPaths == null)
      {
        throw new ArgumentNullException("directoryPaths");
      }

      var result = new List<TargetInfo>();

      this.EnsureFileHandlingFacade();

      foreach (var directoryPath in directoryPaths)
      {
        try
        {
          // A path that does not exist is still reported, as a bare directory entry, so every
          // requested path appears in the result at least once.
          if (!this.fileHandlingFacade.DirectoryExists(directoryPath))
          {
            result.Add(new TargetDirectoryInfo(directoryPath));
          }
          else
          {
            // For an existing path the directory itself is not added; only its subdirectories,
            // then its files, in that order.
            var remoteDirectories = this.fileHandlingFacade.GetDirectories(directoryPath, recursive);
            result.AddRange(remoteDirectories.Select(remoteDirectory => new TargetDirectoryInfo(remoteDirectory)).Cast<TargetInfo>());

            // Only files are listed here, because directories were collected above; each entry
            // carries both the full and the simple checksum.
            var remoteFileInfos = this.fileHandlingFacade.GetFileInfos(directoryPath, "*", recursive, IncludeFlags.Files);
            result.AddRange(
                remoteFileInfos.Select(
                    remoteFileInfo =>
                    new TargetFileInfo(remoteFileInfo.FullName, remoteFileInfo.Md5Checksum, remoteFileInfo.SimpleChecksum)).Cast
                    <TargetInfo>());
          }
        }
        catch (OnlineServiceFaultException onlineServiceFaultException)
        {
          // The failing path is attached to the fault before wrapping, so the wrapped exception
          // still tells which directory failed.
          onlineServiceFaultException.Data.Add("filename", directoryPath);
          throw
            ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>(
              Properties.Resources.FileInformationCouldNotBeDownloadedFromController, onlineServiceFaultException);
        }
      }

      return result;
    }

    /// <summary>
    /// Gets a list of absolute file paths of existing, accessible and valid files on the connectetd host.
    /// These file paths point to all files within the working directory beginning a search in subdirectories.
    /// </summary>
    /// <returns>A list of absolute file paths of existing, accessible and valid files within the working directory, including search for files in subdirectories.</returns>
    public IList<string> GetFiles()
    {
      // Get Files of all <cref name="rootPaths" />
      var result = new List<string>();
      this.EnsureFileHandlingFacade();
      // Root paths come from KnownMirrors.All, each with a trailing backslash, and every root is
      // searched recursively.
      var rootPaths = GetRootPaths();
      foreach (var rootPath in rootPaths)
      {
        IList<string> remoteFilePaths;

        try
        {
          // The per-directory overload wraps its own faults; this catch adds the root path for any
          // OnlineServiceFaultException that still reaches it.
          remoteFilePaths = this.GetFiles(rootPath, true);
        }
        catch (OnlineServiceFaultException onlineServiceFaultException)
        {
          onlineServiceFaultException.Data.Add("filename", rootPath);
          throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while getting files", onlineServiceFaultException);
        }

        // put the retrieved file paths into the result container.
        result.AddRange(remoteFilePaths);
      }

      return result;
    }

    /// <summary>
    /// Gets a list of absolute file paths of existing, accessible and valid files on the connectetd host.
    /// These file paths point to all files beginning search in the specified directory and optionally search in subdirectories.
    /// </summary>
    /// <param name="directoryPath">The directory path to the directory to start search in.</param>
    /// <param name="recursive"><c>true</c> to include file paths found in subdirectories; <c>false</c> to exclude all file paths of files found in subdirectories.</param>
    /// <returns>A list of absolute file paths of existing, accessible and valid files found within the specified directory beginning search in subdirectories as well if <see cref="recursive"/> was <c>true</c>.</returns>
    public IList<string> GetFiles(string directoryPath, bool recursive)
    {
      var result = new List<string>();
      this.EnsureFileHandlingFacade();


      IList<string> remoteFilePaths;

      try
      {
        remoteFilePaths = this.fileHandlingFacade.GetFiles(directoryPath, recursive);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("filename", directoryPath);
        throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while getting files", onlineServiceFaultException);
      }

      // put the retrieved file paths into the result container.
      result.AddRange(remoteFilePaths);

      return result;
    }

    /// <summary>
    /// Obtains a description the connection, so that it can be re-established with
    /// <see cref="Initialize"/> method.
    /// </summary>
    /// <returns>A connection description the connection at the moment.</returns>
    public ConnectionDescription GetConnectionDescription()
    {
      return GetConnectionDescription(this.DeviceInfo);
    }

    /// <summary>
    /// Checks whether connection to robot controller is available.
    /// </summary>
    public void CheckAvailability()
    {
      // Unlike RefreshAvailabilityState, which asks the watcher's known state, this calls
      // TestOnline on the current device info.
      var isOnlineDevice = this.onlineDevices != null && this.onlineDevices.AllDeviceWatcher.TestOnline(
      new[]
          {
            this.DeviceInfo
          });

      // The cached state and the event are updated before the throw below, so listeners see the
      // device as offline even though the caller gets an exception.
      if (isOnlineDevice != this.isAvailable)
      {
        // update the availability
        this.isAvailable = isOnlineDevice;
        this.FireAvailabilityChanged();
      }

      // An unreachable controller is reported by exception, not by a return value; the message
      // names the host.
      if (!isOnlineDevice)
      {
        throw new TargetNotReachableException(string.Format(Properties.Resources.ConnectionToControllerFailed, this.DeviceInfo.HostName));
      }
    }

    /// <summary>
    /// Alters name and/or location of this directory.
    /// </summary>
    /// <param name="currentPath">The path to the directory. Path must be full qualified and absolute. The path is not relative to the current working directory.</param>
    /// <param name="newPath">The new absolute directory path.</param>
    /// <exception cref="NotSupportedException">The specified path is invalid, such as being on an unmapped drive.</exception>
    /// <exception cref="IOException">An attempt was made to move a directory to a different volume, or a directory with the name specified by <see paramref="newPath"/> already exists.</exception>
    /// <exception cref="UnauthorizedAccessException">
    /// <itemizedlist>
    /// <item><description>
    /// The destination directory already exists.
    /// </description></item>
    /// <item><description>-or-
    /// </description></item>
    /// <item><description>
    /// Account does not have write permission to the <see cref="currentPath"/> or
    /// <see paramref="newPath" /> directory.
    /// </description></item>
    /// </itemizedlist>
    /// </exception>
    public void MoveDirectory([NotNull] string currentPath, [NotNull] string newPath)
    {
      if (currentPath == null)
      {
        throw new ArgumentNullException("currentPath");
      }

      if (newPath == null)
      {
        throw new ArgumentNullException("newPath");
      }

      this.EnsureFileHandlingFacade();
      try
      {
        // Both paths are recorded in the fault data below, because either one may be the cause.
        this.fileHandlingFacade.MoveDirectory(currentPath, newPath);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("currentPath", currentPath);
        onlineServiceFaultException.Data.Add("newPath", newPath);
        throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while moving directory on controller.", onlineServiceFaultException);
      }
    }


    /// <summary>
    /// Deletes the specified directory.
    /// </summary>
    /// <param name="path">The name of the directory to delete.</param>
    public void DeleteDirectory(string path)
    {
      // Always ends in NotSupportedException, since the two-argument overload rejects
      // non-recursive deletion.
      this.DeleteDirectory(path, false);
    }

    /// <summary>
    /// Deletes the specified directory and, if indicated, any subdirectories and files in the directory.
    /// </summary>
    /// <param name="path">The name of the directory to delete.</param>
    /// <param name="recursive">True, to remove directories, subdirectories, and files in path; otherwise, false.</param>
    public void DeleteDirectory(string path, bool recursive)
    {
      if (path == null)
      {
        throw new ArgumentNullException("path");
      }

      // Only recursive deletion is offered: the facade call below takes no recursion flag and
      // removes the whole tree.
      if (!recursive)
      {
        throw new NotSupportedException("Non-recursive deletion of directories not supported.");
      }

      this.EnsureFileHandlingFacade();

      try
      {
        this.fileHandlingFacade.DeleteDirectory(path);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("filename", path);
        throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while deleting directory on controller.", onlineServiceFaultException);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified path refers to a existing directory on disk.
    /// </summary>
    /// <param name="path">The path to test.</param>
    /// <returns>True if path refers to an existing directory; false if the directory does not exist or an error occurs when trying to determine if the specified directory exists.</returns>
    /// <remarks>This is an replacement for method System.IO.Directory.Exists</remarks>
    public bool DirectoryExists(string path)
    {
      this.EnsureFileHandlingFacade();

      try
      {
        return this.fileHandlingFacade.DirectoryExists(path);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("filename", path);
        // The path goes into both the fault data and the message text.
        throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while requesting DirectoryExists() for path " + path + ".", onlineServiceFaultException);
      }
    }

    /// <summary>
    /// Creates all directories and subdirectories on the remote server as specified by directory path argument.
    /// The existence of an already exists directory will be ignored.
    /// </summary>
    /// <param name="directoryPath">The directory path.</param>
    public void CreateDirectory(string directoryPath)
    {
      this.EnsureFileHandlingFacade();

      try
      {
        this.fileHandlingFacade.CreateDirectory(directoryPath);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("directoryPath", directoryPath);

        throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error creating a directory on the controller", onlineServiceFaultException);
      }
    }

    /// <summary>
    /// Gets the file checksum.
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <returns>The file checksum.</returns>
    public string GetFileChecksum(string path)
    {
      return this.GetFileChecksum(path, false);
    }

    /// <summary>
    /// Gets the file checksum, either the full one or the simple one (without controller file attributes).
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <param name="simpleChecksum">Defines the type of the checksum to be returned.</param>
    /// <returns>The file checksum.</returns>
    private string GetFileChecksum(string path, bool simpleChecksum)
    {
      // Existence is checked first, so a missing file gives FileSystemOperationFailedException
      // naming this target's Id, not a checksum fault.
      if (!this.FileExists(path))
      {
        throw new FileSystemOperationFailedException("File '" + path + "' not found on '" + this.Id + "'.");
      }

      try
      {
        this.EnsureFileHandlingFacade();
        // The facade is set up inside the try, so a failing setup also leads to the local fallback
        // below.
        return simpleChecksum ? this.fileHandlingFacade.GetSimpleMd5Checksum(path) : this.fileHandlingFacade.GetMd5Checksum(path);
      }
      catch (Exception)
      {
        // Any failure falls back to downloading the file and hashing it locally; this fallback
        // hashes the content the same way whichever checksum kind was asked for.
        using (Stream stream = this.OpenRead(path))
        {
          return new Md5ChecksumProvider().GetChecksum(stream);
        }
      }
    }

    /// <summary>
    /// Gets the simple file checksum (without controller file attributes).
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <returns>The file checksum.</returns>
    public string GetSimpleFileChecksum(string path)
    {
      return this.GetFileChecksum(path, true);
    }

    /// <summary>
    /// Deletes the specified file on the controller.
    /// </summary>
    /// <param name="filePath">The path of the file to delete.</param>
    public void DeleteFile([NotNull] string filePath)
    {
      if (filePath == null)
      {
        throw new ArgumentNullException("filePath");
      }

      this.EnsureFileHandlingFacade();

      try
      {
        this.fileHandlingFacade.DeleteFile(filePath);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("filename", filePath);

        throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while deleting the file on controller", onlineServiceFaultException);
      }
    }

    /// <summary>
    /// Returns the file stream with the specified path
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <exception cref="System.NotSupportedException">Not supported since this functionality is not needed, may be implemented in the future</exception>
    /// <returns>The file stream to write.</returns>
    public Stream OpenWrite(string filePath)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Writes the specified stream to controller.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="stream">The stream.</param>
    public void Write(string filePath, [NotNull] Stream stream)
    {
      if (filePath == null)
      {
        throw new ArgumentNullException("filePath");
      }

      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }

      this.EnsureFileHandlingFacade();

      // The facade uploads a StreamWithProgress; a stream that already is one is passed on as it
      // is.
      var streamWithProgress = stream as StreamWithProgress;

      if (streamWithProgress == null)
      {
        // A stream that cannot seek has no known length, so 1 is passed as the total.
        streamWithProgress = new StreamWithProgress(stream, stream.CanSeek ? stream.Length : 1);
      }

      try
      {
        this.fileHandlingFacade.UploadStream(streamWithProgress, filePath);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("filename", filePath);

        throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while writing the file stream on target", onlineServiceFaultException);
      }
    }


    /// <summary>
    /// Gets a value indicating whether the specified path refers to a file on disk.
    /// </summary>
    /// <param name="path">The path to test.</param>
    /// <returns>True if path refers to an existing file; false if the file does not exist or an error occurs when trying to determine if the specified file exists.</returns>
    public bool FileExists(string path)
    {
      if (path == null)
      {
        throw new ArgumentNullException("path");
      }

      this.EnsureFileHandlingFacade();

      // Faults from this call are not wrapped, unlike the other file operations.
      return this.fileHandlingFacade.FileExists(path);
    }

    /// <summary>
    /// Gets a list of directories on the controller directly beneath the working directory.
    /// </summary>
    /// <param name="recursive">True, to return only the directories in this directory, it's subdirectories and files in
    /// path; otherwise, false to return only directories in this directory.</param>
    /// <returns>A list of directories in the specified path.</returns>
    public IList<string> GetDirectories(bool recursive)
    {
      // Get FileUnits of all rootPaths
      this.EnsureFileHandlingFacade();
      var result = new List<string>();
      // Each root path is added itself, then its subdirectories, so the result holds the roots and
      // their contents in root order.
      var rootPaths = GetRootPaths();

      foreach (var rootPath in rootPaths)
      {
        // add root path, too.
        result.Add(rootPath);

        List<string> remoteDirectoryPaths;

        try
        {
          remoteDirectoryPaths = this.fileHandlingFacade.GetDirectories(rootPath, recursive).ToList();
        }
        catch (OnlineServiceFaultException onlineServiceFaultException)
        {
          onlineServiceFaultException.Data.Add("filename", rootPath);

          throw ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>("Error while getting directories", onlineServiceFaultException);
        }

        // put the added file units into the result container.
        result.AddRange(remoteDirectoryPaths);
      }

      return result;
    }

    /// <summary>
    /// Reads the stream at the specified filePath.
    /// </summary>
    /// <param name="filePath">Path to the stream.</param>
    /// <returns>Stream which is the resource at the filepath.</returns>
    /// <exception cref="ConnectionTargetException">May be considered a fatal exception.</exception>
    public Stream OpenRead([NotNull] string filePath)
    {
      if (filePath == null)
      {
        throw new ArgumentNullException("filePath");
      }

      this.EnsureFileHandlingFacade();

      try
      {
        // GetFileChecksum disposes the returned stream with using, treating it as owned by the
        // caller.
        return this.fileHandlingFacade.DownloadStream(filePath);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        onlineServiceFaultException.Data.Add("filename", filePath);

        throw
          ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>(
            "The file '" + filePath + "' could not be downloaded.",
              onlineServiceFaultException);
      }

    }

    /// <summary>
    /// Alters the name and/or the location of this file.
    /// </summary>
    /// <param name="currentPath">The path to the file. Path is full qualified, i.e. the path is absolute (not relative to the current working directory).</param>
    /// <param name="newPath">The new absolute path of the file.</param>
    /// <exception cref="NotSupportedException">The specified path is invalid, such as being on an unmapped drive.</exception>
    /// <exception cref="FileNotFoundException">The specified file path was not found.</exception>
    public void MoveFile([NotNull] string currentPath, [NotNull] string newPath)
    {
      if (currentPath == null)
      {
        throw new ArgumentNullException("currentPath");
      }

      if (newPath == null)
      {
        throw new ArgumentNullException("newPath");
      }

      this.EnsureFileHandlingFacade();

      try
      {
        this.fileHandlingFacade.MoveFile(currentPath, newPath);
      }
      catch (OnlineServiceFaultException onlineServiceFaultException)
      {
        // The fault data records the destination path under "filename"; both paths appear in the
        // message.
        onlineServiceFaultException.Data.Add("filename", newPath);

        throw
          ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>(
            "Error while moving the file '" + currentPath + "' to '" + newPath + "'", onlineServiceFaultException);
      }
    }

    /// <summary>
    /// Initializes the connection and/or connection target with the specified connection string.
    /// </summary>
    /// <remarks>
    /// Also used to initially create a connection target via <see cref="IConnectionTargetProvider.Get(ConnectionDescription)"/>.
    /// </remarks>
    /// <param name="connectionString">The input string containing all required data.</param>
    public void Initialize(string connectionString)
    {
      // Setting DeviceInfo raises ConnectionChanged when the value differs from the current one.
      this.DeviceInfo = CreateDeviceInfo(connectionString);
      // Id is fixed here from the parsed device info; UpdateDeviceInfo later replaces DeviceInfo
      // but does not touch Id.
      this.Id = this.DeviceInfo.Id;

      // Resetting to false makes the refresh below see a change when the device is online, so
      // DeviceInfo is reloaded from the watcher and AvailabilityChanged fires.
      this.isAvailable = false;

      if (this.onlineDevices != null)
      {
        // Without onlineDevices there is no subscription and no refresh, so IsAvailable stays
        // false for the life of the instance.
        this.onlineDevices.AllDeviceWatcher.DevicesChangedEvent += this.OnDevicesChangedEvent;

        this.RefreshAvailabilityState();
      }
    }

    /// <summary>
    /// Gets a value indicating whether this connection target instance is available.
    /// </summary>
    /// <remarks>May cause a <see cref="AvailabilityChanged"/>.</remarks>
    public bool IsAvailable
    {
      get
      {
        // may not have available information
        if (this.onlineDevices == null)
        {
          // No watcher means availability cannot be known, so false is reported whatever the
          // cached field holds.
          return false;
        }

        return this.isAvailable;
      }
    }

    /// <summary>
    /// Gets the device info with robot controller information.
    /// </summary>
    /// <remarks>
    /// May cause <see cref="AvailabilityChanged"/>.
    /// </remarks>
    public FullDeviceInfo DeviceInfo
    {
      get
      {
        return this.deviceInfo;
      }

      private set
      {
        // The comparison is taken before the assignment, so ConnectionChanged fires once per
        // actual replacement and not when the same value is set again.
        var hasChanged = this.deviceInfo != value;

        this.deviceInfo = value;

        if (hasChanged)
        {
          this.ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets the identifier for this instance.
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Creates the device info done by connection string.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <exception cref="ArgumentNullException">The specified connection string is null or empty.</exception>
    /// <returns>Returns the device info requested by connection string.</returns>
    public static FullDeviceInfo CreateDeviceInfo([NotNull] string connectionString)
    {
      // An empty string is rejected with ArgumentNullException as well, not ArgumentException.
      if (string.IsNullOrEmpty(connectionString))
      {
        throw new ArgumentNullException("connectionString");
      }

      var members = connectionString.Split(';');

      // Split always returns at least one element, so First is the Id; a string with no ';' yields
      // an info with only the Id set.
      var deviceInfo = new FullDeviceInfo(members.First());

      if (members.Length > 1)
      {
        deviceInfo.HostName = members[1];
      }

      if (members.Length > 2)
      {
        deviceInfo.BaseAddress = members[2];
      }

      if (members.Length > 3)
      {
        deviceInfo.Name = members[3];
      }

      if (members.Length > 4)
      {
        deviceInfo.FirmwareVersion = members[4];
      }

      if (members.Length > 5)
      {
        deviceInfo.Type = members[5];
      }

      // Options are searched across all members by prefix, not by position, so an options member
      // may appear anywhere after the Id.
      deviceInfo.Options = CreateOptionData(members);

      return deviceInfo;
    }

    /// <summary>
    /// Gets the connection description from specified device info.
    /// </summary>
    /// <param name="deviceInfo">The device info.</param>
    /// <exception cref="ArgumentNullException">The specified device info is null.</exception>
    /// <returns>Returns the stored connection description.</returns>
    public static ConnectionDescription GetConnectionDescription([NotNull] FullDeviceInfo deviceInfo)
    {
      if (deviceInfo == null)
      {
        throw new ArgumentNullException("deviceInfo");
      }

      // Null properties are written as empty strings, so after a round trip through
      // CreateDeviceInfo they come back as empty strings, not null. "Options:" is always appended,
      // even with no options.
      var connectionString = deviceInfo.Id + ";"
                             + deviceInfo.HostName + ";"
                             + deviceInfo.BaseAddress + ";"
                             + deviceInfo.Name + ";"
                             + deviceInfo.FirmwareVersion + ";"
                             + deviceInfo.Type + ";"
                             + "Options:" + GetOptions(deviceInfo);

      // The target type name is stored with the string so that IConnectionTargetProvider.Get can
      // rebuild this type and call Initialize with it.
      return new ConnectionDescription(typeof(KrcConnectionTarget).FullName, connectionString);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current device info.</returns>
    public override string ToString()
    {
      // Used for display; falls back to a fixed marker before Initialize has set a device info.
      return this.DeviceInfo == null ? "[NO DEVICE INFO]" : this.DeviceInfo.Name + " (" + this.DeviceInfo.BaseAddress + ")";
    }

    /// <summary>
    /// Performs the actual dispose.
    /// </summary>
    /// <param name="disposing">True, to dispose local data in the current instance; false to release unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (this.isDisposed)
      {
        return;
      }

      // Only on explicit disposal: removing the handler drops the watcher's reference to this
      // instance, which otherwise keeps it alive as long as the watcher lives.
      if (disposing)
      {
        if (this.onlineDevices != null)
        {
          // unregister event handler of 'DevicesChangedEvent' to OnDevicesChangedEvent()
          // this event handler function ensures listening to changed online devices.
          this.onlineDevices.AllDeviceWatcher.DevicesChangedEvent -= this.OnDevicesChangedEvent;
        }
      }

      // Set even on the finalizer path so a later Dispose call does nothing.
      this.isDisposed = true;
    }

    /// <summary>
    /// Raises the AvailabilityChanged event.
    /// </summary>
    /// <remarks>Most derived classes shall overwrite this function to transform the arguments as necessary. This provides the flexibility to provide
    /// custom events.</remarks>
    protected virtual void FireAvailabilityChanged()
    {
      this.AvailabilityChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Creates a list of available device functionalities.
    /// </summary>
    /// <param name="members">All available members as string.</param>
    /// <returns>Returns a list of device options.</returns>
    private static IList<OptionData> CreateOptionData(string[] members)
    {
      var result = new List<OptionData>();

      // find in list of members a data set which identifies device options.
      var optionsIdentifier = "Options:";
      // The prefix match ignores case, so "OPTIONS:" is also accepted; only the first matching
      // member is used.
      var optionsMember = members.FirstOrDefault(x => x.StartsWith(optionsIdentifier, StringComparison.InvariantCultureIgnoreCase));

      // if no option set was found, exit and return an empty result.
      if (optionsMember == null)
      {
        return result;
      }

      var rawOptions = optionsMember.Remove(0, optionsIdentifier.Length)
                                    .Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

      // convert all option strings into OptionData instances, and add all of them to the result container.
      foreach (var rawOption in rawOptions)
      {
        var optionData = CreateOptionData(rawOption);

        if (optionData != null)
        {
          result.Add(optionData);
        }
      }

      return result;
    }

    /// <summary>
    /// Creates an option data instance created from specified string.
    /// </summary>
    /// <remarks>The specified option string must be provided as defined in <see cref="GetOptions"/>.</remarks>
    /// <param name="optionString">The option string to create an instance from.</param>
    /// <returns>Returns an option data instance or <c>null</c>, if creation failed.</returns>
    private static OptionData CreateOptionData(string optionString)
    {
      var parts = optionString.Split(',');

      if (parts.Length < 1)
      {
        return null;
      }

      // Name and DisplayName both take the first part, because the string carries no separate
      // display name.
      var result = new OptionData
      {
        Name = parts[0],
        DisplayName = parts[0]
      };

      System.Version versionInfo;

      // A missing or unparsable version leaves Version unset: "B" and "B,x" both give an option
      // without version. Parts after the second are ignored.
      if (parts.Length > 1 && System.Version.TryParse(parts[1], out versionInfo))
      {
        result.Version = new Version(versionInfo);
      }

      return result;
    }

    /// <summary>
    /// Transforms a device info instance into a serialized string.
    /// </summary>
    /// <param name="deviceInfo">The device info instance to serialize.</param>
    /// <returns>Returns the serialized string.</returns>
    private static string GetOptions(FullDeviceInfo deviceInfo)
    {
      // e.g. "Diag&Service,1.0.0.0|RobBib_offline,4.3.0.6|positioner,1.0.0.0|PROCMON,1.1.0.12"
      return string.Join("|", deviceInfo.Options.Select(x => string.Format("{0},{1}", x.Name, x.Version)));
    }

    /// <summary>
    /// Gets a sequence of root paths.
    /// </summary>
    /// <returns>Returns a sequence of root paths.</returns>
    private static IEnumerable<string> GetRootPaths()
    {
      foreach (var mirror in KnownMirrors.All)
      {
        // Each mirror name gets a trailing backslash, for example M becomes M\.
        var mirrorRootPath = mirror + "\\";
        yield return mirrorRootPath;
      }
    }

    /// <summary>
    /// Gets the file handling facade. If not initialized, initialization of the facade will be performed.
    /// </summary>
    /// <exception cref="KrcConnectionTargetException">Message could not be transmitted to target or a SOAP fault occurred..</exception>
    private void EnsureFileHandlingFacade()
    {
      // initialize the file handling facade, if not already done.
      // this is done to ensure that the due any missing information (login name) is requested just in the moment it will be
      // needed and not at initialization time.
      // thread synchronization is ensured by the lock here, because of shutdown exceptions seen before in unit tests.
      if (this.fileHandlingFacade == null)
      {
        // The facade is built on first use and then kept; a later change of DeviceInfo does not
        // rebuild it. The factory gets the device info as it is now, and the second public
        // constructor's factory reads its BaseAddress, so Initialize must have run first.
        try
        {
          lock (this.syncObj)
          {
            this.fileHandlingFacade = this.createFacade(this.DeviceInfo);
          }
        }
        catch (OnlineServiceFaultException onlineServiceFaultException)
        {
          // The factory may fail before any device info is set, so the message then names a
          // placeholder instead of a host.
          var hostInfo = "<Unknown Controller>";
          if (this.DeviceInfo != null)
          {
            hostInfo = this.DeviceInfo.HostName;
          }

          throw
            ConnectionTargetExceptionBuilder.WrapException<OnlineServiceFaultException>(
              string.Format(Properties.Resources.ConnectionToControllerFailed, hostInfo), onlineServiceFaultException);
        }
      }
    }

    /// <summary>
    /// Handles controller data changes event.
    /// </summary>
    /// <param name="sender">The sender of this event.</param>
    /// <param name="e">Information about the changed controllers.</param>
    private void OnDevicesChangedEvent(object sender, DevicesChangedEventArgs e)
    {
      // A reset carries no single device, so the state is refreshed whatever device the event
      // names.
      if (e.ChangeType == RepositoryChangeType.RepositoryReset)
      {
        this.RefreshAvailabilityState();
      }
      else
      {
        // may be null when reset
        if (e.Device == null || this.DeviceInfo == null)
        {
          // Events for other devices are ignored so that only this target's availability is
          // recomputed.
          return;
        }

        // don't listen to this event if device is not used in this instance.
        if (e.Device.Id != this.DeviceInfo.Id)
        {
          return;
        }

        this.RefreshAvailabilityState();
      }
    }

    /// <summary>
    /// Refreshes the device info. Causes a new determination of the availability state, makes the instance to verify if caller is still online.
    /// </summary>
    private void RefreshAvailabilityState()
    {
      // IsOnline() checks if device is online already knows to online device watcher
      var isOnline = this.onlineDevices.AllDeviceWatcher.IsOnline(this.DeviceInfo);

      if (isOnline != this.isAvailable)
      {
        this.isAvailable = isOnline;

        // DeviceInfo is reloaded before AvailabilityChanged fires, so listeners see the new info,
        // and ConnectionChanged fires first when it differs. Going offline keeps the last known
        // info.
        if (isOnline)
        {
          // changed access state: offline -> online)
          this.UpdateDeviceInfo();
        }

        this.FireAvailabilityChanged();
      }
    }

    /// <summary>
    /// Updates the device info to the current availability state.
    /// </summary>
    private void UpdateDeviceInfo()
    {
      // device was (and is) changed (or restarted), update the system info.
      this.DeviceInfo = this.onlineDevices.AllDeviceWatcher.GetDevice(this.DeviceInfo.Id);
    }
  }
}
