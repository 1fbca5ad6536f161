/*
 * Gives scripts control over the object store's solution: creating, opening, converting, updating,
 * saving and closing project files, and reading or writing description, version and lease time
 * metadata. The wrapped ISolution is the object handed to the base class. Opening runs in a fixed
 * order: check the file, run the update check and optionally update, subscribe to MissingCatalog,
 * open, run the MADA and network address imports, report catalogs still missing, and unsubscribe
 * in a finally block. The metadata accessors and Cell throw InvalidOperationException when nothing
 * is open, while Save and Close just log and return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.Tool;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.FileInfoProvider;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ProjectTemplatesHandling;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
   public class ScriptingSolution : ScriptingObject, IScriptingSolution
   {
      private readonly IDomainObjectService domainObjectService;

      [NotNull]
      private readonly IObjectStore objectStore;

      private readonly IUpdateManager updateManager;

      /// <summary>
      /// Filled by OnSolutionMissingCatalog while a solution opens and replaced with a new list at
      /// the start of each Open.
      /// </summary>
      private List<string> missingCatalogs;
      protected readonly ILogger Logger = LoggerFactory.GetLogger<ScriptingSolution>();

      public ScriptingSolution(
         [NotNull] IContainer container,
         [NotNull] IObjectStore objectStore,
         [NotNull] ICommandProvider commandProvider,
         [NotNull] IDomainObjectService domainObjectService,
         IUpdateManager updateManager) : base(container, objectStore?.Solution)
      {
         if (objectStore == null)
         {
            throw new ArgumentNullException("objectStore");
         }
         if (commandProvider == null)
         {
            throw new ArgumentNullException("commandProvider");
         }
         if (domainObjectService == null)
         {
            throw new ArgumentNullException("domainObjectService");
         }
         if (container == null)
         {
            throw new ArgumentNullException("container");
         }
         if (updateManager == null)
         {
            throw new ArgumentNullException("updateManager");
         }
         this.objectStore = objectStore;
         this.updateManager = updateManager;
         this.domainObjectService = domainObjectService;
         // The catalogs wrapper is built once and serves every solution opened through this
         // instance.
         Catalogs = new ScriptingCatalogsCollection(Container, objectStore);
      }

      #region Miscellaneous Metadata

      public string GetDescription()
      {
         EnsureSolutionIsOpen();

         // Yields null when no WvsInformation object is returned.
         var wvsInformation = WvsInformationProvider.DoGetInformation(CultureInfo.CurrentUICulture, objectStore) as WvsInformation;

         return wvsInformation?.Description;
      }

      public Version GetVersion()
      {
         EnsureSolutionIsOpen();
         var wvsInformation = WvsInformationProvider.DoGetInformation(CultureInfo.CurrentUICulture, objectStore, true) as WvsInformation;

         // A version string such as "2.1.0" becomes a Version of 2.1.0; a missing or unparseable
         // string yields null rather than an exception.
         if (wvsInformation != null
             && Version.TryParse(wvsInformation.Version, out var version))
         {
            return version;
         }

         return null;
      }

      public void SaveAs([NotNull] string filePath)
      {
         SaveAs(filePath, false);
      }

      public void SaveAs(string filePath, bool overwrite)
      {
         if (string.IsNullOrWhiteSpace(filePath))
         {
            throw new ArgumentException("Value cannot be null or whitespace.", "filePath");
         }
         // For "My Cell .ext" the name is "My Cell ", which is rejected.
         var fileName = Path.GetFileNameWithoutExtension(filePath);
         if (fileName != null && fileName.EndsWith(" "))
         {
            throw new ScriptException("The file name of the specified filePath must not end with a whitespace.");
         }

         var absoluteFilepath = Path.GetFullPath(filePath);

         if (overwrite
             && File.Exists(absoluteFilepath))
         {
            Logger.Debug("Solution file '{0}' already exists. Overwriting already existing file.", absoluteFilepath);
            // The existing file is removed before saving; without overwrite, handling of an
            // existing file is left to Solution.SaveAs.
            File.Delete(absoluteFilepath);
         }

         Solution.SaveAs(absoluteFilepath);
         Logger.Debug("Saved new solution file in '{0}'", absoluteFilepath);
      }

      public void SetDescription(string description)
      {
         EnsureSolutionIsOpen();

         var wvsInformation = WvsInformationProvider.DoGetInformation(CultureInfo.CurrentUICulture, objectStore, true) as WvsInformation;
         if (wvsInformation != null)
         {
            wvsInformation.Description = description;
            WvsInformationProvider.Save(objectStore, wvsInformation);
         }
      }

      public int GetLeaseTime()
      {
         EnsureSolutionIsOpen();

         var wvsInformation = WvsInformationProvider.DoGetInformation(CultureInfo.CurrentUICulture, objectStore) as WvsInformation;

         // -1 signals that no information object was available.
         return wvsInformation?.ProjectLeaseTime ?? -1;
      }

      public void SetLeaseTime(int time)
      {
         EnsureSolutionIsOpen();
         var wvsInformation = WvsInformationProvider.DoGetInformation(CultureInfo.CurrentUICulture, objectStore, true) as WvsInformation;
         if (wvsInformation != null)
         {
            wvsInformation.ProjectLeaseTime = time;
            WvsInformationProvider.Save(objectStore, wvsInformation);
         }
      }
      #endregion

      public void Save()
      {
         if (!Solution.IsOpen)
         {
            Logger.Debug("No solution is open, nothing to save.");
            return;
         }

         if (!Solution.IsDirty)
         {
            Logger.Debug("Solution has no changes, nothing to save.");
            return;
         }

         // Flags the tool mediator's current project as modified, if there is one, before the
         // solution is written.
         MakeFdtProjectDirty();

         Solution.Save();
      }

      /// <summary>
      ///    Closes currently opened solution saving all unsaved changes.
      /// </summary>
      public void Close()
      {
         Close(true);
      }

      /// <summary>
      ///    Closes currently opened solution.
      /// </summary>
      /// <param name="save">If <code>True</code> saves all changes before closing.</param>
      public void Close(bool save)
      {
         if (!Solution.IsOpen)
         {
            Logger.Debug("No solution is open, nothing to close.");
            return;
         }

         // Save is itself a no-op when the solution has no changes.
         if (save)
         {
            Save();
         }

         // Captured before closing because it is logged after Close.
         var connectionString = Solution.ConnectionString;

         Solution.Close();
         Logger.Debug("Solution '" + connectionString + "' was closed successfully.");
      }

      public IScriptingCell Create(string filePath, string description, bool overwrite)
      {
         // Only one solution can be open, so creation is refused rather than replacing an open
         // one.
         if (Solution.IsOpen)
         {
            throw new ScriptException("An other solution is open and must be closed first");
         }

         var filename = Path.GetFileNameWithoutExtension(filePath);
         if (filename != null
             && filename.EndsWith(" "))
         {
            throw new ScriptException("The file name of the specified filePath must not end with a whitespace.");
         }

         var absoluteFilepath = Path.GetFullPath(filePath);
         // The old file is deleted before the template manager creates the new project at that
         // path.
         if (overwrite && File.Exists(absoluteFilepath))
         {
            File.Delete(absoluteFilepath);
         }

         var templates = Container.Resolve<IProjectTemplatesManager>();
         var projectConfig = new ProjectTemplateDescription {ProjectName = absoluteFilepath, Description = description};
         templates.CreateProject(projectConfig);
         Logger.Debug("Created solution " + absoluteFilepath + ".");

         // Opens with automaticUpdate false, so a freshly created project that still reports
         // needing an update would throw here.
         var solution = Open(absoluteFilepath);
         return solution;
      }

      public bool IsOpen()
      {
         var isOpen = Solution.IsOpen;

         Logger.Debug(string.Format("{0} returned {1}.", "IsOpen", isOpen));
         return isOpen;
      }

      public string Convert([NotNull] string aszFilePath, bool overrideExisting)
      {
         if (aszFilePath == null)
         {
            throw new ArgumentNullException("aszFilePath");
         }
         if (!File.Exists(aszFilePath))
         {
            throw new ScriptException("The file '" + aszFilePath + "' cannot be found.");
         }

         // The existence check uses the project extension from the object store configuration,
         // while the returned path is the one ConvertAszToWvs reports.
         var wvsFilePath = Path.ChangeExtension(aszFilePath, objectStore.Configuration.ProjectExtension);
         if (!overrideExisting && File.Exists(wvsFilePath))
         {
            throw new ScriptException("The target file '" + wvsFilePath + "' already exists.");
         }

         var wvsProjectFilePath = BelneVel.DeploymentPackage.ProjectAccess.Instance.ConvertAszToWvs(aszFilePath);

         return wvsProjectFilePath;
      }

      public string Convert([NotNull] string aszFilePath)
      {
         return Convert(aszFilePath, false);
      }

      public IScriptingCell Create(string filePath)
      {
         return Create(filePath, null, false);
      }

      public IScriptingCell Create(string filePath, string description)
      {
         return Create(filePath, description, false);
      }

      public IScriptingCell Create(string filePath, bool overwrite)
      {
         return Create(filePath, null, overwrite);
      }

      public IScriptingCell Open(string filePath, bool automaticUpdate)
      {
         return Open(filePath, automaticUpdate, path =>
         {
            Logger.Warn("Could not load the catalog '{0}'. The file {1} does not exist.", Path.GetFileName(path), path);
         });
      }

      public IScriptingCell Open(string filePath)
      {
         return Open(filePath, false);
      }

      public bool NeedsUpdate(string filePath)
      {
         var needsUpdate = updateManager.ProjectNeedsUpdate(filePath);
         var not = needsUpdate ? string.Empty : "not";
         Logger.Debug("Project '" + filePath + "' needs " + not + " to be updated.");

         return needsUpdate;
      }

      public void Update(string filePath)
      {
         Logger.Debug("Start updating project '" + filePath + "'.");
         var returnValue = updateManager.UpdateProject(filePath, false, false);
         // Any result other than Success throws, with the status included in the message.
         if (returnValue != UpdateResult.Success)
         {
            throw new ScriptException(string.Format("Project update failed with status {0}", returnValue));
         }
      }

      public string FilePath
      {
         get
         {
            // Returns null instead of throwing when nothing is open.
            if (!IsOpen())
            {
               return null;
            }
            return Solution.ConnectionString;
         }
      }

      public IScriptingCatalogsCollection Catalogs { get; }

      public IScriptingCell Cell
      {
         get
         {
            EnsureSolutionIsOpen();
            // A new wrapper is created on each access.
            var internComponent = new ScriptingCell(Container, domainObjectService);
            return internComponent;
         }
      }

      public IScriptingCell Open(string filePath, bool automaticUpdate, Action<string> missingCatalog)
      {
         // The existence check uses the path as given, before it is made absolute.
         if (!File.Exists(filePath))
         {
            throw new FileNotFoundException("The specified solution file was not found.", filePath);
         }

         var absoluteFilePath = Path.GetFullPath(filePath);
         if (NeedsUpdate(absoluteFilePath))
         {
            if (!automaticUpdate)
            {
               throw new ScriptException("The specified solution needs to be updates as it was created with an older platform version.");
            }
            // Runs only when automaticUpdate is true; otherwise an outdated project is refused
            // above.
            Update(absoluteFilePath);
         }

         // The handler stays attached only for this open, and the finally block detaches it even
         // when opening or importing throws.
         Solution.MissingCatalog += OnSolutionMissingCatalog;
         try
         {
            // Reset before Solution.Open so catalogs reported by an earlier open are not reported
            // again.
            missingCatalogs = new List<string>();
            Solution.Open(absoluteFilePath);

            Logger.Debug("Opened solution from " + absoluteFilePath + ".");

            // Imports run after the solution is open and before missing catalogs are reported.
            DoImports();

            DoNotifyMissingCatalogs(missingCatalog);
         }
         finally
         {
            Solution.MissingCatalog -= OnSolutionMissingCatalog;
         }

         return new ScriptingCell(Container, domainObjectService);
      }

      public ISolution Solution => OriginalObject as ISolution;

      public IScriptingCell Open(string filePath, Action<string> missingCatalog)
      {
         return Open(filePath, false, missingCatalog);
      }

      private void DoImports()
      {
         Container.Resolve<IMadaImporter>().ImportMada();
         Container.Resolve<INetworkImporter>().ImportNetworkAddresses();
      }

      private void DoNotifyMissingCatalogs(Action<string> missingCatalogCallback)
      {
         // A reported catalog is dropped when a loaded catalog has the same file name, compared
         // case-insensitively and ignoring folders: "C:\a\lib.x" matches a loaded "D:\b\LIB.x".
         // Each loaded catalog removes at most one entry.
         foreach (var catalog in Catalogs)
         {
            var catalogFileName = Path.GetFileName(catalog.FullName);
            var index = missingCatalogs.FindIndex(
               c => string.Equals(Path.GetFileName(c), catalogFileName, StringComparison.InvariantCultureIgnoreCase));
            if (index >= 0)
            {
               missingCatalogs.RemoveAt(index);
            }
         }

         foreach (var missingCatalog in missingCatalogs)
         {
            // The callback runs once for each remaining entry, duplicates included.
            missingCatalogCallback(missingCatalog);
         }
      }

      private void EnsureSolutionIsOpen()
      {
         if (!IsOpen())
         {
            throw new InvalidOperationException("No solution is open, but required");
         }
      }

      private void MakeFdtProjectDirty()
      {
         // The component is looked up by a fixed name; if it is absent, not an ITool or has no
         // current project, nothing is changed.
         var tool = Container.Resolve<ISyritiaComponentFramework>().GetComponent("BelneVel.ToolMediator.ToolMediatorFdt") as ITool;
         if (tool?.CurrentProject != null)
         {
            tool.IsProjectModified = true;
         }
      }

      private void OnSolutionMissingCatalog(object sender, MissingCatalogEventArgs args)
      {
         // Depends on missingCatalogs having been created in Open before Solution.Open raises this
         // event.
         missingCatalogs.Add(args.CatalogPath);
      }
   }
}
