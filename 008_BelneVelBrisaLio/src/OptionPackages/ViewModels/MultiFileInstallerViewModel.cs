/*
 * Drives the installation of several option package files in one dialog and keeps a
 * caller-supplied list of installed option data up to date. AddOptions or AddOptionsSynchronously
 * copies that list, builds one install item per file and announces the start. They then run
 * PrepareInstallation, which checks every item and marks it Pending or ConsistencyError. After
 * that QueueNewInstallation installs pending items one at a time. Each item's InstallationFinished
 * event updates the shared options list and queues the next item. When nothing is pending, the
 * dialog is marked complete and, if every item installed, closes itself after a countdown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Common.OptionPackage;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.Resources;
using BelneVel.BrisaLio.Properties;
using System.Collections.ObjectModel;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
  public class MultiFileInstallerViewModel : NotifyPropertyChanged
  {
    private readonly IConsistencyChecker consistencyChecker;
    private readonly IDependencyChecker dependencyChecker;
    private readonly IExtensionManagerDependencyChecker extensionManagerDependencyChecker;
    private readonly IKopFileInfoBuilder kopFileInfoBuilder;
    private readonly IKopFileInstallerFactory kopFileInstallerFactory;
    private readonly IOptionCatalogStore optionCatalogStore;
    private readonly IOptionPackageAccess optionPackageAccess;
    private readonly IExtensionManager extensionManager;
    private readonly IOptionProfileManager optionProfileManager;
    private readonly IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover;
    private readonly IOptionProfileAdapterCreator optionProfileAdapterCreator;
    private string caption;
    private string closeButtonText;
    /// <summary>
    /// Seconds left on the auto-close countdown; reset to 5 each time the timer starts.
    /// </summary>
    private int delay = 5;
    private bool installationComplete;
    private OptionPackageInstallItem selectedItem;
    private string title;
    /// <summary>
    /// Shared with every install item and updated in place after each successful install; it is the
    /// list the Add methods return.
    /// </summary>
    private List<InstalledOptionData> options;
    /// <summary>
    /// Chooses InstallAsync or InstallSync for every item queued during this run.
    /// </summary>
    private bool executeAllInstallActionAsynchronously;

    public MultiFileInstallerViewModel([NotNull]IConsistencyChecker consistencyChecker,
                                       [NotNull]IOptionPackageAccess optionPackageAccess,
                                       [NotNull]IKopFileInfoBuilder kopFileInfoBuilder,
                                       [NotNull]IExtensionManagerDependencyChecker extensionManagerDependencyChecker,
                                       [NotNull]IKopFileInstallerFactory kopFileInstallerFactory,
                                       [NotNull]IOptionCatalogStore optionCatalogStore,
                                       [NotNull]IDependencyChecker dependencyChecker,
                                       [NotNull]IExtensionManager extensionManager,
                                       [NotNull]IOptionProfileManager optionProfileManager,
                                       [NotNull]IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover,
                                       [NotNull]IOptionProfileAdapterCreator optionProfileAdapterCreator)
    {
      // Each dependency is required; a null one throws ArgumentNullException before any field is
      // set.
      if (consistencyChecker == null) throw new ArgumentNullException("consistencyChecker");
      if (optionPackageAccess == null) throw new ArgumentNullException("optionPackageAccess");
      if (kopFileInfoBuilder == null) throw new ArgumentNullException("kopFileInfoBuilder");
      if (extensionManagerDependencyChecker == null) throw new ArgumentNullException("extensionManagerDependencyChecker");
      if (kopFileInstallerFactory == null) throw new ArgumentNullException("kopFileInstallerFactory");
      if (optionCatalogStore == null) throw new ArgumentNullException("optionCatalogStore");
      if (dependencyChecker == null) throw new ArgumentNullException("dependencyChecker");
      if (extensionManager == null) throw new ArgumentNullException("extensionManager");
      if (optionProfileManager == null) throw new ArgumentNullException("optionProfileManager");
      if (optionAndOptionDependenciesRemover == null) throw new ArgumentNullException("optionAndOptionDependenciesRemover");
      if (optionProfileAdapterCreator == null)
        throw new ArgumentNullException("optionProfileAdapterCreator");

      this.consistencyChecker = consistencyChecker;
      this.optionPackageAccess = optionPackageAccess;
      this.kopFileInfoBuilder = kopFileInfoBuilder;
      this.extensionManagerDependencyChecker = extensionManagerDependencyChecker;
      this.kopFileInstallerFactory = kopFileInstallerFactory;
      this.optionCatalogStore = optionCatalogStore;
      this.dependencyChecker = dependencyChecker;
      this.extensionManager = extensionManager;
      this.optionProfileManager = optionProfileManager;
      this.optionAndOptionDependenciesRemover = optionAndOptionDependenciesRemover;
      this.optionProfileAdapterCreator = optionProfileAdapterCreator;
      CancelInstallationCommand = new RelayCommand(CancelInstallationCommandExecute,
                                                   CancelInstallationCommandCanExecute);
      CloseButtonText = Properties.Resources.MultiFileInstaller_Close;
    }

    public ObservableCollection<OptionPackageInstallItem> OptionPackageInstallItems { get; } =
      new ObservableCollection<OptionPackageInstallItem>();

    public RelayCommand CancelInstallationCommand { get; }

    public string Caption
    {
      get { return caption; }

      set
      {
        if (caption == value)
          return;

        caption = value;
        FirePropertyChanged("Caption");
      }
    }

    public string CloseButtonText
    {
      get { return closeButtonText; }

      set
      {
        if (closeButtonText == value)
          return;

        closeButtonText = value;
        FirePropertyChanged("CloseButtonText");
      }
    }

    public bool InstallationComplete
    {
      get { return installationComplete; }

      set
      {
        if (installationComplete == value)
          return;

        installationComplete = value;
        FirePropertyChanged("InstallationComplete");
        CancelInstallationCommand.RaiseCanExecuteChanged();
      }
    }

    public OptionPackageInstallItem SelectedItem
    {
      get { return selectedItem; }

      set
      {
        if (ReferenceEquals(selectedItem, value))
          return;

        selectedItem = value;
        FirePropertyChanged("SelectedItem");
      }
    }

    public string Title
    {
      get { return title; }

      set
      {
        if (title == value)
          return;

        title = value;
        FirePropertyChanged("Title");
      }
    }

    internal Action CloseAction { get; set; }

    /// <summary>
    /// Returns the working list at once. In this asynchronous mode, later installs still replace or
    /// add entries in that same list instance.
    /// </summary>
    public IEnumerable<InstalledOptionData> AddOptions(IEnumerable<string> fileNames, IEnumerable<InstalledOptionData> installedOptions)
    {
      // Must run before StartInstallation, because CreateOptionPackageInstallItem hands the
      // options list to each new item.
      options = installedOptions.ToList();
      executeAllInstallActionAsynchronously = true;
      StartInstallation(fileNames, () => ExecuteInstallationAsync());
      return options;
    }

    public IEnumerable<InstalledOptionData> AddOptionsSynchronously(IEnumerable<string> fileNames, IEnumerable<InstalledOptionData> installedOptions)
    {
      options = installedOptions.ToList();
      executeAllInstallActionAsynchronously = false;
      StartInstallation(fileNames, () => ExecuteInstallationSync());
      return options;
    }

    private void StartInstallation(IEnumerable<string> fileNames, Action executeInstallation)
    {
      var items =
        fileNames.Select(CreateOptionPackageInstallItem).ToList();

      // Items are sorted by OptionName, which at this point is just the file name. That order also
      // breaks ties when QueueNewInstallation picks the next item.
      OptionPackageInstallItems.AddRange(items.OrderBy(item => item.OptionName));

      Title = string.Format(Properties.Resources.MultiFileInstaller_Title, OptionPackageInstallItems.Count);
      // Built from the bare file names, since PrepareInstallation rewrites OptionName only later.
      Caption = string.Join(", ", OptionPackageInstallItems.Select(item => item.OptionName));
      FireInstallationStarted();
      executeInstallation.Invoke();
    }

    internal bool CanClose()
    {
      return InstallationComplete;
    }

    private void ExecuteInstallationAsync()
    {
      BackgroundWorker backgroundWorker = new BackgroundWorker();
      // PrepareInstallation runs on the worker thread; the completion handler then runs
      // QueueNewInstallation.
      backgroundWorker.DoWork += (o, e) => PrepareInstallation();

      backgroundWorker.RunWorkerCompleted += (o, e) =>
      {
        // If preparation threw, every item not already marked ConsistencyError gets that status
        // and the exception message, including items already set to Pending. QueueNewInstallation
        // then finds nothing pending and completes.
        if (e.Error != null)
        {
          foreach (var item in OptionPackageInstallItems.Where(item => item.InstallationStatus != InstallationState.ConsistencyError))
          {
            item.InstallationStatus = InstallationState.ConsistencyError;
            item.ErrorMessage = e.Error.Message;
          }
        }

        QueueNewInstallation();
      };
      backgroundWorker.RunWorkerAsync();
    }

    private void ExecuteInstallationSync()
    {
      // Unlike the asynchronous path, an exception here propagates to the caller and no items are
      // marked with the error.
      PrepareInstallation();
      QueueNewInstallation();
    }

    private void AutoCloseTimerTick(object sender, EventArgs e)
    {
      // With delay starting at 5, ticks one to five count the button text down to 0. The sixth
      // tick finds 0, stops and unhooks the timer and calls CloseAction, which must be assigned by
      // then. Execution still falls through to the decrement below.
      if (delay <= 0)
      {
        DispatcherTimer timer = sender as DispatcherTimer;
        timer.Stop();
        timer.Tick -= AutoCloseTimerTick;
        CloseAction.Invoke();
      }

      delay--;
      CloseButtonText = Properties.Resources.MultiFileInstaller_Close + @" - " + delay;
    }

    private bool CancelInstallationCommandCanExecute(object obj)
    {
      // InstallationComplete's setter raises CanExecuteChanged, so cancelling is disabled once the
      // run completes.
      return !InstallationComplete;
    }

    private void CancelInstallationCommandExecute(object obj)
    {
      foreach (var item in OptionPackageInstallItems)
      {
        item.CancelInstallation();
      }
    }

    private OptionPackageInstallItem CreateOptionPackageInstallItem(string fileName)
    {
      return new OptionPackageInstallItem(consistencyChecker, optionPackageAccess, kopFileInfoBuilder, extensionManagerDependencyChecker, extensionManager, kopFileInstallerFactory, dependencyChecker, optionProfileManager, options, optionAndOptionDependenciesRemover) { FileName = fileName, OptionName = Path.GetFileName(fileName) };
    }

    private void ItemInstallationFinished(object sender, EventArgs e)
    {
      var optionPackageInstallItem = sender as OptionPackageInstallItem;

      if (optionPackageInstallItem != null)
      {
        // Unsubscribes before queuing the next item so this handler runs only once per item.
        optionPackageInstallItem.InstallationFinished -= ItemInstallationFinished;

        // The options list is updated through TheApplication.Synchronize before the next install
        // is queued.
        TheApplication.Synchronize(() => UpdateExtensionManager(optionPackageInstallItem));
      }

      QueueNewInstallation();
    }

    private void PrepareInstallation()
    {
      foreach (var item in OptionPackageInstallItems)
      {
        var fileInfo = new FileInfo(item.FileName);
        // Converts bytes to megabytes (1024 × 1024); for example 3,145,728 bytes gives 3.0.
        var fileSize = fileInfo.Length / 1048576.0;
        var fileName = Path.GetFileName(item.FileName);
        item.OptionName = string.Format(Properties.Resources.MultiFileInstaller_KopDetail, fileName, fileSize);
      }

      // Checks run in this order and stop at the first failure. Each failure marks the item
      // ConsistencyError and moves on to the next item, so failures in one item do not stop the
      // others.
      foreach (var item in OptionPackageInstallItems)
      {
        try
        {
          item.IsBusy = true;
          item.InstallationInProgress = true;
          item.InstallationStatus = InstallationState.Checking;
          SelectedItem = item;
          item.InstallationMessage = Properties.Resources.TxtCheckingConsistency;

          if (!item.CheckConsistency())
          {
            item.InstallationStatus = InstallationState.ConsistencyError;
            continue;
          }

          item.InstallationMessage = Properties.Resources.TxtGetKopFileInfos;

          if (!item.TryGetKopFileInfo())
          {
            item.InstallationStatus = InstallationState.ConsistencyError;
            continue;
          }

          item.InstallationMessage = Properties.Resources.TxtCheckCompatibility;

          if (!item.CheckApplicationCompatibility())
          {
            item.InstallationStatus = InstallationState.ConsistencyError;
            continue;
          }

          item.InstallationMessage = Properties.Resources.CheckForCircularDependencies;

          // Checked against every other item in this run, not against the item itself.
          if (item.CheckForCircularDependencies(OptionPackageInstallItems.Except(new[] { item })))
          {
            item.InstallationStatus = InstallationState.ConsistencyError;
            item.ErrorMessage = Properties.Resources.CircularDependencyFound;
            continue;
          }

          item.InstallationMessage = ExtensionManagerResources.CheckingForExternalToolsConclicts;

          IEnumerable<string> conflictingProfiles;

          if (!item.CheckForExistingInstallationsOfSameOption(out conflictingProfiles))
          {
            var message = new StringBuilder(ExtensionManagerResources.ExternalToolsHasToBeInstalledInSameVersion);
            message.AppendLine();
            conflictingProfiles.ForEach(profile => message.AppendLine("-" + profile));

            // Trims the line break left by the last AppendLine so the message ends with the final
            // profile.
            item.ErrorMessage = message.ToString().Trim(Environment.NewLine.ToCharArray());
            item.InstallationStatus = InstallationState.ConsistencyError;
            continue;
          }

          item.InstallationMessage = Properties.Resources.TxtGetDependencies;
          item.ReadMissingDependencies();
          // Only items that pass every check reach Pending and are picked up by
          // QueueNewInstallation.
          item.InstallationStatus = InstallationState.Pending;
        }
        finally
        {
          // Runs on success, on continue and on exceptions, so no item is left showing as busy.
          item.IsBusy = false;
          item.InstallationInProgress = false;
        }
      }
    }

    private void QueueNewInstallation()
    {
      var pendingItems = OptionPackageInstallItems.Where(x => x.InstallationStatus == InstallationState.Pending).ToList();

      // An empty pending list ends the run. The selection is cleared, the run is marked complete
      // and the auto-close timer is started through TheApplication.Synchronize.
      if (!pendingItems.Any())
      {
        SelectedItem = null;
        InstallationComplete = true;
        TheApplication.Synchronize(StartAutoCloseTimer);
        return;
      }

      RefreshMissingDependencies(pendingItems);

      // Picks the pending item with the fewest missing dependencies. For example, A with two
      // missing and B with none installs B first. Ties go to the earlier item in the collection.
      var nextItemToInstall = pendingItems.OrderBy(x => x.MissingDependencies.Count + x.MissingEitherOptionDependencies.Count).First();
      InstallationComplete = false;
      // The finished handler re-enters QueueNewInstallation, so installs chain one after another
      // until nothing is pending.
      nextItemToInstall.InstallationFinished += ItemInstallationFinished;
      SelectedItem = nextItemToInstall;
      InstallNextItem(nextItemToInstall);
    }

    private void InstallNextItem(OptionPackageInstallItem nextItemToInstall)
    {
      if (executeAllInstallActionAsynchronously)
      {
        nextItemToInstall.InstallAsync();
      }
      else
      {
        nextItemToInstall.InstallSync();
      }
    }

    private static void RefreshMissingDependencies(List<OptionPackageInstallItem> pendingItems)
    {
      // Re-reads dependencies only when no pending item is free of missing ones. For example, if A
      // waits only on B and B has just installed, A's stale list is cleared and re-read, so
      // dependencies satisfied since the last read can drop out.
      if (!pendingItems.Any(p => !p.MissingDependencies.Any() && !p.MissingEitherOptionDependencies.Any()))
      {
        foreach (var item in pendingItems.Where(p => p.MissingDependencies.Any() || p.MissingEitherOptionDependencies.Any()))
        {
          item.MissingDependencies.Clear();
          item.MissingEitherOptionDependencies.Clear();
          item.ReadMissingDependencies();
        }
      }
    }

    private void StartAutoCloseTimer()
    {
      // The countdown starts only when every item ended as Installed; any other outcome leaves the
      // dialog open for the user.
      if (OptionPackageInstallItems.Any(item => item.InstallationStatus != InstallationState.Installed))
      {
        return;
      }

      var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
      timer.Tick += AutoCloseTimerTick;
      delay = 5;
      timer.Start();
      CloseButtonText = Properties.Resources.MultiFileInstaller_Close + @" - " + delay;
    }

    private void UpdateExtensionManager(OptionPackageInstallItem optionPackageInstallItem)
    {
      if (optionPackageInstallItem.InstallationStatus != InstallationState.Installed)
      {
        return;
      }

      // Only items that finished as Installed reach this point; the new entry is built from the
      // installed package and its restart and reboot flags.
      InstalledOptionData newMetaData = optionProfileAdapterCreator.CreateOptionData(optionPackageInstallItem.OptionPackage, optionCatalogStore, optionPackageInstallItem.PreparationState, optionPackageInstallItem.ApplicationRestartNeeded, optionPackageInstallItem.RebootNeeded, true);

      if (optionPackageInstallItem.PreparationState == PreparationState.RegisteredForInstall)
      {
        newMetaData.Status = ExtensionManagerResources.installPrepared;
      }

      // Matches the existing entry by package name, ignoring case.
      InstalledOptionData oldMetaData = options.FirstOrDefault(o => o.Name.Equals(optionPackageInstallItem.OptionPackage.Name, StringComparison.InvariantCultureIgnoreCase));

      if (oldMetaData != null)
      {
        // Replaces the entry at the same index, disposing the old entry's loaded catalog if it has
        // one.
        var index = options.IndexOf(oldMetaData);
        options[index].LoadedOptionCatalog?.Dispose();
        options[index] = newMetaData;
      }
      else
      {
        // New entries take the package display name as their name before being appended.
        newMetaData.Name = newMetaData.Package.DisplayName;
        options.Add(newMetaData);
      }
    }

    protected virtual void FireInstallationStarted()
    {
      InstallationStarted?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler<EventArgs> InstallationStarted;
  }
}
