/*
 * Connects several KRL file systems to one model manager, each registered under its Id and each
 * with its own KRL model. Every path is split by DeterminePathParts into a file-system identifier
 * and a path relative to that file system's root, and lookups for sources, owners and models go
 * through that split. RegisterFileSystem stores a FileSystemEntry and can request the model at
 * once; OnModelCreated then marks the entry loaded, which subscribes the manager to the file
 * system's events a single time. Those events are turned into created, deleted, moved and changed
 * notifications on model-manager paths. Remove unsubscribes from the events and drops the entry.
 */
namespace BelneVel.Krl2.Io.Model
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using BelneVel.Krl2.Annotations;
  using BelneVel.Krl2.Contracts;
  using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
  using BelneVel.Krl2.Interfaces;
  using BelneVel.Krl2.Io.Base;
  using BelneVel.Krl2.Parsing;

  /// <summary>
  /// A KrlModelManager that can hold multiple KRL file systems.
  /// </summary>
  public class KrlFileSystemsModelManager : KrlModelManager<string>, IKrlSourceFactory
  {
    #region class members

    /// <summary>
    /// Holds one registered file system together with its manager, plus a flag recording whether
    /// its model has been reported as created.
    /// </summary>
    public class FileSystemEntry
    {
      public FileSystemEntry(KrlFileSystemsModelManager krlModelManager,
                             IKrlFileSystem fileSystem)
      {
        KrlModelManager = krlModelManager ?? throw new ArgumentNullException(nameof(krlModelManager));
        FileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
      }

      public IKrlFileSystem FileSystem { get; }

      public bool KrlModelLoaded { get; private set; }

      public KrlFileSystemsModelManager KrlModelManager { get; }

      public void NotifyLoaded()
      {
        // The flag makes repeated calls do nothing; attaching a second time would run every
        // file-system handler twice per event.
        if (KrlModelLoaded)
        {
          return;
        }

        KrlModelManager.AttachFileSystemEvents(FileSystem);
        KrlModelLoaded = true;
      }
    }

    /// <summary>
    /// Presents one IKrlFile as an IKrlSource, so reading or writing Text reads or writes the
    /// file's KRL content.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("KrlFileSystemSource: {FilePath}")]
    internal class KrlFileSystemSource : IKrlSource, IDisposable
    {
      private bool disposed;

      private IKrlFile file;

      public KrlFileSystemSource([NotNull] string filePath, [NotNull] IKrlFile file)
      {
        FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
        this.file = file ?? throw new ArgumentNullException(nameof(file));
      }

      public event EventHandler<KrlSourceChangedEventArgs> Changed;

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      public string FilePath { get; }

      public string Text
      {
        get
        {
          if (file == null)
          {
            throw new InvalidOperationException("This source for the path " + FilePath +
                                                " does not exist any longer.");
          }

          return file.GetKrl();
        }

        set
        {
          // After Dispose the file reference is null. The setter tests for that before it tests
          // IsReadOnly, so a disposed read-only source reports that it no longer exists.
          if (file == null)
          {
            throw new InvalidOperationException("This source for the path " + FilePath +
                                                " does not exist any longer.");
          }

          // IsReadOnly only blocks writes; reading Text still works.
          if (IsReadOnly)
          {
            throw new InvalidOperationException("The source for the path " + FilePath + " is read only.");
          }

          file.SetKrl(value);
        }
      }

      public bool IsReadOnly { get; set; }

      public bool Exists
      {
        get
        {
          return file.Exists;
        }
      }

      public string Name
      {
        get { return "KrlFileSource: " + file.Name; }
      }

      public void UpdateComplete(KrlModel model)
      {
        // not needed for this implementation
      }

      /// <summary>
      /// OnFileChanged calls this when the underlying file changes; the event arguments carry
      /// FilePath, the model-manager path.
      /// </summary>
      internal void RaiseChanged()
      {
        Changed?.Invoke(this, new KrlSourceChangedEventArgs(FilePath, this));
      }

      /// <summary>
      /// Only the disposing path drops the file reference, but the flag is set on every path, so
      /// later calls do nothing.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        if (!disposed)
        {
          if (disposing)
          {
            file = null;
          }
        }

        disposed = true;
      }
    }

    #endregion class members

    #region constructors

    public KrlFileSystemsModelManager()
    {
      // Ids are compared ordinally and ignoring case, so "Robot1" and "ROBOT1" count as the same
      // file system. UpdateMode is later passed along with created-file notifications.
      registeredFileSystems = new Dictionary<string, FileSystemEntry>(StringComparer.OrdinalIgnoreCase);
      UpdateMode = ModelUpdateMode.Asynchronous;
    }

    #endregion constructors

    /// <summary>
    /// This is true only when the identifier names a registered file system and no file exists yet
    /// at the relative path. For example, "Robot1\KRC\R1\A.SRC" splits into "Robot1" and
    /// "R1\A.SRC".
    /// </summary>
    public bool CanCreateSource(string filePath)
    {
      DeterminePathParts(filePath, out var fileSystemIdentifier, out var fileSystemPath);

      if (!registeredFileSystems.TryGetValue(fileSystemIdentifier, out var fileSystem))
      {
        return false;
      }

      return !fileSystem.FileSystem.Root.FileExists(fileSystemPath);
    }

    public IKrlSource CreateSource(string filePath)
    {
      if (TryCreateSource(filePath, out var result))
      {
        return result;
      }

      // Any failure of TryCreateSource becomes an ArgumentException.
      throw new ArgumentException("The source for " + filePath + " could not be created");
    }

    public bool TryCreateSource(string filePath, out IKrlSource source)
    {
      // It returns false, without creating anything, when the identifier is unknown or the file
      // already exists.
      source = null;

      DeterminePathParts(filePath, out var fileSystemIdentifier, out var fileSystemPath);

      if (!registeredFileSystems.TryGetValue(fileSystemIdentifier, out var fileSystem))
      {
        return false;
      }

      // Checks the relative path here, the same as CanCreateSource.
      if (fileSystem.FileSystem.Root.FileExists(fileSystemPath))
      {
        return false;
      }

      // The file is created first, and the source is then asked from the base manager. If that
      // returns null, the method returns false even though the file now exists.
      fileSystem.FileSystem.Root.CreateFile(fileSystemPath);

      source = GetActiveSource(filePath);
      return source != null;
    }


    /// <summary>
    /// This function computes the KRL system modules to use for a KRL file system's model.
    /// </summary>
    /// <remarks>
    /// KRL system modules are modules that don't have to be specified via SRC and DAT since the
    /// KRL versions are kind of aware of them.
    /// This property can be used to override the default providing function.
    /// </remarks>
    public Func<IKrlFileSystem, ISystemModulesProvider> ComputeSystemModuleProvider { get; set; }

    public void RegisterFileSystem([NotNull] IKrlFileSystem fileSystem)
    {
      // This overload always loads the model right away.
      RegisterFileSystem(fileSystem, true);
    }

    /// <summary>
    /// Registers a KRL file system to the model manager.
    /// </summary>
    /// <param name="fileSystem">The file system to register.</param>
    /// <param name="loadKrlModel">Specifies if the KrlModel should be loaded right now.</param>
    public void RegisterFileSystem([NotNull] IKrlFileSystem fileSystem, bool loadKrlModel)
    {
      if (fileSystem == null)
      {
        throw new ArgumentNullException(nameof(fileSystem));
      }

      // A duplicate Id throws before anything is stored. Because the dictionary ignores case, an
      // Id that differs only in case also counts as a duplicate.
      if (registeredFileSystems.ContainsKey(fileSystem.Id))
      {
        throw new ArgumentException("A file system with the id " + fileSystem.Id + " was already registered.");
      }

      var entry = new FileSystemEntry(this, fileSystem);

      registeredFileSystems.Add(fileSystem.Id, entry);

      // With false, no model is requested here. File-system events are attached only through
      // NotifyLoaded, which OnModelCreated calls.
      if (loadKrlModel)
      {
        GetModel(fileSystem.Id);
      }
    }

    /// <summary>
    /// Removes a file system by its file system path or the KRL path.
    /// </summary>
    /// <param name="fileOrModelPath">The file system path to remove.</param>
    /// <returns>True when the file system existed; otherwise false.</returns>
    public override bool Remove(string fileOrModelPath)
    {
      // Only the identifier part of the path is used to find the entry.
      DeterminePathParts(fileOrModelPath, out var fileSystemIdentifier, out _);

      if (!registeredFileSystems.TryGetValue(fileSystemIdentifier, out var fileSystemEntry))
      {
        return false;
      }

      // An entry whose model never loaded skips base.Remove and counts as removed; otherwise the
      // result of base.Remove decides.
      var result = !fileSystemEntry.KrlModelLoaded || base.Remove(fileOrModelPath);

      DetachFileSystemEvents(fileSystemEntry.FileSystem);

      registeredFileSystems.Remove(fileSystemIdentifier);

      return result;
    }

    /// <summary>
    /// Every file-to-path conversion goes through this method: sources, initial paths and event
    /// handlers. OnFileChanged can find a source through GetDefaultSource only because these paths
    /// match.
    /// </summary>
    protected virtual string ConvertToModelManagerPath(IKrlFile krlFile)
    {
      return krlFile.GetModelManagerPath();
    }

    /// <summary>
    /// Returns null when no file system matches, including the IAdditionalFileSystemIdHandler
    /// fallback, or when no file exists at the relative path. The source's FilePath is the file's
    /// converted path, not the filePath argument.
    /// </summary>
    protected override IKrlSource CreateDefaultSource(string filePath)
    {
      IKrlFileSystem fileSystem = GetFileSystem(filePath);
      DeterminePathParts(filePath, out string fileSystemIdentifier, out string fileSystemRelativePath);

      if (fileSystem == null)
      {
        return null;
      }

      var file = fileSystem.Root.GetFile(fileSystemRelativePath);
      if (file == null)
      {
        return null;
      }

      return new KrlFileSystemSource(ConvertToModelManagerPath(file), file);
    }

    protected override KrlModel CreateKrlModel(string owner, string filePath)
    {
      // The owner is a file-system Id; the indexer throws KeyNotFoundException when that Id is not
      // registered.
      var fileEntry = registeredFileSystems[owner];
      return KrlModel.ForKrlModelManager(this)
                     .WithSystemModulesProvider(GetSystemModuleProvider(fileEntry.FileSystem))
                     .WithRootPath(fileEntry.FileSystem.Id)
                     .Build();
    }


    protected override LazyModel CreateLazyModel(string owner, KrlModel krlModel)
    {
      var fileSystemEntry = registeredFileSystems[owner];

      // Name is set to the Id because OnModelCreated uses lazyModel.Name to look the entry up
      // again.
      return new LazyModel(krlModel, this) {Name = fileSystemEntry.FileSystem.Id, Path = fileSystemEntry.FileSystem.Id};
    }

    /// <summary>
    /// The identifier is everything before the first separator, and a '/' anywhere in the path
    /// takes precedence over any '\'. For example, "A\B/C" gives the identifier "A\B".
    /// </summary>
    protected virtual void DeterminePathParts(string path,
                                              out string fileSystemIdentifier,
                                              out string fileSystemPath)
    {
      if (path == null)
      {
        throw new ArgumentNullException(nameof(path));
      }

      var idx = path.IndexOf('/');
      if (idx < 0)
      {
        idx = path.IndexOf('\\');
      }

      if (idx < 0)
      {
        fileSystemIdentifier = path;
        fileSystemPath = null;
        return;
      }

      // When "\ExternalFiles" occurs anywhere, the cut point moves 14 characters further. For
      // example, "Robot1\ExternalFiles\X.SRC" gives the identifier "Robot1\ExternalFiles" (idx 6 +
      // 14 = 20) and the relative path "X.SRC".
      if (path.IndexOf("\\ExternalFiles", StringComparison.InvariantCultureIgnoreCase) >= 0)
      {
        idx += "\\ExternalFiles".Length;
      }

      fileSystemIdentifier = path.Substring(0, idx);

      // This case covers a path that ends exactly at the cut, such as "Robot1\ExternalFiles"
      // (length 20, idx 20), which has no relative part.
      if (path.Length <= idx)
      {
        fileSystemPath = null;
        return;
      }

      string subPath = path.Substring(idx + 1).TrimStart('/', '\\');
      // A leading "KRC\" is stripped only in that exact case-sensitive backslash form; "krc\" or
      // "KRC/" stays in the path.
      fileSystemPath = subPath.StartsWith(@"KRC\") ? subPath.Substring(4) : subPath;
    }

    /// <summary>
    /// The exact Id is tried first. After that, the full hint path is offered to each file system
    /// that implements IAdditionalFileSystemIdHandler, and the first one that accepts it in
    /// dictionary enumeration order wins; otherwise the result is null.
    /// </summary>
    protected IKrlFileSystem GetFileSystem(string hintPath)
    {
      DeterminePathParts(hintPath, out string fileSystemIdentifier, out string fileSystemPath);

      if (registeredFileSystems.TryGetValue(fileSystemIdentifier, out FileSystemEntry entry))
      {
        return entry.FileSystem;
      }

      foreach (var fileSystem in registeredFileSystems.Values.Select(x => x.FileSystem))
      {
        if (fileSystem is IAdditionalFileSystemIdHandler canFS && canFS.CanHandle(hintPath))
        {
          return fileSystem;
        }
      }

      return null;
    }

    protected override IEnumerable<string> GetInitialFilePaths(string owner)
    {
      if (registeredFileSystems.TryGetValue(owner, out FileSystemEntry entry))
      {
        // ToArray takes a snapshot of the root's files as they are at this moment, already
        // converted to model-manager paths.
        return entry.FileSystem.Root
                              .GetAllFiles()
                              .Select(ConvertToModelManagerPath)
                              .ToArray();
      }

      // An unregistered owner yields no paths instead of throwing.
      return Enumerable.Empty<string>();
    }

    protected override string GetOwner(string hintPath)
    {
      // This is null when no file system can handle the hint path.
      return GetFileSystem(hintPath)?.Id;
    }

    protected virtual ISystemModulesProvider GetSystemModuleProvider(IKrlFileSystem fileSystem)
    {
      // The settable delegate takes precedence; otherwise every call returns a new
      // SystemModulesProvider.
      if (ComputeSystemModuleProvider != null)
      {
        return ComputeSystemModuleProvider(fileSystem);
      }

      return new SystemModulesProvider();
    }

    protected override void OnModelCreated(LazyModel lazyModel)
    {
      // A model whose Name is not a registered Id is ignored; a null Name throws in
      // TryGetFileSystemEntry.
      if (TryGetFileSystemEntry(lazyModel.Name, out FileSystemEntry fileSystemEntry))
      {
        fileSystemEntry.NotifyLoaded();
      }
    }

    protected bool TryGetFileSystemEntry(string fileSystemId, out FileSystemEntry fileSystemEntry)
    {
      if (fileSystemId == null)
      {
        throw new ArgumentNullException(nameof(fileSystemId));
      }

      return registeredFileSystems.TryGetValue(fileSystemId, out fileSystemEntry);
    }

    private void AttachFileSystemEvents(IKrlFileSystem fileSystem)
    {
      // These handlers are removed again in DetachFileSystemEvents, which Remove calls.
      fileSystem.FileDeleted += OnFileDeleted;
      fileSystem.FileCreated += OnFileCreated;
      fileSystem.FileChanged += OnFileChanged;
      fileSystem.FileMoved += OnFileMoved;
    }

    private void DetachFileSystemEvents(IKrlFileSystem fileSystem)
    {
      fileSystem.FileDeleted -= OnFileDeleted;
      fileSystem.FileCreated -= OnFileCreated;
      fileSystem.FileChanged -= OnFileChanged;
      fileSystem.FileMoved -= OnFileMoved;
    }

    /// <summary>
    /// The old path is built as the file's current file-system Id, then "\KRC", then every segment
    /// of OldPath except the first. For example, Id "Robot1" with OldPath "X\R1\A.SRC" gives
    /// "Robot1\KRC\R1\A.SRC".
    /// </summary>
    private string GetOldModulePath(KrlFileMovedEventArgs args)
    {
      StringBuilder builder = new StringBuilder(255);

      builder.Append(args.File.FileSystem.Id);
      builder.Append(@"\KRC");

      foreach (string pathPart in args.OldPath.Split('/', '\\').Skip(1))
      {
        builder.Append(@"\");
        builder.Append(pathPart);
      }

      return builder.ToString();
    }

    private void OnFileChanged(object sender, KrlFileEventArgs e)
    {
      // Only change events are filtered by IsKrlFile; create, delete and move events pass every
      // file through.
      if (!e.File.FullPath.IsKrlFile())
      {
        return;
      }

      // Only a source that is already a KrlFileSystemSource is told to raise Changed; other source
      // types are left alone.
      if (GetDefaultSource(ConvertToModelManagerPath(e.File)) is KrlFileSystemSource source)
      {
        source.RaiseChanged();
      }
    }

    private void OnFileCreated(object sender, KrlFileEventArgs e)
    {
      NotifyFileCreated(ConvertToModelManagerPath(e.File), UpdateMode);
    }

    private void OnFileDeleted(object sender, KrlFileEventArgs e)
    {
      string filePath = ConvertToModelManagerPath(e.File);
      NotifyFileDeleted(filePath);
    }

    private void OnFileMoved(object sender, KrlFileMovedEventArgs e)
    {
      // The old path has to be rebuilt from the event arguments because the file itself now
      // reports its new location.
      string oldPath = GetOldModulePath(e);
      string newPath = ConvertToModelManagerPath(e.File);

      NotifyFileMoved(oldPath, newPath);
    }

    /// <summary>
    /// Maps each file-system Id, ignoring case, to its entry; every lookup by identifier uses this
    /// map.
    /// </summary>
    private readonly Dictionary<string, FileSystemEntry> registeredFileSystems;
  }
}
