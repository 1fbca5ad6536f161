/*
 * Keeps at most one option package open at a time. A package is a zip archive that is unpacked
 * into a temp folder, wrapped in an OptionPackageImpl and written back by zipping that whole
 * folder again. Opening and creating both go through PrepareOptionPackageAsync: it closes any open
 * package, extracts with ExtractKopFileAsync, builds the model, runs updates that may mark it
 * dirty, and only then sets IsOpen. Saving goes through SaveAsInternal, which rewrites the MD5
 * list and calls SaveKop. Save writes to a ".temp" sibling and then swaps it in. The open and save
 * behaviors are reset to their defaults after each use.
 */
namespace BelneVel.Common.OptionPackage
{
  using System;
  using System.Collections.Concurrent;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;

  using Syritia.Components;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.Model;
  using Atoms;
  using Atoms.Device;
  using AtomsServices.Interfaces;
  using CoreUtil.ExtensionMethods;
  using CoreUtil.IO;
  using CoreUtil.IO.Compression.Zip;
  using CoreUtil.Logging;
  using CoreUtil.ResourcesUtils;

  using DeploymentPackage.OptionPackage;
  using DeploymentPackage.OptionPackage.Dependencies;
  using DeploymentPackage.OptionPackage.KopConfiguration;

  using JetBrains.Annotations;

  using BelneVel.Common.OptionPackage.Commands.Contracts;
  using BelneVel.Common.OptionPackage.Contracts;
  using BelneVel.Common.OptionPackage.Helper;
  using BelneVel.Common.OptionPackage.OptionPackageBehavior;
  using BelneVel.Common.OptionPackage.Properties;
  using BelneVel.Common.OptionPackage.SchemaUpdate;
  using BelneVel.Common.OptionPackage.Updater;
  using BelneVel.Common.OptionPackage.Validation;

  using wpf = System.Windows.Forms;

  /// <summary>
  /// Holds the open package's state in kopPath, KopTempDirPath, current and IsDirty; Close and
  /// Dispose clear this state and delete the temp folders.
  /// </summary>
  public sealed class OptionPackageStore : IOptionPackageStore, ISolutionStoreAsync, ISolutionStore, IDisposable
  {
    private readonly ISyritiaConfigurationService syritiaConfigurationService;
    private readonly LoggingAbstraction logger;
    private readonly IOpenOptionPackageBehavior defaultOpenOptionPackageBehavior;
    private readonly ISaveOptionPackageBehavior defaultSaveOptionPackageBehavior;
    private readonly IProgress progress;
    /// <summary>
    /// The open package model; it is null until PrepareOptionPackageAsync succeeds and is set back
    /// to null by Close.
    /// </summary>
    private OptionPackageImpl current;
    /// <summary>
    /// Normalized path of the archive on disk. SaveAs changes it, but Save does not, because Save
    /// writes to a temp file and then moves that file over this path.
    /// </summary>
    private string kopPath;
    /// <summary>
    /// Counter shared by the extract and save progress reports; each operation resets it to 0 when
    /// it begins reporting.
    /// </summary>
    private int progressCurrentStep;

    /// <summary>
    /// Only syritiaConfigurationService is checked for null. The other arguments are stored as
    /// given, and progress is the fallback whenever a behavior supplies no progress of its own.
    /// </summary>
    public OptionPackageStore(IObjectStore objectStore, [NotNull] ISyritiaConfigurationService syritiaConfigurationService, LoggingAbstraction logger, IOptionPackageCommandProvider optionPackageCommandProvider, IProgress progress = null)
    {
      if (syritiaConfigurationService == null) throw new ArgumentNullException(nameof(syritiaConfigurationService));

      this.ObjectStore = objectStore;
      this.syritiaConfigurationService = syritiaConfigurationService;
      this.logger = logger;
      this.progress = progress;
      this.OptionPackageCommandProvider = optionPackageCommandProvider;
      // The default behaviors are kept in fields so that UpdateOptionPackage and SaveAsInternal
      // can restore them. A custom behavior therefore applies to a single open or save only.
      this.defaultOpenOptionPackageBehavior = new OpenOptionPackageDefaultBehavior();
      this.OpenOptionPackageBehavior = this.defaultOpenOptionPackageBehavior;
      this.defaultSaveOptionPackageBehavior = new SaveOptionPackageDefaultBehavior();
      this.SaveOptionPackageBehavior = this.defaultSaveOptionPackageBehavior;
    }

    public IOptionPackageCommandProvider OptionPackageCommandProvider { get; }

    /// <summary>
    /// Finalizes an instance of the <see cref="OptionPackageStore" /> class. 
    /// </summary>
    ~OptionPackageStore()
    {
      try
      {
        this.Dispose(false);
      }
      catch (Exception exception)
      {
        DebugLogger.WriteError(exception);
      }
    }

    /// <inheritdoc />
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    public event EventHandler<EventArgs> Changed;

    /// <inheritdoc />
    public event EventHandler<FileChangedEventArgs> FileChanged;

    /// <inheritdoc />
    public event EventHandler<EventArgs> SolutionClosed;

    /// <inheritdoc />
    public event EventHandler<CancelEventArgs> SolutionClosing;

    /// <inheritdoc />
    public event EventHandler<CancelEventArgs> SolutionCreating;

    /// <inheritdoc />
    public event EventHandler<EventArgs> SolutionOpened;

    /// <inheritdoc />
    public event EventHandler<CancelEventArgs> SolutionOpening;

    /// <inheritdoc />
    public event EventHandler<EventArgs> SolutionSaved;

    /// <inheritdoc />
    public event EventHandler<CancelEventArgs> SolutionSaving;

    public string CatalogTempDirPath { get; set; }

    /// <summary>
    /// Returns the archive path only while a package is open; otherwise it throws
    /// InvalidOperationException. ReadOnly depends on this, so it also throws when nothing is open.
    /// </summary>
    public string ConnectionString
    {
      get
      {
        if (!this.IsOpen)
        {
          throw new InvalidOperationException();
        }

        return this.kopPath;
      }
    }

    public IObjectStore ObjectStore { get; }

    public IOptionPackage Current
    {
      get
      {
        return this.current;
      }
    }

    /// <summary>
    /// Description, IsSaving and New always throw NotSupportedException, whatever the state.
    /// </summary>
    public string Description
    {
      get
      {
        throw new NotSupportedException();
      }

      set
      {
        throw new NotSupportedException();
      }
    }

    public string DisplayName
    {
      get
      {
        if (!this.IsOpen)
        {
          throw new InvalidOperationException();
        }

        return this.Current.DisplayName;
      }

      set
      {
        if (!this.IsOpen)
        {
          throw new InvalidOperationException();
        }

        this.Current.DisplayName = value;
      }
    }

    public bool IsDirty { get; private set; }

    public bool IsOpen { get; private set; }

    public bool IsSaving
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    public string KopTempDirPath { get; private set; }

    public string KopPath
    {
      get
      {
        return this.kopPath;
      }
    }

    /// <summary>
    /// Gets or sets the name of the OptionPackage
    /// </summary>
    public string Name
    {
      get
      {
        if (!this.IsOpen)
        {
          throw new InvalidOperationException();
        }

        return this.Current.Name;
      }

      set
      {
        if (!this.IsOpen)
        {
          throw new InvalidOperationException();
        }

        this.Current.Name = value;
      }
    }

    public bool ReadOnly
    {
      get
      {
        // Reads the attributes of the archive file itself, not of the extracted temp folder.
        FileAttributes attributes = File.GetAttributes(this.ConnectionString);
        return (attributes & FileAttributes.ReadOnly) != 0;
      }
    }

    public IOpenOptionPackageBehavior OpenOptionPackageBehavior { get; set; }

    public ISaveOptionPackageBehavior SaveOptionPackageBehavior { get; set; }

    /// <summary>
    /// The explicit interface version reports dirty only while open. It accepts true only: true
    /// marks the store dirty and raises Changed, while false throws.
    /// </summary>
    bool ISolutionStore.IsDirty
    {
      get
      {
        return this.IsOpen && this.IsDirty;
      }

      set
      {
        if (!value)
        {
          throw new InvalidOperationException();
        }

        // StoreChanged raises Changed inside MarkStoreAsDirty and then once more itself, so
        // handlers run twice for each call.
        this.StoreChanged();
      }
    }

    /// <inheritdoc />
    public void Close()
    {
      // Handlers receive a new CancelEventArgs whose Cancel value is not read afterwards, so
      // setting it does not stop the close.
      this.FireClosing();
      this.IsOpen = false;
      this.IsDirty = false;
      // Deletes both temp trees before their paths are cleared, because once the fields are null
      // the folders can no longer be found.
      DirectoryExtended.DeleteFailSafe(this.KopTempDirPath, true);
      DirectoryExtended.DeleteFailSafe(this.CatalogTempDirPath, true);
      this.KopTempDirPath = null;
      this.CatalogTempDirPath = null;
      this.kopPath = null;
      this.current = null;
      this.FireClosed();
    }

    /// <inheritdoc />
    public async Task<OptionPackageCreation> CreateOptionPackageAsync(string path, string catalogName = null)
    {
      // Example: for "C:\pkgs\Gripper.kop" with no catalogName given, the catalog name becomes
      // "Gripper".
      path = path.NormalizePath();
      catalogName = catalogName ?? Path.GetFileNameWithoutExtension(path);

      if (!PathValidator.CheckFilePathLength(path))
      {
        return OptionPackageCreation.AbortPackagePathTooLong;
      }

      // Records whether the file existed before the template overwrites it, so that a later abort
      // deletes only a file that this call created.
      var fileExistedAlready = File.Exists(path);

      if (fileExistedAlready && PathValidator.CheckIfFileIsReadonly(path))
      {
        return OptionPackageCreation.AbortReadOnly;
      }

      // Writes the embedded empty template to path, replacing any existing file at that path.
      this.CreateKopFromTemplateFile(path);

      // Extracts the archive once into a throwaway folder only to check path lengths.
      // PrepareOptionPackageAsync then extracts it again into the real temp folder.
      if (await this.CheckIfKopTempPathRecursivePathTooLongAsync(path))
      {
        if (!fileExistedAlready && File.Exists(path))
        {
          File.Delete(path);
        }

        return OptionPackageCreation.AbortTempPathTooLong;
      }

      // On success the package is open, but SolutionOpened is not raised here;
      // OpenNewOptionPackageAsync raises it.
      if (!await this.PrepareOptionPackageAsync(path, catalogName))
      {
        return OptionPackageCreation.AbortOptionPackageCouldNotBePrepared;
      }

      // The names must be set before Save so that the archive written to disk already carries the
      // catalog name.
      this.SetKopNameOnIdentifiers(catalogName);
      this.Save();

      return OptionPackageCreation.Successful;
    }

    /// <inheritdoc />
    public async Task OpenNewOptionPackageAsync(string path)
    {
      // Any result other than Successful returns quietly, without raising SolutionOpened.
      if (await this.CreateOptionPackageAsync(path) != OptionPackageCreation.Successful)
      {
        return;
      }

      this.FireOpened();
    }

    /// <inheritdoc />
    public void New(string connectionString)
    {
      throw new NotSupportedException();
    }

    /// <inheritdoc />
    public void OnSaved()
    {
      SolutionSaved?.Invoke(this, new CancelEventArgs());
    }

    public async Task OpenAsync(string path)
    {
      await this.OpenExistingOptionPackageAsync(path);
    }

    /// <inheritdoc />
    public void Open(string path)
    {
      // Blocks until opening finishes; Task.Wait wraps any failure in an AggregateException.
      this.OpenExistingOptionPackageAsync(path).Wait();
    }

    /// <inheritdoc />
    public void Save()
    {
      // A write-protected archive is reported through both loggers and left as it is; nothing is
      // written.
      var fileInfo = new FileInfo(this.kopPath);
      if (fileInfo.Exists && fileInfo.IsReadOnly)
      {
        this.logger.WriteError("SavingOnWriteprotectedFile", this.kopPath);
        MessageLogger.WriteError("General", "SavingFailedWriteProtected", "BelneVel.OptionPackageEditor.Properties.Resources", this.kopPath);
        return;
      }

      // Example: "C:\pkgs\A.kop" is first saved as "C:\pkgs\A.kop.temp". A leftover temp file is
      // deleted first, because SaveAsInternal refuses to write over an existing file.
      var tempPath = this.kopPath + ".temp";

      if (File.Exists(tempPath))
      {
        File.Delete(tempPath);
      }

      // Passing true keeps kopPath pointing at the real archive, not at the temp file.
      this.SaveAsInternal(tempPath, true);

      // The original is deleted only after the temp archive is fully written. If SaveAsInternal
      // throws, the original archive stays untouched.
      if (fileInfo.Exists)
      {
        File.Delete(this.kopPath);
      }

      File.Move(tempPath, this.kopPath);
    }

    /// <inheritdoc />
    public void SaveAs(string path)
    {
      this.SaveAsInternal(path, false);
    }

    public void SaveFile(IOptionPackageFile file)
    {
      // Updates a single entry inside the existing archive without rezipping the temp folder: it
      // removes the entry at the file's relative path, then adds the disk file under that relative
      // folder.
      using (var kopZip = new ZipFile(this.kopPath))
      {
        var relativePathInKop = this.KopTempDirPath.GetRelativePath(file.PathOnDisk);
        RemoveExisting(kopZip, relativePathInKop);

        relativePathInKop = this.KopTempDirPath.GetRelativePath(file.PathOnDisk);
        // Cuts the trailing name returned by GetName from the relative path, leaving the folder
        // prefix used as the entry's directory inside the archive.
        var kopFolderPath = relativePathInKop.Substring(0, relativePathInKop.Length - relativePathInKop.GetName().Length);

        kopZip.AddItem(file.PathOnDisk, kopFolderPath);
        kopZip.Save();
      }
    }

    /// <inheritdoc />
    public void StoreChanged()
    {
      this.MarkStoreAsDirty();
      this.OnChanged();
    }
    public OptionPackageValidationResult Validate(IOptionPackageValidation optionPackageValidation)
    {
      // Passes an empty starting set, so the validators used are only those that CreateValidators
      // itself supplies.
      return optionPackageValidation.Validate(Current, optionPackageValidation.CreateValidators(Enumerable.Empty<IOptionPackageValidator>()));
    }
    public void UpdateOptionPackage(bool ignoreSchemaVersion)
    {
      this.UpdateOptionPackageToCurrentVersionIfRequired();
      // Restores the default open behavior once updating is done, so a custom behavior affects one
      // open only.
      this.OpenOptionPackageBehavior = this.defaultOpenOptionPackageBehavior;

      // The package is marked dirty when its schema version is older than the current one;
      // passing true skips this check.
      if (!ignoreSchemaVersion && SchemaVersionChecker.IsPackageSchemaVersionOlderThanActualSchemaVersion(Current))
      {
        this.IsDirty = true;
      }

      // Each check below can only set IsDirty to true, never back to false. The value left by the
      // version update is kept unless one of these checks raises it.
      if (!VersionIni.IsOptionHmiSectionCaseSensitiveInVersionIni(OptionPackagePathsLocator.GetVersionIniPath(this)))
      {
        this.IsDirty = true;
      }

      // The list is copied before being passed on, so the updater works on a snapshot of
      // ExternalFiles.
      var externalFiles = this.current.OptionDescription.ExternalFiles.ToList();
      if (OptionPackageImpl.UpdateExternalFilePathIfRequired(externalFiles))
      {
        this.IsDirty = true;
      }

      // Searches every subfolder of the user tech directory for .kfd files and updates their paths
      // against the package identifier.
      var kfdFilePaths = Directory.GetFiles(this.current.UserTechDirectory.PathOnDisk, "*.kfd", SearchOption.AllDirectories).ToList();
      if (KfdFileUpdater.UpdateUserTechPathIfRequired(kfdFilePaths, this.current.OptionDescription.Identifier))
      {
        this.IsDirty = true;
      }
    }

    public void OnFileChanged(FileChangedEventArgs fileChangedEventArgs)
    {
      this.FileChanged?.Invoke(this, fileChangedEventArgs);
    }

    /// <summary>
    /// Removes the entry only when SelectEntries finds a match. A path that contains a space or tab
    /// is wrapped in single quotes so that SelectEntries treats it as one name.
    /// </summary>
    private static void RemoveExisting(ZipFile kopZip, string relativePathInKop)
    {
      if (relativePathInKop.Contains(' ') || relativePathInKop.Contains('\t'))
      {
        if (kopZip.SelectEntries("'" + relativePathInKop + "'").Count > 0)
        {
          kopZip.RemoveEntry(relativePathInKop);
        }
      }
      else if (kopZip.SelectEntries(relativePathInKop).Count > 0)
      {
        kopZip.RemoveEntry(relativePathInKop);
      }
    }

    private static void EnsureEntryInsideFolder(string folder, string entryName)
    {
      // Adding a trailing separator stops a sibling folder from passing the prefix test. For
      // example, a base of "C:\t\KOP_1" would otherwise accept "C:\t\KOP_10\x".
      var basePath = Path.GetFullPath(folder);
      if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
      {
        basePath += Path.DirectorySeparatorChar;
      }

      // Resolves any ".." segments before comparing. An entry named "..\x.txt" resolves to the
      // parent folder, fails the StartsWith test and throws.
      var targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
      if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
      {
        throw new InvalidDataException("Entry '{0}' lies outside the extraction folder.".FormatInvariant(entryName));
      }
    }

    private static void TrySetMainUiParentEnabled(bool isEnabled)
    {
      try
      {
        // The main window may be a WPF Window or a wpf.Form (the System.Windows.Forms alias).
        // Whichever type matches first is toggled.
        var mainUiParentWindow = AFApplicationCore.TheApplication.MainUIParent?.Window as Window;
        if (mainUiParentWindow != null)
        {
          mainUiParentWindow.IsEnabled = isEnabled;
          return;
        }

        var mainUiParentForm = AFApplicationCore.TheApplication.MainUIParent?.Window as wpf.Form;
        if (mainUiParentForm != null)
        {
          mainUiParentForm.Enabled = isEnabled;
        }
      }
      catch (Exception exception)
      {
        // Failures are only logged, so toggling the window never stops an extraction.
        DebugLogger.WriteError(exception, "MainUIParent could not be '" + (!isEnabled ? "disabled" : "enabled") + "'.");
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; 
    /// <c>false</c> to release only unmanaged resources.
    /// </param>
    private void Dispose(bool disposing)
    {
      // The finalizer passes false and skips this cleanup, so it runs only from an explicit
      // Dispose, which also suppresses finalization.
      if (!disposing)
      {
        return;
      }

      // Closes the object store's solution as well, and only when it is open.
      if (this.ObjectStore != null && this.ObjectStore.Solution.IsOpen)
      {
        this.ObjectStore.Solution.Close();
      }

      if (this.KopTempDirPath != null)
      {
        DirectoryExtended.DeleteFailSafe(this.KopTempDirPath, true);
      }

      if (this.CatalogTempDirPath != null)
      {
        DirectoryExtended.DeleteFailSafe(this.CatalogTempDirPath, true);
      }

      this.KopTempDirPath = null;
      this.CatalogTempDirPath = null;
    }

    private async Task<bool> ExtractKopFileAsync(string kopFilePath, string pathToExtractTo)
    {
      // A progress object set on the open behavior takes priority over the store's own.
      var openProgress = this.OpenOptionPackageBehavior.Progress ?? this.progress;

      // Holds one ZipFile per managed thread id so that parallel workers read their entries
      // without sharing an instance. The finally block disposes every instance stored here.
      var dictionary = new ConcurrentDictionary<int, ZipFile>();

      try
      {
        if (!File.Exists(kopFilePath))
        {
          throw new ArgumentException("File '{0}' does not exist.".FormatInvariant(kopFilePath), nameof(kopFilePath));
        }

        // The main window stays disabled for the whole extraction; the finally block enables it
        // again even on failure.
        TrySetMainUiParentEnabled(false);

        var cancellationToken = CancellationToken.None;
        using (var zipFile = new ZipFile(kopFilePath))
        {
          // This instance is used only to count the entries that size the loop and the progress
          // bar.
          var count = zipFile.Entries.Count();
          if (openProgress != null)
          {
            openProgress.Begin(Resources.ProgressOpeningKop, count);
            this.progressCurrentStep = 0;
          }

          await Task.Run(() =>
          {
            // The local init returns the calling thread's ZipFile from the dictionary, creating it
            // on first use. A thread that runs several partitions therefore reuses one instance.
            Parallel.For(0, count, () => dictionary.GetOrAdd(Thread.CurrentThread.ManagedThreadId, (v) => new ZipFile(kopFilePath)), (i, loopState, zf) =>
            {
              cancellationToken.ThrowIfCancellationRequested();

              // Takes entry i by position, which relies on each instance listing the same
              // archive's entries in the same order.
              var entry = zf.Entries.Skip(i).First();

              // Each entry's target path is checked before it is written, so an entry that points
              // outside pathToExtractTo stops the extraction with an exception.
              EnsureEntryInsideFolder(pathToExtractTo, entry.FileName);
              entry.Extract(pathToExtractTo);

              openProgress?.Progress(this.progressCurrentStep++, entry.FileName);

              return zf;
            }, (zf) => { });
          }, cancellationToken);
        }
      }
      catch (Exception exception)
      {
        DebugLogger.WriteError(exception, kopFilePath);
        MessageLogger.WriteWarning(
          "General", 
          typeof(Resources).FullName, 
          () => Resources.ErrorExtractingKopFile, 
          kopFilePath, 
          pathToExtractTo);

        // Any failure, including a missing file or an entry outside the folder, deletes the partly
        // extracted folder and returns false instead of throwing.
        DirectoryExtended.DeleteFailSafe(pathToExtractTo, true);

        return false;
      }
      finally
      {
        foreach (var zipFile in dictionary.Values)
        {
          zipFile.Dispose();
        }

        TrySetMainUiParentEnabled(true);

        openProgress?.End();
      }

      return true;
    }

    private void CreateKopFromTemplateFile(string path)
    {
      // Sets a static flag on OptionPackageImpl before the template is written.
      OptionPackageImpl.IsOptionPackageNewlyCreated = true;
      var assembly = Assembly.GetExecutingAssembly();
      // The resource name is the executing assembly's name followed by ".Templates.Empty.kop".
      var resourcePath = assembly.GetName().Name + ".Templates.Empty.kop";
      ResourceHelper.ExtractEmbeddedResourceToFile(assembly, resourcePath, path);
    }

    private void FireClosing()
    {
      this.SolutionClosing?.Invoke(this, new CancelEventArgs());
    }

    private void FireClosed()
    {
      this.SolutionClosed?.Invoke(this, new EventArgs());
    }

    private void FireOpened()
    {
      this.SolutionOpened?.Invoke(this, EventArgs.Empty);
    }

    private void FireSaving()
    {
      this.SolutionSaving?.Invoke(this, new CancelEventArgs());
    }

    private void MarkStoreAsDirty()
    {
      this.IsDirty = true;
      this.OnChanged();
    }

    private async Task OpenExistingOptionPackageAsync(string path)
    {
      if (!await this.PrepareOptionPackageAsync(path))
      {
        return;
      }

      this.FireOpened();
    }

    private async Task<bool> PrepareOptionPackageAsync(string path, string name = "Catalog")
    {
      // Any open package is closed first. If extraction then fails, the store is left closed
      // rather than back on the old package.
      if (this.IsOpen)
      {
        this.Close();
      }

      this.KopTempDirPath = TempPathHelper.GetNewTempFolderPath("KOP_");
      // On failure ExtractKopFileAsync has already deleted the folder, and kopPath and current
      // keep the values Close gave them.
      if (!await this.ExtractKopFileAsync(path, this.KopTempDirPath))
      {
        return false;
      }

      this.kopPath = path.NormalizePath();

      // Checks the five expected top-level folders; if any is missing, the package is marked dirty
      // so that the next save writes it.
      if (HasMissingFolders())
      {
        this.IsDirty = true;
      }

      // The model has to exist before UpdateOptionPackage runs, because every update step reads
      // Current.
      this.current = new OptionPackageImpl(
        this, 
        this.syritiaConfigurationService, 
        new KopConfigurationAccess(), 
        name);

      this.UpdateOptionPackage(false);

      // IsOpen turns true only after updating. During the update, Name, DisplayName and
      // ConnectionString still throw InvalidOperationException.
      this.IsOpen = true;

      return true;
    }

    private void UpdateOptionPackageToCurrentVersionIfRequired()
    {
      var updateInfo = OptionPackageUpdater.BuildOptionPackageUpdateInfo(this, this.OptionPackageCommandProvider);
      // A full update runs only when update info exists and the open behavior approves it; the
      // package is then dirty. Otherwise IsDirty takes the result of the default update.
      if (updateInfo != null && this.OpenOptionPackageBehavior.ShouldUpdateToCurrentVersion(updateInfo))
      {
        OptionPackageUpdater.Update(updateInfo, this, this.OpenOptionPackageBehavior.Progress);
        this.IsDirty = true;
      }
      else
      {
        this.IsDirty = OptionPackageUpdater.DefaultUpdate(this.Current, this, this.OptionPackageCommandProvider);
      }
    }

    private async Task<bool> CheckIfKopTempPathRecursivePathTooLongAsync(string path)
    {
      // The check uses its own new temp folder, separate from KopTempDirPath, and measures paths
      // under its "KrcSetup" subfolder.
      var tempKopFilePath = TempPathHelper.GetNewTempFolderPath("KOP_");
      var pathToCheck = Path.Combine(tempKopFilePath, "KrcSetup");
      // A failed extraction counts as "too long" here, so the caller aborts creation.
      if (!await this.ExtractKopFileAsync(path, tempKopFilePath))
      {
        return true;
      }

      var root = new OptionPackageDirectory(pathToCheck, null);
      if (!this.RecursivelyCheckDirectoryFilesLength(root))
      {
        DirectoryExtended.DeleteFailSafe(tempKopFilePath, true);
        return true;
      }

      DirectoryExtended.DeleteFailSafe(tempKopFilePath, true);
      return false;
    }

    private void SetKopNameOnIdentifiers(string newKopFileName)
    {
      // The chained assignment gives Name and DisplayName the same value. The catalog and option
      // description are then renamed to match, but only when they are present.
      this.Current.Name = this.Current.DisplayName = newKopFileName;

      if (this.Current.Catalog != null)
      {
        this.Current.Catalog.DisplayName = this.Current.Name;
      }

      if (this.Current.OptionDescription != null)
      {
        this.Current.OptionDescription.Identifier = this.Current.OptionDescription.DisplayName = this.Current.Name;
      }
    }

    private bool HasMissingFolders()
    {
      // Returns true as soon as any of these folders is missing from the extracted package.
      return new[] {
          Path.Combine(this.KopTempDirPath, "UserTech"),
          Path.Combine(this.KopTempDirPath, "CPC Certificates"),
          Path.Combine(this.KopTempDirPath, "Templates"),
          Path.Combine(this.KopTempDirPath, "SmartHMI"),
          Path.Combine(this.KopTempDirPath, "Kxr")
      }.Any((folder) => !Directory.Exists(folder));
    }

    private void SaveAsInternal(string path, bool targetIsTemp)
    {
      // Never overwrites: Save clears its temp path before calling this, and a caller of SaveAs
      // must delete the target first.
      if (File.Exists(path))
      {
        throw new InvalidOperationException("The file " + path + " already exists and this is not allowed. Delete it before calling the SaveAs method.");
      }

      this.FireSaving();

      // Must run before SaveKop, which zips the whole temp folder; an outdated CD.MD5 would
      // otherwise end up in the archive.
      this.HandleMd5File();

      this.SaveKop(path, this.SaveOptionPackageBehavior.Progress ?? this.progress);

      if (!targetIsTemp)
      {
        this.kopPath = path;
      }

      // Clearing the dirty flag and raising Changed and SolutionSaved happen only after the
      // archive is written; an exception in SaveKop skips them.
      this.IsDirty = false;
      this.OnChanged();
      this.OnSaved();
      // Resets the save behavior, so its progress and cancel settings apply to this save only.
      this.SaveOptionPackageBehavior = this.defaultSaveOptionPackageBehavior;
    }

    private void HandleMd5File()
    {
      // The old list is always deleted. A new one is written only when the metadata asks for it,
      // so turning GenerateMd5 off removes CD.MD5 from the next save.
      FileExtended.DeleteIfExisting(this.Md5FilePath);

      if (this.Current.MetaData.GenerateMd5)
      {
        var labelsToGenerateMd5Hash = OptionPackageAccess.Instance.GenerateMd5(new FileSystemAccess(), this.Current.OptionDescription, this.KopTempDirPath);
        File.WriteAllLines(this.Md5FilePath, labelsToGenerateMd5Hash, Encoding.UTF8);
      }
    }

    private string Md5FilePath
    {
      get
      {
        // Places CD.MD5 directly in the temp folder, so it is zipped at the archive root.
        return this.KopTempDirPath + "\\CD.MD5";
      }
    }

    private void SaveKop(string path, IProgress saveProgress)
    {
      try
      {
        using (var kopZip = new ZipFile(path))
        {
          kopZip.SaveProgress += this.KopZipOnSaveProgress;
          kopZip.ParallelDeflateThreshold = -1;

          // Adds the whole temp folder before progress begins, so kopZip.Count gives the total
          // number of entries for the progress bar.
          kopZip.AddDirectory(this.KopTempDirPath);

          if (saveProgress != null)
          {
            saveProgress.Begin(Resources.ProgressSavingKop, kopZip.Count);
            this.progressCurrentStep = 0;
          }

          kopZip.Save();

          // The handler is removed only after a successful Save; on an exception, disposing the
          // archive ends the subscription.
          kopZip.SaveProgress -= this.KopZipOnSaveProgress;
        }
      }
      finally
      {
        if (saveProgress != null)
        {
          saveProgress.End();
        }
      }
    }

    private void KopZipOnSaveProgress(object sender, SaveProgressEventArgs e)
    {
      // Advances the shared step counter once for each entry written.
      if (e.EventType == ZipProgressEventType.Saving_AfterWriteEntry)
      {
        var saveProgress = this.SaveOptionPackageBehavior.Progress ?? this.progress;

        if (saveProgress != null)
        {
          saveProgress.Progress(this.progressCurrentStep++, e.CurrentEntry.FileName);
        }
      }

      // Copies the behavior's cancel flag on every progress event, so a cancel requested mid-save
      // stops the archive write.
      e.Cancel = this.SaveOptionPackageBehavior.IsCanceled;
    }

    private void OnChanged()
    {
      this.Changed?.Invoke(this, EventArgs.Empty);
    }

    private bool RecursivelyCheckDirectoryFilesLength(IOptionPackageDirectory rootDirectory)
    {
      // Holds the name of the last directory or file checked, for use in the log message when a
      // PathTooLongException is caught.
      var currentFileIndex = string.Empty;
      // Stays false while subdirectories are checked and turns true for this level's files; this
      // decides which message is logged.
      var inDirectory = false;

      try
      {
        if (rootDirectory == null)
        {
          return true;
        }

        // Works depth first: each subdirectory's own path is checked, then its contents, before
        // any file at this level. The first path that is too long returns false.
        foreach (var directory in rootDirectory.Directories)
        {
          currentFileIndex = directory.Name;

          if (!PathValidator.CheckDirectoryPathLength(Path.Combine(directory.PathOnDisk.GetDirectoryName(), currentFileIndex)))
          {
            return false;
          }

          if (!this.RecursivelyCheckDirectoryFilesLength(directory))
          {
            return false;
          }
        }

        inDirectory = true;
        foreach (var file in rootDirectory.Files)
        {
          currentFileIndex = file.Name;

          if (!PathValidator.CheckFilePathLength(Path.Combine(file.PathOnDisk.GetDirectoryName(), currentFileIndex)))
          {
            return false;
          }
        }
      }
      catch (PathTooLongException)
      {
        // An exception thrown deeper in the tree is caught by that nested call, which logs it and
        // returns false. This level then returns false without logging again.
        if (inDirectory)
        {
          this.logger.WriteError("PathToLongMessage", currentFileIndex);
          MessageLogger.WriteError("General", "PathToLongMessage", "BelneVel.OptionPackageEditor.Properties.Resources", currentFileIndex);
        }
        else
        {
          this.logger.WriteError("DirectoryNameToLongMessage", currentFileIndex);
          MessageLogger.WriteError("General", "DirectoryNameToLongMessage", "BelneVel.OptionPackageEditor.Properties.Resources", currentFileIndex);
        }

        return false;
      }

      return true;
    }
  }
}
