/*
 * Drives a wizard that imports a PLC option from a project or catalog file into the current option
 * package, and exposes its progress as change-notifying properties for binding. Setting
 * ImportFileName restarts a 250 ms timer; when it fires, the file's existence is checked on the
 * dispatcher and stored in ImportFileState. StartReadingPlcOptions then lists the file's option
 * names on a background thread through ImportFile, which opens a temporary copy in a separate
 * object store. The completion handler moves to the dispatcher, publishes Options and preselects
 * the first one. ExecuteImport replaces the current PLC option with the selected one in the
 * background and calls importCompleted only on success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.PartialProjectHandler.Properties;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Helper;

namespace BelneVel.PartialProjectHandler.ImportWizard.PlcOption
{
  using Timer = System.Timers.Timer;

  public class ImportData : NotifyPropertyChanged, IDisposable
  {
    /// <summary>
    /// Debounces the existence check: UpdateFileState stops and restarts it on each change to a
    /// non-empty file name, so the check runs only 250 ms after the last change, and the handler
    /// stops it again so it fires once per restart.
    /// </summary>
    private readonly Timer checkFileExistsTimer = new Timer(250.0) {Enabled = false};

    private readonly IDispatcher dispatcher;

    private readonly IObjectStoreManager objectStoreManager;

    private readonly IOptionPackageStore optionPackageStore;

    private readonly Action importCompleted;

    private bool disposed;

    private bool hasImportError;

    private bool hasReadingOptionsError;

    private string importError;

    private string importFileName;

    private ImportFileState importFileState;

    private bool importedSuccessful;

    private bool isImporting;

    private bool isReadingOptions;

    private IList<string> options;

    /// <summary>
    /// Written by ReadOptions on the background thread and read only in OnReadOptionsCompleted
    /// after EndInvokeWithCulture, so the bound Options property is assigned on the dispatcher
    /// thread.
    /// </summary>
    private List<string> readedOptions;

    private string readingOptionsError;

    private string selectedOption;

    public ImportData(IDispatcher dispatcher, IObjectStoreManager objectStoreManager,
                      IOptionPackageStore optionPackageStore, Action importCompleted)
    {
      this.dispatcher = dispatcher;
      this.objectStoreManager = objectStoreManager;
      this.optionPackageStore = optionPackageStore;
      this.importCompleted = importCompleted;
      this.checkFileExistsTimer.Elapsed += this.OnCheckFileElapsed;
      // The field starts as null, so assigning the empty string passes the equality check and
      // UpdateFileState sets ImportFileState to NotSet.
      this.ImportFileName = string.Empty;
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public bool HasExistingPlcOption
    {
      get
      {
        // Import removes the current PLC option before it adds the selected one, so this only
        // reports whether a replacement will take place.
        return ProConOSHandler.IsProConOSCatalogOption(this.optionPackageStore.Current.OptionDescription);
      }
    }

    public bool HasImportError
    {
      get
      {
        return this.hasImportError;
      }
      private set
      {
        if(this.hasImportError == value)
        {
          return;
        }
        this.hasImportError = value;
        this.FirePropertyChanged(() => this.HasImportError);
      }
    }

    public bool HasReadingOptionsError
    {
      get
      {
        return this.hasReadingOptionsError;
      }
      private set
      {
        if(this.hasReadingOptionsError == value)
        {
          return;
        }
        this.hasReadingOptionsError = value;
        this.FirePropertyChanged(() => this.HasReadingOptionsError);
      }
    }

    public string ImportError
    {
      get
      {
        return this.importError;
      }
      private set
      {
        if(this.importError == value)
        {
          return;
        }
        this.importError = value;
        this.FirePropertyChanged(() => this.ImportError);
      }
    }

    public string ImportFileName
    {
      get
      {
        return this.importFileName;
      }
      set
      {
        if(this.importFileName == value)
        {
          return;
        }
        this.importFileName = value;
        this.FirePropertyChanged(() => this.ImportFileName);

        // Each new name is first marked NotSet or Unknown, and the 250 ms timer later resolves a
        // non-empty name to Exists or NotExists.
        this.UpdateFileState();
      }
    }

    public ImportFileState ImportFileState
    {
      get
      {
        return this.importFileState;
      }
      private set
      {
        if(this.importFileState == value)
        {
          return;
        }
        this.importFileState = value;
        this.FirePropertyChanged(() => this.ImportFileState);
      }
    }

    public bool ImportedSuccessful
    {
      get
      {
        return this.importedSuccessful;
      }
      private set
      {
        if(this.importedSuccessful == value)
        {
          return;
        }
        this.importedSuccessful = value;
        this.FirePropertyChanged(() => this.ImportedSuccessful);
      }
    }

    public bool IsImporting
    {
      get
      {
        return this.isImporting;
      }
      private set
      {
        if(this.isImporting == value)
        {
          return;
        }
        this.isImporting = value;
        this.FirePropertyChanged(() => this.IsImporting);
      }
    }

    public bool IsReadingOptions
    {
      get
      {
        return this.isReadingOptions;
      }
      private set
      {
        if(this.isReadingOptions == value)
        {
          return;
        }
        this.isReadingOptions = value;
        this.FirePropertyChanged(() => this.IsReadingOptions);
      }
    }

    public IList<string> Options
    {
      get
      {
        return this.options;
      }
      private set
      {
        // The static Equals compares the lists with their own Equals, so assigning the same list
        // instance raises no notification.
        if(Equals(this.options, value))
        {
          return;
        }
        this.options = value;
        this.FirePropertyChanged(() => this.Options);
      }
    }

    public string ReadingOptionsError
    {
      get
      {
        return this.readingOptionsError;
      }
      private set
      {
        if(this.readingOptionsError == value)
        {
          return;
        }
        this.readingOptionsError = value;
        this.FirePropertyChanged(() => this.ReadingOptionsError);
      }
    }

    public string SelectedOption
    {
      get
      {
        return this.selectedOption;
      }
      set
      {
        if(this.selectedOption == value)
        {
          return;
        }
        this.selectedOption = value;
        this.FirePropertyChanged(() => this.SelectedOption);
      }
    }

    public void ExecuteImport()
    {
      // Status is reset before the background call starts, so bound views show the busy state and
      // no stale error while Import runs.
      this.IsImporting = true;
      this.HasImportError = false;
      this.ImportError = null;
      this.ImportedSuccessful = false;
      Action action = this.Import;
      // The delegate itself is passed as the async state so that OnImportCompleted can call
      // EndInvokeWithCulture on it and observe any exception thrown by Import.
      action.BeginInvokeWithCulture(this.OnImportCompleted, action);
    }

    public void StartReadingPlcOptions()
    {
      // Clearing Options and SelectedOption first means Finish stays disabled until the new read
      // completes and preselects an option.
      this.Options = null;
      this.SelectedOption = null;
      this.IsReadingOptions = true;
      this.HasReadingOptionsError = false;
      this.ReadingOptionsError = null;
      Action action = this.ReadOptions;
      action.BeginInvokeWithCulture(this.OnReadOptionsCompleted, action);
    }

    protected virtual void Dispose(bool disposing)
    {
      if(!this.disposed)
      {
        if(disposing)
        {
          this.checkFileExistsTimer.Elapsed -= this.OnCheckFileElapsed;
          this.checkFileExistsTimer.Dispose();
        }
      }
      // Set even when disposing is false, so a later Dispose(true) call does not unhook or dispose
      // the timer.
      this.disposed = true;
    }

    private void Import()
    {
      var totalTime = Stopwatch.StartNew();
      try
      {
        using(var importFile = new ImportFile(this.objectStoreManager, this.optionPackageStore.ObjectStore,
                                              this.ImportFileName))
        {
          // Reads the file again and picks the option whose display name matches SelectedOption,
          // the value chosen from the list ReadOptions produced.
          var plcOption =
            importFile.GetProConOSCatalogOptions().FirstOrDefault(option => option.DisplayName.Equals(this.SelectedOption));
          // Both commands run inside one OsTrans. EndUpdate is reached only if both return without
          // throwing, and StoreChanged is raised only after that.
          using(var transaction = new OsTrans(this.optionPackageStore.ObjectStore, @"ImportPlcOption"))
          {
            this.optionPackageStore.OptionPackageCommandProvider.GetCommand<IRemovePlcOptionCommand>()
                .Execute(this.optionPackageStore.Current.OptionDescription);
            this.optionPackageStore.OptionPackageCommandProvider.GetCommand<IAddPlcOptionCommand>()
                .Execute(plcOption, this.optionPackageStore.Current.OptionDescription);
            transaction.EndUpdate();
            this.optionPackageStore.StoreChanged();
          }
        }
      }
      finally
      {
        totalTime.Stop();
        // Pads the run to at least 500 ms: an import taking 120 ms sleeps another 380 ms, so the
        // busy indicator is always visible for a moment.
        if(totalTime.Elapsed.TotalMilliseconds < 500.0)
        {
          Thread.Sleep((int) (500.0 - totalTime.Elapsed.TotalMilliseconds));
        }
      }
    }

    private void OnCheckFileElapsed(object sender, ElapsedEventArgs e)
    {
      // Elapsed is raised on a thread-pool thread. The timer is stopped so it fires once, and the
      // name is captured before switching to the dispatcher, where File.Exists runs and the bound
      // state is set.
      this.checkFileExistsTimer.Stop();
      var fileName = this.ImportFileName;
      this.dispatcher.Invoke(new Action(() =>
                             {
                               if(string.IsNullOrEmpty(fileName))
                               {
                                 this.ImportFileState = ImportFileState.NotSet;
                               }
                               else if(File.Exists(fileName))
                               {
                                 this.ImportFileState = ImportFileState.Exists;
                               }
                               else
                               {
                                 this.ImportFileState = ImportFileState.NotExists;
                               }
                             }));
    }

    private void OnImportCompleted(IAsyncResult ar)
    {
      // The async callback arrives on a worker thread, so the method re-enters itself through the
      // dispatcher and continues only there.
      if(!this.dispatcher.CheckAccess())
      {
        this.dispatcher.Invoke(new Action(() => this.OnImportCompleted(ar)));
        return;
      }
      try
      {
        ((Action)ar.AsyncState).EndInvokeWithCulture(ar);
      }
      catch(Exception exResult)
      {
        DebugLogger.WriteError(exResult);
        // Any exception from Import is rethrown by EndInvokeWithCulture, logged, and reduced to a
        // generic message. ImportError is null on success because ExecuteImport cleared it.
        this.ImportError = Resources.UnknownErrorImportFile;
      }
      finally
      {
        this.IsImporting = false;
        // Both flags are derived from ImportError alone, so a failed import gives HasImportError
        // true, ImportedSuccessful false, and no importCompleted call.
        this.HasImportError = !string.IsNullOrEmpty(this.ImportError);
        this.ImportedSuccessful = !this.HasImportError;
        if((this.importCompleted != null) && this.ImportedSuccessful)
        {
          this.importCompleted();
        }
      }
    }

    private void OnReadOptionsCompleted(IAsyncResult ar)
    {
      // Same dispatcher re-entry as OnImportCompleted, so Options and the error text are changed
      // only on the UI thread.
      if(!this.dispatcher.CheckAccess())
      {
        this.dispatcher.Invoke(new Action(() => this.OnReadOptionsCompleted(ar)));
        return;
      }
      try
      {
        ((Action)ar.AsyncState).EndInvokeWithCulture(ar);
        // A file that opens but holds no ProConOS catalog options is reported as an error rather
        // than shown as an empty list.
        if((this.readedOptions == null) || (this.readedOptions.Count == 0))
        {
          this.Options = null;
          this.SelectedOption = null;
          this.ReadingOptionsError = Resources.ImportFileNotContainsPlcOption;
        }
        else
        {
          this.Options = this.readedOptions;
          // Preselecting the first name lets Finish be enabled as soon as reading succeeds.
          this.SelectedOption = this.Options[0];
          this.ReadingOptionsError = null;
        }
      }
      catch(Exception exResult)
      {
        DebugLogger.WriteError(exResult);
        this.Options = null;
        this.SelectedOption = null;
        this.ReadingOptionsError = Resources.UnknownErrorReadingImportFile;
      }
      finally
      {
        this.IsReadingOptions = false;
        // Derived from the message, so each of the three outcomes above also sets the error flag
        // consistently.
        this.HasReadingOptionsError = !string.IsNullOrEmpty(this.ReadingOptionsError);
      }
    }

    private void ReadOptions()
    {
      var totalTime = Stopwatch.StartNew();
      try
      {
        using(var importFile = new ImportFile(this.objectStoreManager, this.optionPackageStore.ObjectStore,
                                              this.ImportFileName))
        {
          // Only display names are kept. Import later reopens the file and matches by name, so the
          // temporary store is not held between the two steps.
          this.readedOptions =
            importFile.GetProConOSCatalogOptions().Select(o => o.DisplayName).ToList();
        }
      }
      finally
      {
        totalTime.Stop();
        // Same 500 ms minimum as Import, so the reading indicator does not just flicker.
        if(totalTime.Elapsed.TotalMilliseconds < 500.0)
        {
          Thread.Sleep((int) (500.0 - totalTime.Elapsed.TotalMilliseconds));
        }
      }
    }

    private void UpdateFileState()
    {
      if(string.IsNullOrEmpty(this.ImportFileName))
      {
        this.ImportFileState = ImportFileState.NotSet;
      }
      else
      {
        // Unknown marks a pending check. Restarting the timer delays the File.Exists call until
        // typing has paused for 250 ms.
        this.ImportFileState = ImportFileState.Unknown;
        this.checkFileExistsTimer.Stop();
        this.checkFileExistsTimer.Start();
      }
    }

    /// <summary>
    /// Opens a temporary copy of the chosen file in its own object store, configured with the
    /// current store's project and catalog extensions. Disposing it closes the solution, deletes
    /// the copy and disposes the store.
    /// </summary>
    private sealed class ImportFile : IDisposable
    {
      private readonly IObjectStore tmpObjectStore;

      private readonly string workingFile;

      private bool disposed;

      public ImportFile(IObjectStoreManager objectStoreManager, IObjectStore currentObjectStore, string fileName)
      {
        this.tmpObjectStore = objectStoreManager.Create();
        this.tmpObjectStore.Configuration.ProjectExtension = currentObjectStore.Configuration.ProjectExtension;
        this.tmpObjectStore.Configuration.CatalogExtension = currentObjectStore.Configuration.CatalogExtension;
        this.workingFile = GetFileCopy(fileName, this.tmpObjectStore.Configuration.ProjectExtension,
                                       this.tmpObjectStore.Configuration.CatalogExtension);
        this.tmpObjectStore.Solution.Open(this.workingFile);
      }

      public void Dispose()
      {
        if(this.disposed)
        {
          return;
        }
        // The temp store is closed before the copy is deleted, so the open solution does not still
        // use the file when it is removed.
        this.disposed = true;
        if((this.tmpObjectStore != null) && this.tmpObjectStore.Solution.IsOpen)
        {
          this.tmpObjectStore.Solution.Close();
        }
        if(this.workingFile != null)
        {
          FileExtended.DeleteIfExisting(this.workingFile);
        }
        if(this.tmpObjectStore != null)
        {
          this.tmpObjectStore.Dispose();
        }
      }

      public IEnumerable<IOptionDescription> GetProConOSCatalogOptions()
      {
        // A working project is preferred when the opened file yields one. Otherwise the options
        // come from the working catalog.
        return this.tmpObjectStore.Solution.WorkingProject == null
                 ? ProConOSHandler.GetProConOSCatalogOptions(this.tmpObjectStore.Solution.WorkingCatalog)
                 : ProConOSHandler.GetProConOSCatalogOptions(this.tmpObjectStore.Solution.WorkingProject);
      }

      private static string GetFileCopy(string file, string projectExtension, string catalogExtension)
      {
        // The copy goes to the temp folder under the source's base name. A file ending in the
        // catalog extension (case-insensitive) keeps that extension, and any other name gets the
        // project extension. For example, Plant plus the catalog extension is copied to the temp
        // folder as Plant with the catalog extension.
        var workingFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(file));
        if(file.EndsWith(catalogExtension, StringComparison.CurrentCultureIgnoreCase))
        {
          workingFile += catalogExtension;
        }
        else
        {
          workingFile += projectExtension;
        }
        // Overwrite is allowed, so a leftover copy with the same base name is replaced rather than
        // causing a failure.
        File.Copy(file, workingFile, true);
        return workingFile;
      }
    }
  }
}
