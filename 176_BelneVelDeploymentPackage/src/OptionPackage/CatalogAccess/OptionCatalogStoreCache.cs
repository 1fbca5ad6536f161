/*
 * Hands out catalog handles backed by a static pool of object stores, each with a usage count. A
 * request for a package that an in-use store already holds raises the count and shares that
 * store's open event. Otherwise an idle store is reused or a new one is created, and the catalog
 * is extracted from the package ZIP into a fresh temp folder and opened on a worker task. Handles
 * wait on the open event when their catalog is read or disposed. Disposing the last handle of a
 * store closes its solution and deletes its temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;

using JetBrains.Annotations;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms.Device;


namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
  public class OptionCatalogStoreCache : IOptionCatalogStore
  {
    public OptionCatalogStoreCache([NotNull]IObjectStoreManager objectStoreManager)
    {
      if (objectStoreManager == null) throw new ArgumentNullException("objectStoreManager");
      this.objectStoreManager = objectStoreManager;

      // The log file is removed on each construction, and the folder check goes into a static flag
      // that Log reads.
      FileExtended.DeleteIfExisting(CatalogStoreCacheLogFileName);
      logFolderExists = Directory.Exists(Path.GetDirectoryName(CatalogStoreCacheLogFileName));
    }

    #region Implementation of IDisposable

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region IOptionCatalogStore methods
    public ILoadedOptionCatalog LoadCatalog(string optionPackagePath)
    {
      return LoadCatalog(optionPackagePath, null);
    }

    public ILoadedOptionCatalog LoadCatalog(string optionPackagePath, string optionName)
    {
      if (optionPackagePath == null)
        throw new ArgumentNullException("optionPackagePath");

      if (string.IsNullOrEmpty(optionPackagePath))
        throw new ArgumentException("optionPackagePath");

      // A store matches only while its count is above zero, so idle stores are never joined, only
      // reinitialized. The path comparison ignores case.
      var cachedStore = CachedObjectStores.FirstOrDefault(store
                          => store.OptionPackagePath.Equals(optionPackagePath, StringComparison.OrdinalIgnoreCase)
                          && store.UsageCount > 0);

      if (cachedStore == null && optionName != null)
      {
        // When optionName is given, an in-use store whose solution carries that name also counts
        // as a match.
        cachedStore = CachedObjectStores.FirstOrDefault(store
                        => store.ObjectStore.Solution.Name != null && store.ObjectStore.Solution.Name.Equals(optionName, StringComparison.OrdinalIgnoreCase)
                        && store.UsageCount > 0);
      }

      if (cachedStore != null)
      {
        // Joining handles share the store's open event. It is manual-reset, so once it is set
        // their waits return at once.
        cachedStore.UsageCount++;

        return new LoadedOptionCatalog { CachedObjectStore = cachedStore, CatalogOpenHandle = cachedStore.OpenHandle };
      }

      // An idle store keeps its object store but gets a new temp folder. A newly created store is
      // added to the static pool.
      cachedStore = CachedObjectStores.FirstOrDefault(store => store.UsageCount == 0) ?? CreateObjectStoreCache(optionPackagePath);

      string tempPath = TempPathHelper.GetNewTempFolderPath(TempFolderPrefix);

      // The count is raised before the background open starts, so later calls see the store as in
      // use while it opens.
      InitializeObjectStoreCache(cachedStore, tempPath);
      var loadedCatalog = new LoadedOptionCatalog { CachedObjectStore = cachedStore };

      // Returns before the catalog is open; the handle's Catalog and Dispose wait for the open to
      // finish.
      OpenCatalogAsync(optionPackagePath, loadedCatalog, tempPath);

      return loadedCatalog;
    }
    #endregion

    #region Static methods

    private static string ExtractCatalogFileFromPackage(string optionPackagePath, string tempPath)
    {
      if (File.Exists(optionPackagePath) == false)
        throw new InvalidOperationException("File '" + optionPackagePath + "' does not exists !");

      // Both checks throw InvalidOperationException. The returned path points at the catalog
      // extracted inside tempPath.
      if (ZipFile.IsZipFile(optionPackagePath) == false)
        throw new InvalidOperationException("File '" + optionPackagePath + "' is not a valid ZIP file");

      using (new ExecutionTime("Extracting catalog from ZIP"))
      {
        var path = OptionPackageAccess.ExtractCompressedCatalogFile(optionPackagePath, tempPath, "_catalog");
        return path;
      }
    }

    private static void InitializeObjectStoreCache(CachedObjectStore cachedStore, string tempPath)
    {
      cachedStore.UsageCount++;
      // Clearing the exception keeps a failure from the store's previous use from being rethrown
      // for this catalog.
      cachedStore.LoadException = null;

      // All three default folders point at the per-load temp folder, which ReleaseCatalog deletes
      // later.
      cachedStore.ObjectStore.Configuration.DefaultCatalogDirectory = tempPath;
      cachedStore.ObjectStore.Configuration.DefaultSolutionDirectory = tempPath;
      cachedStore.ObjectStore.Configuration.DefaultBackupDirectory = tempPath;

      cachedStore.ObjectStore.Configuration.ProjectExtension =
        cachedStore.ObjectStore.Configuration.CatalogExtension;
    }

    /// <summary>
    /// Runs on a worker thread. The handle is set in finally, so waiters are released even if
    /// extraction or opening throws. Such exceptions are kept on the store and rethrown when the catalog is read.
    /// </summary>
    private static void LoadCatalogAsync(LoadedOptionCatalog catalog,
                                         string tempPath,
                                         EventWaitHandle catalogOpenHandle)
    {
      try
      {
        string catalogPath = ExtractCatalogFileFromPackage(catalog.OptionPackagePath, tempPath);
        using (new ExecutionTime("ObjectStore opens compressed Catalog / Async"))
          catalog.CachedObjectStore.ObjectStore.Solution.Open(catalogPath);

        var optionDescription = (catalog.CachedObjectStore.ObjectStore.Solution.WorkingCatalog["Option"]
                                  as IOptionDescription);
        // Without an object named Option, no marker file is written, but the event is still set in
        // finally.
        if (optionDescription == null)
          return;

        // Example: identifier X with version 1.0 gives the file "X V1.0.txt" in the temp folder,
        // holding the open time.
        File.WriteAllText(Path.Combine(tempPath, string.Format("{0} V{1}.txt", optionDescription.Identifier, optionDescription.MinVersion)),
                          string.Format(CultureInfo.InvariantCulture, "Catalog opened at {0:dd MMM yyyy HH:mm:ss}", DateTime.Now));
      }
      catch (Exception ex)
      {
        // An exception raised after the solution opened, such as one from writing the marker file,
        // is not recorded, so readers still get the catalog.
        if (catalog.CachedObjectStore.ObjectStore.Solution.IsOpen == false)
          catalog.CachedObjectStore.LoadException = ex;
      }
      finally
      {
        catalogOpenHandle.Set();
        lock (catalog)
        {
          // Clearing the handle lets later Catalog reads skip the lock and the wait.
          catalog.CatalogOpenHandle = null;
        }
      }
    }

    [Conditional("DEBUG")]
    private static void Log(string message, params object[] arguments)
    {
      // The Conditional attribute removes Log calls from builds without DEBUG. With DEBUG, nothing
      // is written if the folder was missing at construction, and write errors are ignored.
      if (logFolderExists == false)
        return;

      message = string.Format(message, arguments);
      message = string.Format(CultureInfo.InvariantCulture, "{0:dd MMM yyyy HH:mm:ss}\t{1}{2}", DateTime.Now,
                              message, Environment.NewLine);

      try
      {
        // The static lock keeps appends from different threads from interleaving in the file.
        lock (LockObject)
          File.AppendAllText(CatalogStoreCacheLogFileName, message, Encoding.UTF8);
      }
      catch
      {
      }
    }

    private static void OpenCatalogAsync(string optionPackagePath,
                                         LoadedOptionCatalog cachedStore,
                                         string tempPath)
    {
      cachedStore.TemporaryPath = tempPath;
      cachedStore.OptionPackagePath = optionPackagePath;
      var catalogOpenHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
      cachedStore.CatalogOpenHandle = catalogOpenHandle;
      // The same event sits on both the handle and the store, so handles that join later in
      // LoadCatalog wait on this open too.
      cachedStore.CachedObjectStore.OpenHandle = catalogOpenHandle;

      // The task is not awaited. Its outcome reaches callers only through the event and
      // LoadException.
      Task.Factory.StartNew(() => LoadCatalogAsync(cachedStore, tempPath, catalogOpenHandle));
    }

    /// <summary>
    /// Decrements the shared count. Only a release that brings it to zero while the solution is
    /// open closes the solution, blanks the store's path and deletes this handle's temp folder.
    /// Clearing the references afterwards makes a repeated call return at the null check.
    /// </summary>
    private static void ReleaseCatalog(LoadedOptionCatalog loadedOptionCatalog)
    {
      if (loadedOptionCatalog.CachedObjectStore == null)
        return;

      loadedOptionCatalog.CachedObjectStore.UsageCount--;

      // Example: two handles on one package give a count of 2. The first release leaves 1 and the
      // store open; the second closes it.
      if (loadedOptionCatalog.CachedObjectStore.UsageCount == 0
          && loadedOptionCatalog.CachedObjectStore.ObjectStore.Solution.IsOpen)
      {
        loadedOptionCatalog.CachedObjectStore.OptionPackagePath = string.Empty;
        using (new ExecutionTime("Closing ObjectStore"))
          loadedOptionCatalog.CachedObjectStore.ObjectStore.Solution.Close();

        if (string.IsNullOrEmpty(loadedOptionCatalog.TemporaryPath) == false
            && Directory.Exists(loadedOptionCatalog.TemporaryPath))
        {
          DirectoryExtended.DeleteFailSafe(loadedOptionCatalog.TemporaryPath, true);
        }
      }

      loadedOptionCatalog.CachedObjectStore = null;
      loadedOptionCatalog.TemporaryPath = null;
      loadedOptionCatalog.OptionPackagePath = null;
    }

    private IObjectStore CreateObjectStore()
    {
      return objectStoreManager.Create();
    }

    private CachedObjectStore CreateObjectStoreCache(string optionPackagePath)
    {
      var res = new CachedObjectStore { ObjectStore = CreateObjectStore(), OptionPackagePath = optionPackagePath };
      CachedObjectStores.Add(res);

      return res;
    }

    private void Dispose(bool disposing)
    {
      if (disposed)
        return;

      if (disposing)
      {
        // The store list is static, so this disposes and empties the pool for all instances of the
        // class.
        while (CachedObjectStores.Any())
        {
          var cachedStore = CachedObjectStores.First();
          cachedStore.ObjectStore.Dispose();
          CachedObjectStores.Remove(cachedStore);
        }
      }

      disposed = true;
    }
    #endregion

    #region Data members

    public const string TempFolderPrefix = "Catalog_";

    private const string CatalogStoreCacheLogFileName = @"C:\KRC\ROBOTER\LOG\OptionCatalogStoreCache.log";
    /// <summary>
    /// A static pool shared by every instance. Released stores stay in it so they can be reused
    /// while idle.
    /// </summary>
    private static readonly List<CachedObjectStore> CachedObjectStores = new List<CachedObjectStore>();

    private static readonly object LockObject = new object();
    private static bool logFolderExists;

    private readonly IObjectStoreManager objectStoreManager;

    private bool disposed;

    #endregion

    #region Nested type: CachedObjectStore
    /// <summary>
    /// UsageCount is the number of live handles. OpenHandle is the event of the latest open, and
    /// LoadException holds that open's failure for GetWorkingCatalog to rethrow.
    /// </summary>
    private class CachedObjectStore
    {
      public IObjectStore ObjectStore { get; set; }
      public string OptionPackagePath { get; set; }
      public int UsageCount { get; set; }
      public WaitHandle OpenHandle { get; set; }
      public Exception LoadException { get; set; }
    }
    #endregion

    #region Nested type: ExecutionTime
    private sealed class ExecutionTime : IDisposable
    {
      internal ExecutionTime(string name)
      {
        this.stopwatch = new Stopwatch();
        this.stopwatch.Start();
        this.name = name;
      }

      #region Implementation of IDisposable
      public void Dispose()
      {
        stopwatch.Stop();
      }
      #endregion

      #region Data members
      private readonly string name;
      private readonly Stopwatch stopwatch;
      #endregion
    }
    #endregion

    #region Nested type: LoadedOptionCatalog
    /// <summary>
    /// A handle returned by LoadCatalog; disposing it releases one use of its store.
    /// </summary>
    private class LoadedOptionCatalog : ILoadedOptionCatalog
    {
      #region ILoadedOptionCatalog members
      public ICatalog Catalog
      {
        get
        {
          // A null handle means the background open has already cleared it, so no wait is needed.
          if (CatalogOpenHandle == null)
          {
            return GetWorkingCatalog();
          }

          lock (lockObject)
          {
            // Checked again after taking the lock, because the worker may have cleared the handle
            // while this thread waited.
            if (CatalogOpenHandle != null)
            {
              using (new ExecutionTime("Waiting for open catalog"))
                CatalogOpenHandle?.WaitOne();
            }
          }

          return GetWorkingCatalog();
        }
      }

      public IOptionDescription OptionDescription
      {
        get
        {
          // Prefers the object named Option and falls back to the first option description in the
          // catalog. Reading it waits for the open and rethrows any load failure.
          var res = (Catalog["Option"] as IOptionDescription)
                    ?? Catalog.OfType<IOptionDescription>().FirstOrDefault();
          return res;
        }
      }

      internal CachedObjectStore CachedObjectStore { get; set; }
      internal WaitHandle CatalogOpenHandle { get; set; }
      internal string OptionPackagePath { get; set; }
      internal string TemporaryPath { get; set; }
      #endregion

      #region Implementation of IDisposable
      public void Dispose()
      {
        if (CatalogOpenHandle == null)
        {
          ReleaseCatalog(this);
          return;
        }

        // Waiting first keeps the store from being closed while its catalog is still opening.
        lock (lockObject)
        {
          using (new ExecutionTime("Waiting for release catalog"))
            CatalogOpenHandle?.WaitOne();
          ReleaseCatalog(this);
        }
      }
      #endregion

      private readonly object lockObject = new object();

      private ICatalog GetWorkingCatalog()
      {
        var loadException = CachedObjectStore.LoadException;
        // Example: if extraction threw, every read of Catalog throws InvalidOperationException
        // naming the store's package path, with the original exception as inner exception.
        if (loadException != null)
          throw new InvalidOperationException("Catalog of '" + CachedObjectStore.OptionPackagePath + "' could not be opened", loadException);

        return CachedObjectStore.ObjectStore.Solution.WorkingCatalog;
      }

      #region Public Methods and Operators
      public override string ToString()
      {
        // Reads OptionDescription, so it waits for the open and throws if that open failed.
        return OptionDescription.Identifier  + @" | " + OptionPackagePath + @" | " + TemporaryPath;
      }
      #endregion
    }
    #endregion
  }
}
