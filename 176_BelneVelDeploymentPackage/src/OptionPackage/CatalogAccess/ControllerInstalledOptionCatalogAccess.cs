/*
 * Resolves option identifiers to option descriptions, using the installed-option list read once at
 * construction. An option flagged as integrated is read from the .kop catalog in its installation
 * folder, through the catalog store inherited from the base class. Any other installed option gets
 * a bare description created in a scratch object store. That store's solution is opened on first
 * need in a temporary folder. Results are cached per identifier, and Dispose closes the scratch
 * solution, disposes the loaded catalogs and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

using JetBrains.Annotations;

using BelneVel.Contracts.DeviceInfoService;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;


namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
  public class ControllerInstalledOptionCatalogAccess : ControllerOptionCatalogAccess
  {
    public ControllerInstalledOptionCatalogAccess(IOptionPackageAccess optionPackageAccess,
                                                  [NotNull]IObjectStoreManager objectStoreManager)
    : base(objectStoreManager)
    {
      if (optionPackageAccess == null) throw new ArgumentNullException("optionPackageAccess");
      if (objectStoreManager == null) throw new ArgumentNullException("objectStoreManager");

      // The list is read only here, so options installed after construction are never found by
      // this instance.
      this.installedOptions = optionPackageAccess.GetInstalledOptionData();
      this.optionPackageAccess = optionPackageAccess;
      this.objectStoreManager = objectStoreManager;
    }

    /// <summary>
    /// Created when the first manual option is built, then reused until Dispose sets the field to
    /// null.
    /// </summary>
    private IObjectStore CreateManualOptionDescriptionObjectStore
    {
      get
      {
        if (createManualOptionDescriptionObjectStore == null)
          createManualOptionDescriptionObjectStore = GetObjectStore(objectStoreManager);
        return createManualOptionDescriptionObjectStore;
      }
    }

    public override IOptionDescription GetOptionFromCatalog(string identifier)
    {
      // A cache hit returns the stored description. Null results are never stored, so a lookup
      // that produced null runs again on the next call.
      if (optionsByIdentifier.ContainsKey(identifier))
        return optionsByIdentifier[identifier];

      // The name match is ordinal and case-sensitive. SingleOrDefault throws
      // InvalidOperationException if two installed entries share the identifier.
      var installedOption = installedOptions.SingleOrDefault(option => option.Name.Equals(identifier));
      if (installedOption == null)
        throw new InvalidOperationException("Option {0} is not installed.".FormatInvariant(identifier));

      IOptionDescription optionDescription;
      if (installedOption.InstalledIntegrated)
        optionDescription = LoadIntegratedOption(installedOption);
      else
        optionDescription = LoadManualOption(installedOption);

      if (optionDescription != null)
        optionsByIdentifier.Add(identifier, optionDescription);

      return optionDescription;
    }

    public override void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The store id is static, so every instance first asks the manager for the same store. A new
    /// store is created and its id recorded on the first call, or whenever the manager returns null
    /// for the recorded id.
    /// </summary>
    private static IObjectStore GetObjectStore([NotNull]IObjectStoreManager objectStoreManager)
    {
      IObjectStore objectStore = null;

      if (objectStoreGuid != Guid.Empty)
        objectStore = objectStoreManager.GetObjectStore(objectStoreGuid);

      if (objectStore == null)
      {
        objectStore = objectStoreManager.Create();
        objectStoreGuid = objectStoreManager.GetId(objectStore);
      }

      return objectStore;
    }

    private IOptionDescription LoadIntegratedOption(OptionData installedOption)
    {
      // Example: an option named X resolves to X.kop inside the folder reported for it. A missing
      // file throws FileNotFoundException before any catalog is loaded.
      var catalogPath = Path.Combine(optionPackageAccess.GetOptionInstallationPath(installedOption),
                                     string.Format("{0}.kop", installedOption.Name));
      if (File.Exists(catalogPath) == false)
        throw new FileNotFoundException("File {0} does not exist".FormatInvariant(catalogPath), catalogPath);

      // The catalog is kept so Dispose can release it. Reading OptionDescription below waits for
      // the store cache's background open and throws if that open failed.
      var loadedCatalog = CatalogStore.LoadCatalog(catalogPath);
      if (loadedOptionCatalogs.Contains(loadedCatalog) == false)
        loadedOptionCatalogs.Add(loadedCatalog);

      return loadedCatalog.OptionDescription;
    }

    private IOptionDescription LoadManualOption(OptionData installedOption)
    {
      return CreateOptionDescription(installedOption);
    }

    private IOptionDescription CreateOptionDescription(OptionData optionData)
    {
      var objectStore = CreateManualOptionDescriptionObjectStore;

      // The solution is created once per store. The directory is recreated here because Dispose
      // deletes it.
      if (objectStore.Solution.IsOpen == false)
      {
        if (Directory.Exists(DefaultSolutionDirectory) == false)
          Directory.CreateDirectory(DefaultSolutionDirectory);

        objectStore.Configuration.DefaultSolutionDirectory = DefaultSolutionDirectory;
        // Solution.New runs inside the transaction returned here. On failure the error is logged,
        // that same transaction is rolled back and the exception propagates to the caller.
        var startedTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("New");
        try
        {
          objectStore.Solution.New();
          objectStore.CurrentTransactionDomain.CommitTransaction(startedTransaction);
        }
        catch (Exception ex)
        {
          DebugLogger.WriteError(ex);
          objectStore.CurrentTransactionDomain.RollbackTransaction(startedTransaction);
          throw;
        }
      }

      // The option name serves both as the domain object's name and as Identifier. Only the
      // version is taken from the installed data, as MinVersion.
      var optionDescription = objectStore.CreateDomainObject<IOptionDescription>(optionData.Name);

      optionDescription.MinVersion = optionData.Version.ToSystemVersion();
      optionDescription.Identifier = optionData.Name;

      return optionDescription;
    }

    /// <summary>
    /// Runs its cleanup once; the flag turns later calls into no-ops.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposed)
        return;

      if (disposing)
      {
        if (createManualOptionDescriptionObjectStore != null)
          createManualOptionDescriptionObjectStore.Solution.Close();

        DisposeAndRemoveCatalogs(loadedOptionCatalogs);

        // This path is static, so it is the same folder every instance of this class uses.
        if (Directory.Exists(DefaultSolutionDirectory))
          DirectoryExtended.DeleteFailSafe(DefaultSolutionDirectory, true);
      }

      createManualOptionDescriptionObjectStore = null;

      disposed = true;
    }

    #region Data members

    private static Guid objectStoreGuid = Guid.Empty;

    /// <summary>
    /// One GUID-named folder under the temp path, chosen once when the type initializes.
    /// </summary>
    private static readonly string DefaultSolutionDirectory =
      Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    private readonly IEnumerable<OptionData> installedOptions;
    private readonly ICollection<ILoadedOptionCatalog> loadedOptionCatalogs = new Collection<ILoadedOptionCatalog>();
    private readonly IOptionPackageAccess optionPackageAccess;
    private readonly IObjectStoreManager objectStoreManager;

    private readonly Dictionary<string, IOptionDescription> optionsByIdentifier =
      new Dictionary<string, IOptionDescription>();

    private bool disposed;
    private IObjectStore createManualOptionDescriptionObjectStore;

    #endregion
  }
}
