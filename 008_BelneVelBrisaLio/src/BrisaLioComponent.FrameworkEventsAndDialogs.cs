/*
 * Handles the component's side of framework startup and shutdown, solution and catalog events, and
 * the dialog and message-box service members. Startup runs in stages. StartupCompleting creates
 * the workspace mediator, picks the message-log source and hooks application closing.
 * StartupCompleted subscribes the solution events, and UI Loaded runs the startup sequence. The
 * solution handlers share commandsAvailable and featuresController: commands are disabled while a
 * solution opens, the controller is rebuilt once it has opened, and it is disposed when it closes.
 * The dialog overloads all funnel into a few core ShowDialog and ShowMessage methods that choose
 * the owner window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Threading;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.ServiceModel;
using System.Diagnostics;
using System.IO;

using Microsoft.Win32;

using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ApplicationServices.Interfaces.Dialogs;
using BelneVel.Common.OptionPackage;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.WorkVisual;

using BelneVel.Contracts;

using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

using BelneVel.Interfaces.ImportExportWizard;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using Version = System.Version;

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.FeatureAccess;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServices.ExtensionMethods;

using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.ExtensionHandling.DataContracts;
using BelneVel.AFApplicationCore.OptionHandling;

using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;

using BelneVel.BrisaLio.Internal;
using BelneVel.BrisaLio.OptionPackages;
using BelneVel.BrisaLio.OptionPackages.FeaturesAccess;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.ProjectManager;
using BelneVel.BrisaLio.Properties;
using BelneVel.BrisaLio.WorkspaceMediator;

namespace BelneVel.BrisaLio
{
  public partial class BrisaLioComponent :
      SyritiaComponent,
      IOptionFileDeleteService,
      IOptionFileUpdateService,
      IOptionFileManipulationService,
      IFileManipulationProgressReporterCreator,
      IMessageLogs2,
      IServiceProvider,
      BelneVel.Common.WorkVisual.IDialogManager,
      BelneVel.Common.ApplicationServices.Dialogs.IDialogService,
      IImportExportFactory
  {

    /// <summary>
    /// Installs each queued extension in turn, blocking the caller until that extension's install
    /// ends. Each install starts asynchronously. The loop then waits on an event in one-second
    /// slices and pumps WinForms messages between slices, so progress updates and the installer's
    /// callbacks can still be processed. The progress bar is closed in finally even if setup
    /// throws.
    /// </summary>
    private void InstallExtensionsAfterRestart()
    {
      foreach (ExtensionToInstall installedExtension in ExtensionManager.ExtensionsToInstallOnFrameworkLoaded)
      {
        // A fresh installer is made for every extension, so handlers attached in one pass never
        // fire for a later extension.
        KopFileInstaller kopFileInstaller = new KopFileInstaller(this.Site, new KopFileInfoBuilder(), true);
        // Starts unsignalled and is set by either the abort or the completion handler; the wait
        // loop below ends only when one of them runs.
        AutoResetEvent waitForInstallation = new AutoResetEvent(false);

        ProgressService.Begin(String.Format(Resources.InstallOptionProgress, installedExtension.ExtensionName), 100);

        try
        {
          // Forwards the installer's percentage, and its UserState when that is a string, to the
          // progress bar opened above.
          kopFileInstaller.TaskProgressChanged += (o, e) => ProgressService.Progress(e.ProgressPercentage, e.UserState as string);
          // Local copies give each lambda its own reference to the extension being installed, so
          // the log messages name the right extension.
          ExtensionToInstall toInstall = installedExtension;
          kopFileInstaller.TaskAborted += (o, e) =>
          {
            waitForInstallation.Set();
            BrisaLioLog.AddError("ErrorExtensionInstallation", new[] { toInstall.ExtensionName });
          };
          ExtensionToInstall install = installedExtension;
          kopFileInstaller.TaskCompleted += (package, rebootNeeded) =>
          {
            waitForInstallation.Set();
            BrisaLioLog.AddInfo("InstallationOfExtensionSuccessful", install.ExtensionName);
          };

          // Returns at once; the result arrives through TaskCompleted or TaskAborted.
          kopFileInstaller.InstallAsync(installedExtension.ExtensionFileName);

          // The second argument, true, makes WaitOne exit the synchronization context. A timeout
          // returns false, so the loop repeats and pumps messages until the event is set.
          while (!waitForInstallation.WaitOne(TimeSpan.FromSeconds(1), true))
          {
            System.Windows.Forms.Application.DoEvents();
          }
        }
        finally
        {
          ProgressService.End();
        }
      }
    }

    private bool IsCompatibleCatalog(Version catalogPlatformVersion)
    {
      if (catalogPlatformVersion == AssemblyPlatformVersion
        || (catalogPlatformVersion.Major == 2 && catalogPlatformVersion.Minor == 1)
        || catalogPlatformVersion == new Version("2.4.0.0")
        || catalogPlatformVersion == new Version("3.1.0.0")
        || catalogPlatformVersion == new Version("4.0.0.0"))
        return true;

      return false;
    }

    /// <summary>
    /// Leaves every choice except Recent unchanged. For Recent it counts the recent-file entries
    /// whose path still exists on disk. If File.Exists throws for an entry, the error is logged and
    /// that entry counts as missing. With zero existing files, for example three entries all
    /// deleted, the result becomes New.
    /// </summary>
    private ProjectManagerFunction HandleProjectManagerRecent(ProjectManagerFunction defaultFunction)
    {
      if (defaultFunction != ProjectManagerFunction.Recent)
      {
        return defaultFunction;
      }
      int availabeFiles = 0;
      foreach (RecentFileConfigurationItem recentFile in ObjectStoreUi2.RecentFiles)
      {
        try
        {
          if (File.Exists(recentFile.Path))
          {
            availabeFiles++;
          }
        }
        catch (Exception e)
        {
          DebugLogger.WriteError(e);
        }
      }
      if (availabeFiles == 0)
      {
        defaultFunction = ProjectManagerFunction.New;
      }
      return defaultFunction;
    }

    /// <summary>
    /// Acts only on the StartUP choice: it first logs every recorded extension installation error,
    /// then installs the extensions queued for after a restart.
    /// </summary>
    private void HandleProjectManagerStartup(ProjectManagerFunction defaultFunction)
    {
      if (defaultFunction != ProjectManagerFunction.StartUP)
      {
        return;
      }

      foreach (InstallationExtensionError extensionError in ExtensionManager.ExtensionInstallationErrors)
      {
        LogExtensionInstallationError(extensionError);
      }

      this.InstallExtensionsAfterRestart();
    }

    /// <summary>
    /// Applies window placement options taken from startup parameters. Non-string items are
    /// ignored, and it returns without action while the main UI parent or its window handle is not
    /// yet available. Positioning is applied before maximizing, and DoEvents after each step lets
    /// the window process the change first.
    /// </summary>
    private static void HandleWindowSizeParameters(IEnumerable parameters)
    {
      if (parameters == null)
      {
        return;
      }

      if (TheApplication.MainUIParent == null)
      {
        return;
      }

      if (TheApplication.MainUIParent.Handle.Equals(IntPtr.Zero))
      {
        return;
      }

      var genericParameters = parameters.OfType<string>().ToList();

      // Matches the prefix case-insensitively; only the first matching parameter is used.
      var windowPosParameter = genericParameters.FirstOrDefault(param => param.StartsWith("screen=", StringComparison.InvariantCultureIgnoreCase));

      var screens = Screen.AllScreens;
      if (windowPosParameter != null)
      {
        int screenIndexRequested;
        // Split('=')[1] takes the text between the first and second '=', so "screen=1=2" yields 1.
        // The index must parse and lie in [0, screen count): with two monitors "screen=1" selects
        // the second screen, and "screen=2" is ignored.
        if (int.TryParse(windowPosParameter.Split('=')[1], out screenIndexRequested)
            && screenIndexRequested >= 0
            && screenIndexRequested < screens.Length)
        {
          // Moves the window's top-left corner to that screen's bounds origin; SWP_NOSIZE and
          // SWP_NOZORDER keep its current size and stacking order.
          SetWindowPos(TheApplication.MainUIParent.Handle, 0, screens[screenIndexRequested].Bounds.X,
            screens[screenIndexRequested].Bounds.Y, 0, 0, SWP_NOSIZE | SWP_NOZORDER);
          System.Windows.Forms.Application.DoEvents();
        }
      }

      // Every '-' and '/' is removed before an ordinal, case-sensitive comparison, so "-maximize",
      // "/maximize" and "--maximize" match but "Maximize" does not.
      var maximize = genericParameters.Any(param => string.Equals("maximize", param.Replace("-", string.Empty).Replace("/", string.Empty), StringComparison.InvariantCulture));
      if (maximize)
      {
        ShowWindow(TheApplication.MainUIParent.Handle, SW_MAXIMIZE);
        System.Windows.Forms.Application.DoEvents();
      }
    }

    /// <summary>
    /// Filters catalogs as the solution opens them. The three named catalogs pass untouched. A
    /// domain catalog that contains an object named "Option" is removed when it is not part of the
    /// active option profile. Every other catalog, including an option catalog that is in the
    /// active profile, is removed if its platform version is not compatible, and that removal is
    /// logged.
    /// </summary>
    private void OnCatalogOpened(object sender, CatalogEventArgs e)
    {
      if (e.CatalogName == "clpcat" ||
          e.CatalogName == "prjcat" ||
          e.CatalogName == "DtmCatalog")
      {
        return;
      }
      var domainCatalog = e.Catalog as IDomainCatalog;
      if (domainCatalog != null)
      {
        if (domainCatalog.Contents.Any(o => o.Name == "Option"))
        {
          // Uses the lowercase field, created here on first need. It is separate from the
          // OptionProfileManager property assigned at startup.
          if (optionProfileManager == null)
          {
            optionProfileManager = new OptionProfileManager(OptionProfileSelector.GetInstance(), FileSystemAccess, OptionPackageAccess.Instance);
          }
          if (!optionProfileManager.IsCatalogInActiveProfile(domainCatalog.ConnectionString))
          {
            RemoveCatalogFromSolution(e.Catalog);
            // Returning here keeps an already removed catalog out of the version check, so it
            // cannot be removed a second time.
            return;
          }
        }
      }
      Version catalogPlatformVersion = e.Catalog.GetPlatformVersion();
      if (!this.IsCompatibleCatalog(catalogPlatformVersion))
      {
        BrisaLioLog.AddInfo("InfoCatalogNotOpened", e.CatalogName);
        RemoveCatalogFromSolution(e.Catalog);
      }
    }

    /// <summary>
    /// Removes the catalog at once if the solution is open, by calling the solution's non-public
    /// InnerRemoveCatalog method through reflection. Otherwise it appends the catalog to
    /// catalogsToRemoveAtSolutionOpen, and the list is created on the first such call.
    /// </summary>
    private void RemoveCatalogFromSolution(ICatalog catalog)
    {
      if (ObjectStore.Solution.IsOpen)
      {
        ObjectStore.Solution.GetType().GetMethod("InnerRemoveCatalog", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ObjectStore.Solution, new object[] { catalog });
        return;
      }
      catalogsToRemoveAtSolutionOpen = catalogsToRemoveAtSolutionOpen ?? new List<ICatalog>();
      catalogsToRemoveAtSolutionOpen.Add(catalog);
    }

    private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
    {
      // Captures the dispatcher of the thread that raises startup completion, for later
      // marshalling.
      dispatcher = Dispatcher.CurrentDispatcher;
      ObjectStore.Solution.SolutionOpening += OnSolutionOpening;
      ObjectStore.Solution.SolutionOpened += OnSolutionOpened;
      if (AtomsServices != null)
      {
        AtomsServices.InitializeOpenedSolution += InitializeOpenedSolution;
      }
      ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
      ObjectStore.Solution.CatalogVersionConflict += OnCatalogVersionConflict;
      ObjectStore.Solution.ModuleVersionConflict += OnModuleVersionConflict;
      ObjectStore.Solution.SolutionVersionConflict += OnSolutionVersionConflict;
      ObjectStore.Solution.CatalogOpened += OnCatalogOpened;
      ObjectStore.Solution.MissingCatalog += OnMissingCatalog;
      ObjectStore.ObjectStoreChanged += ObjectStoreChanged;
      catalogsToAdd = new List<String>();
      // Caches the MethodInfo for the same non-public method that RemoveCatalogFromSolution looks
      // up.
      innerRemoveCatalog = ObjectStore.Solution.GetType().GetMethod("InnerRemoveCatalog", BindingFlags.Instance | BindingFlags.NonPublic);

      bool monitorSolutionStateChanged;
      // A missing setting reads as null and makes TryParse fail, as does any text other than
      // "true" or "false" in any casing; either case turns monitoring off.
      if (!Boolean.TryParse(ConfigurationManager.AppSettings["MonitorSolutionStateChanged"], out monitorSolutionStateChanged))
      {
        monitorSolutionStateChanged = false;
      }
      if (monitorSolutionStateChanged)
      {
          ObjectStore.Solution.SolutionStateChanged += this.OnSolutionStateChanged;
      }
      OptionProfileManager = OptionProfileManagerFactory.Create(FileSystemAccess);
      AssignHelpProvider();
      commandsAvailable = true;
      // The startup sequence is deferred until the UI framework reports Loaded, because it needs
      // the main UI parent's window to subscribe FormActivator.
      UiFramework2.Loaded += (s1, e1) =>
      {
        FormActivator.InitFramework(UiFramework2);
        FormActivator.Subscribe(TheApplication.MainUIParent.Window as Form);

        RunStartupSequence();
      };
        
      // Actions placed in the KOP management context are run directly without UI when the context
      // value changes.
      UiFramework2.GetContext (KopManagementActions.ContextName).ValueChanged += KopManagementContextValueChanged;
    }

    private void KopManagementContextValueChanged(object sender, ContextValueChangedEventArgs e)
    {
      // Values that are not KopManagementActions, including null, are ignored.
      KopManagementActions actionItem = e.NewValue as KopManagementActions;
      if (actionItem != null)
      {
        this.ExecuteKopActionWithoutUi(actionItem);
      }
    }

    private void ObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
    {
      // Every object store change triggers a lease-time check.
      CheckVkrcLeaseTime();
    }

    private void OnComponentFrameworkTermination(object sender, CancelEventArgs e)
    {
      // Undoes the FormActivator subscription made in the Loaded handler; the termination is never
      // cancelled here.
      FormActivator.Unsubscribe();
    }

    /// <summary>
    /// Re-enables the commands that OnSolutionOpening disabled and builds a new features controller
    /// for this solution. Being async void, any exception thrown by the awaited profile check
    /// cannot be caught by the event's raiser.
    /// </summary>
    private async void OnSolutionOpened(object sender, EventArgs e)
    {
      commandsAvailable = true;
      featuresController = this.CreateLimitedAccessFeaturesController();
      await CheckOptionProfiles().ConfigureAwait(false);
    }

    private LimitedAccessFeaturesController CreateLimitedAccessFeaturesController()
    {
      // The reader receives this component as its service source; the assignments it returns
      // decide which features the controller allows.
      var reader = new FeaturesAssignmentConfigurationReader(this);
      var assignments = reader.ReadConfiguration();

      return new LimitedAccessFeaturesController(this, assignments);
    }

    private void OnComponentFrameworkStartupCompleting(object sender, EventArgs e)
    {
      if (workspaceMediator == null)
      {
        // Created only once, even if this event is raised again.
        workspaceMediator = new WorkspaceMediator.WorkspaceMediator(ConfigurationService, UiFramework2, CommandManager, WorkspaceManager);
      }

      // The original IMessageLogs2 implementation comes from the output window component in
      // interactive mode and from the script runner component otherwise.
      var servicesComponentName = ComponentFramework.UserInteractive ?
        "Syritia.Views.OutputWindowComponent" :
        "WorkVisual.ScriptRunner.ScriptRunnerComponent";

      originalLogs2Implementation = AtomsServicesComponent.GetServiceFromComponent<IMessageLogs2>(ComponentFramework, servicesComponentName);
      try
      {
        // A missing value reads as 0. A stored value that is not an int fails the cast and is only
        // logged by the catch below.
        if ((int)System.Windows.Forms.Application.UserAppDataRegistry.GetValue(ResetConfigurationName, 0) == (int)ResetType.RestoreDefault)
        {
          BrisaLioLog.AddInfo("ConfigurationWasReset");
        }
        // Deleting the value, with no error if it is absent, means the reset is reported only at
        // the first startup after it.
        System.Windows.Forms.Application.UserAppDataRegistry.DeleteValue(ResetConfigurationName, false);
      }
      catch (Exception error)
      {
        DebugLogger.WriteError(error);
      }
      // Skips work if another handler already cancelled the close. Otherwise it closes the
      // solution. The close is then cancelled if the solution is still open and no shutdown was
      // requested, and mainFormClosed is reset in that case so the flag stays true only when the
      // window really closes.
      UiFramework2.ApplicationClosing += (s1, e1) =>
      {
        if (e1.Cancel)
        {
          return;
        }
        mainFormClosed = true;
        CloseCurrentSolution();
        e1.Cancel = !TheApplication.ShutDownRequested && ObjectStore.Solution.IsOpen;
        if (e1.Cancel)
        {
          mainFormClosed = false;
        }
      };
    }

    /// <summary>
    /// Ignores a closed ISolution that has neither a working project nor a working catalog. In
    /// every other case, including a sender that is not an ISolution, it logs the closing and
    /// closes the editors that depend on the solution. It also resets the status text and selection
    /// and disposes the features controller created in OnSolutionOpened.
    /// </summary>
    private void OnSolutionClosed(object sender, EventArgs e)
    {
      var sln = sender as ISolution;
      if (sln == null || sln.WorkingProject != null || sln.WorkingCatalog != null)
      {
        IMessageLogs2 messageLogs = ComponentFramework.GetService(typeof(IMessageLogs2)) as IMessageLogs2;
        if (messageLogs != null)
        {
          messageLogs.GetMessageLog(AllMessages).LocalizableMessage("MessageOutput.SolutionClosed@BelneVel.BrisaLio.Common", MessageSeverity.Sender);
        }
        CloseSolutionDependentEditors(true);
        UiFramework2.StatusText = Resources.StatusReady;
        UiFramework2.SelectedObject = null;

        featuresController?.Dispose();
        featuresController = null;
      }
    }

    private void OnSolutionOpening(object sender, SolutionCancelEventArgs e)
    {
      // Commands stay unavailable from here until OnSolutionOpened sets the flag again.
      commandsAvailable = false;
    }

    /// <summary>
    /// Subscribed only when the MonitorSolutionStateChanged setting is true. Each change to Dirty
    /// writes the current call stack to the debug log, showing which call marked the solution
    /// dirty.
    /// </summary>
    private void OnSolutionStateChanged(object sender, EventArgs e)
    {
      if (ObjectStore.Solution.State == SolutionStates.Dirty)
      {
        DebugLogger.WriteInfo("General", "Solution was marked as Dirty from: " + Environment.NewLine + new StackTrace().ToString());
      }
    }

    private void OnSolutionVersionConflict(object sender, SolutionVersionConflictEventArgs e)
    {
      // Allow opening in non-interactive mode.
      if (!ComponentFramework.UserInteractive)
      {
        return;
      }

      // Do not allow opening loading old solutions
      e.Cancel = ObjectStoreUi2.Configuration.SolutionType == SolutionType.Solution &&
                 e.PlatformVersion != UpdateManagerService.GetInternalPlatformVersion(((ISolution)sender).ConnectionString, this.ObjectStore, currentProjectInternalPlatformVersion);
    }

    /// <summary>
    /// Runs the conversion wizard for the given file through SynchronizeInvoke.Invoke, which blocks
    /// until the wizard returns; the result is true only for DialogResult.OK.
    /// </summary>
    private bool StartConversionWizard(string sourceFileName)
    {
      BelneVel.AtomsServices.Interfaces.IWizardProvider hostedWizards = this.ComponentFramework.GetService<BelneVel.AtomsServices.Interfaces.IWizardProvider>();
      Func<string, System.Windows.Forms.DialogResult> asyncCall = x => hostedWizards.ShowWizard("BelneVel.BrisaLio.BrisaLioComponent", "ConvertAszProjectFilter", x);
      var result = (System.Windows.Forms.DialogResult)TheApplication.SynchronizeInvoke.Invoke(asyncCall, new object[] { sourceFileName });
      return result == System.Windows.Forms.DialogResult.OK;
    }

    public bool IsAnyDialogActive { get { throw new NotSupportedException(); } }
    /// <summary>
    /// Returns the owner of the UI parent form when it has one, otherwise the form itself; the
    /// result is null if the UI parent is not a WinForms Form.
    /// </summary>
    public Form MainWindow
    {
      get
      {
        var mainForm = UiFramework2.UIParent as System.Windows.Forms.Form;

        if (mainForm != null && mainForm.Owner != null)
        {
          return mainForm.Owner;
        }

        return mainForm;
      }
    }

    /// <summary>
    /// Same choice as MainWindow, but with direct casts: a UI parent that is not a Form throws
    /// InvalidCastException instead of yielding null.
    /// </summary>
    public System.Windows.Forms.IWin32Window WorkVisualAsOwner
    {
      get
      {
        return ((System.Windows.Forms.Form)UiFramework2.UIParent).Owner ?? (System.Windows.Forms.Form)UiFramework2.UIParent;
      }
    }

    public void AbortAll()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Every AskQuestion overload ends in ShowMessage with MessageType.Question. The defaultTitle
    /// is used wherever no title is supplied, and a null owner is passed except in the Window
    /// overload.
    /// </summary>
    public Answer AskQuestion(string question, params Answer[] answers)
    {
      return AskQuestion(question, defaultTitle, answers);
    }

    public Answer AskQuestion(string question, string title, params Answer[] answers)
    {
      return ShowMessage(null, question, title, MessageType.Question, answers);
    }

    /// <summary>
    /// The question text is looked up by key from the accessor, with this component passed as the
    /// lookup context.
    /// </summary>
    public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, params Answer[] answers)
    {
      string question = resourceAccessor.GetString(this, messageKey);
      return ShowMessage(null, question, defaultTitle, MessageType.Question, answers);
    }

    public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, object[] parameters, params Answer[] answers)
    {
      string question = resourceAccessor.GetString(this, messageKey, parameters);
      return ShowMessage(null, question, defaultTitle, MessageType.Question, answers);
    }

    public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, string titleKey, params Answer[] answers)
    {
      // Passing null for both parameter arrays gives an unformatted lookup of the message and the
      // title.
      return AskQuestion(resourceAccessor, messageKey, null, titleKey, null, answers);
    }

    public Answer AskQuestion(IIndexedResourceAccessor resourceAccessor, string messageKey, object[] messageParameters, string titleKey, object[] titleParameters, params Answer[] answers)
    {
      string question = resourceAccessor.GetString(this, messageKey, messageParameters);
      string title = resourceAccessor.GetString(this, titleKey, titleParameters);
      return ShowMessage(null, question, title, MessageType.Question, answers);
    }

    public Answer AskQuestion(Window owner, string question, string title, params Answer[] answers)
    {
      return ShowMessage(owner, question, title, MessageType.Question, answers);
    }

    public void BeginBusy(bool showBoxImmediately)
    {
      throw new NotSupportedException();
    }

    public void EndBusy()
    {
      throw new NotSupportedException();
    }

    public object ModalDialog(DialogBase dialog, IResourceAccessor resolver, string captionResourceKey)
    {
      throw new NotSupportedException();
    }

    public DialogAnswer ModalDialog(Microsoft.Win32.FileDialog dialog, IResourceAccessor resourceAccessor, string captionResourceKey)
    {
      throw new NotSupportedException();
    }

    public BelneVel.Common.ApplicationServices.Dialogs.MessageBoxButtons ModalMessageBox(IResourceAccessor resolver, string captionResourceKey, MessageBoxSymbol symbol, BelneVel.Common.ApplicationServices.Dialogs.MessageBoxButtons buttons, string messageResourceKey, params object[] messageParams)
    {
      throw new NotSupportedException();
    }

    public DialogAnswer ModalMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, DialogAnswer[] dialogAnswers, string messageResourceKey, params object[] messageParams)
    {
      throw new NotSupportedException();
    }

    public IDialogHandler OpenDialog(DialogBase dialog, IResourceAccessor resourceAccessor, string captionResourceKey, Action<DialogBase, object> closedCallback)
    {
      throw new NotSupportedException();
    }

    public IDialogHandler OpenMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, BelneVel.Common.ApplicationServices.Dialogs.MessageBoxButtons buttons, Action<DialogBase, object> closedCallback, string messageResourceKey, params object[] messageParams)
    {
      throw new NotSupportedException();
    }

    public IDialogHandler OpenMessageBox(IResourceAccessor resourceAccessor, string captionResourceKey, MessageBoxSymbol symbol, DialogAnswer[] dialogAnswers, Action<DialogAnswer> closedCallback, string messageResourceKey, params object[] messageParams)
    {
      throw new NotSupportedException();
    }

    public IDialogHandler OpenDialog(DialogBase dialog, IResourceAccessor resolver, string captionResourceKey, DialogClosed closedCallback)
    {
      throw new NotSupportedException();
    }

    public IDialogHandler OpenMessageBox(IResourceAccessor resolver, string captionResourceKey, MessageBoxSymbol symbol, BelneVel.Common.ApplicationServices.Dialogs.MessageBoxButtons buttons, DialogClosed closedCallback, string messageResourceKey, params object[] messageParams)
    {
      throw new NotSupportedException();
    }

    public bool? ShowDialog(Microsoft.Win32.FileDialog dialogToShow)
    {
      // Uses MainWindow as owner; that overload applies defaultTitle.
      return ShowDialog(MainWindow, dialogToShow);
    }

    public bool? ShowDialog(Microsoft.Win32.FileDialog dialogToShow, string title)
    {
      dialogToShow.Title = title;
      return ShowDialog(dialogToShow);
    }

    /// <summary>
    /// Sets the title, then dispatches on the owner's runtime type to the Form or Window overload.
    /// Any other owner, including null, falls back to the ownerless overload, which uses
    /// MainWindow.
    /// </summary>
    public bool? ShowDialog(object owner, Microsoft.Win32.FileDialog dialogToShow, string title)
    {
      dialogToShow.Title = title;
      if (owner is System.Windows.Forms.Form)
      {
        return ShowDialog(owner as System.Windows.Forms.Form, dialogToShow);
      }
      else if (owner is Window)
      {
        return ShowDialog(owner as Window, dialogToShow);
      }
      return ShowDialog(dialogToShow);
    }

    public bool? ShowDialog(object owner, Microsoft.Win32.FileDialog dialogToShow)
    {
      return ShowDialog(owner, dialogToShow, defaultTitle);
    }

    public bool? ShowDialog(Window owner, Microsoft.Win32.FileDialog dialogToShow, string title)
    {
      dialogToShow.Title = title;
      // Shows the Microsoft.Win32 file dialog modally over the WPF owner; its nullable result is
      // returned unchanged.
      return dialogToShow.ShowDialog(owner);
    }

    public void ShowDialog(System.Windows.Controls.Control controlToShow, WindowStartupLocation startupLocation)
    {
      ShowDialog(WorkVisualAsOwner, controlToShow, startupLocation);
    }

    /// <summary>
    /// A control that is already a Window is shown as is; any other control is hosted by
    /// GetOrCreateWindow. The window is given the owner, the requested start location and no
    /// taskbar button, then shown modally, blocking until it closes.
    /// </summary>
    public void ShowDialog(System.Windows.Forms.IWin32Window owner, System.Windows.Controls.Control controlToShow, WindowStartupLocation startupLocation)
    {
      Window window;
      if (controlToShow is Window)
      {
        window = controlToShow as Window;
      }
      else
      {
        window = GetOrCreateWindow(controlToShow);
      }

      SetOwner(window, owner);

      window.WindowStartupLocation = startupLocation;
      window.ShowInTaskbar = false;
      window.ShowDialog();
    }

    public void ShowDialog(System.Windows.Controls.Control controlToShow)
    {
      // Routes through the WorkVisual main window as owner with the default title.
      ShowDialogWithWorkVisualOwner(controlToShow, defaultTitle);
    }

    public void ShowDialog(System.Windows.Controls.Control controlToShow, string title)
    {
      ShowDialogWithWorkVisualOwner(controlToShow, title);
    }

    public void ShowDialog(object owner, System.Windows.Controls.Control controlToShow)
    {
      ShowDialog(owner, controlToShow, defaultTitle);
    }

    public void ShowDialog(object owner, System.Windows.Controls.Control controlToShow, string title)
    {
      if (owner is System.Windows.Forms.Form)
      {
        ShowDialogWithWinFormsOwner(owner as System.Windows.Forms.Form, controlToShow, title);
      }
      if (owner is Window)
      {
        ShowDialogWithWpfOwner(owner as Window, controlToShow, title);
      }

      ShowDialogWithWorkVisualOwner(controlToShow, title);
    }

    /// <summary>
    /// Maps the answers to a WPF button set and the type to an icon. If either mapping throws
    /// InvalidOperationException, a new one is thrown whose message lists each answer's Value
    /// followed by ", ". The box has no default result, is owned by the given window or shown
    /// unowned when it is null, and its result is mapped back onto the supplied answers by
    /// BuildAnswer.
    /// </summary>
    public Answer ShowMessage(Window owner, string question, string title, MessageType type, params Answer[] answers)
    {
      MessageBoxButton buttons;
      MessageBoxImage image;
      MessageBoxResult result;
      try
      {
        buttons = GetMessageBoxButtons(answers);
        image = GetMessageBoxImage(type);
      }
      catch (InvalidOperationException)
      {
        StringBuilder errorString = new StringBuilder();
        foreach (Answer answer in answers)
        {
          errorString.Append(answer.Value);
          errorString.Append(", ");
        }
        throw new InvalidOperationException("The combination " + errorString + "is not allowed/implemented at the moment");
      }
      if (owner != null)
      {
        result = System.Windows.MessageBox.Show(owner, question, title, buttons, image, MessageBoxResult.None);
      }
      else
      {
        result = System.Windows.MessageBox.Show(question, title, buttons, image, MessageBoxResult.None);
      }
      return BuildAnswer(result, answers);
    }
  }
}
