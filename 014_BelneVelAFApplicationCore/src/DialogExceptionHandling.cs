namespace BelneVel.AFApplicationCore
{
  using System;
  using System.Configuration;
  using System.IO;
  using System.Threading;
  using System.Windows;
  using System.Windows.Threading;

  using Syritia.Components;

  using BelneVel.AFApplicationCore.Contracts;
  using BelneVel.AFApplicationCore.Dialogs;
  using BelneVel.AFApplicationCore.Reporting;
  using BelneVel.CoreUtil.Logging;

  /// <summary>
  ///   Class DialogExceptionHandling.
  /// </summary>
  public class DialogExceptionHandling : IExceptionHandling
  {
    #region Fields

    private readonly ITheApplication theApplication;

    private SyritiaComponentFramework componentFramework;

    private ApplicationCore applicationCore;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="DialogExceptionHandling" /> class.
    /// </summary>
    /// <param name="theApplication">The TheApplication instance.</param>
    public DialogExceptionHandling(ITheApplication theApplication)
    {
      // The static events keep this instance referenced for the lifetime of the process.
      this.theApplication = theApplication;

      // set up ui exception handling
      AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
      System.Windows.Forms.Application.ThreadException += ApplicationThreadException;

      // force trigger a configuration error - ApplicationThreadException then called
      var ignoreResult = ConfigurationManager.GetSection("DoesNotExist");
      // ExitCode starts as success and changes only when ShowDialog terminates.
      this.ExitCode = ApplicationExitCode.ERROR_SUCCESS;
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///   Gets or sets a value indicating whether the main form has been fully initialized.
    /// </summary>
    /// <value><c>true</c> if the main form has been fully initialized; otherwise, <c>false</c>.</value>
    public bool InitCompleted { get; set; }

    /// <summary>
    ///   Gets or sets a value indicating whether shut down has been requested.
    /// </summary>
    /// <value><c>true</c> if shut down has been requested; otherwise, <c>false</c>.</value>
    public bool ShutDownRequested { get; set; }

    #endregion

    #region Properties

    /// <summary>
    ///   Gets the  application exit code.
    /// </summary>
    public ApplicationExitCode ExitCode { get; private set; }

    #endregion

    #region Public Methods and Operators

    public static void ReportError(string currentProjectPath)
    {
      try
      {
        // The project path is added only when it is non-empty, so the log file is always the first
        // entry.
        string[] filesToSave = string.IsNullOrEmpty(currentProjectPath)
                                 ? new[] { TheApplication.ApplicationLogFile }
                                 : new[] { TheApplication.ApplicationLogFile, currentProjectPath };

        // If the reporting service cannot be obtained, the report falls back to saving the files
        // alone.
        IReportingActionManager actionManager = null;
        try
        {
          actionManager = TheApplication.GetService<IReportingActionManager>();
        }
        catch (InvalidOperationException e)
        {
          DebugLogger.WriteError(e);
        }
        catch (SyritiaComponentNotInstalledException e)
        {
          DebugLogger.WriteError(e);
        }

        var reporting = GetProductReporter(actionManager, filesToSave);
        reporting.CreateReport();
      }
      catch (ArgumentNullException)
      {
        // ignored - crash report creation failed
      }
      catch (ArgumentException)
      {
        // ignored - crash report creation failed
      }
      catch (IOException)
      {
        // ignored - crash report creation failed
      }
    }

    /// <summary>
    ///   Reports the error.
    /// </summary>
    public static void ReportError()
    {
      ReportError(TheApplication.CurrentProjectPath);
    }

    /// <summary>
    ///   Announces the application core.
    /// </summary>
    /// <param name="theApplicationCore">The application core.</param>
    public void AnnounceApplicationCore(ApplicationCore theApplicationCore)
    {
      if (theApplicationCore == null)
      {
        throw new ArgumentNullException(nameof(theApplicationCore));
      }

      // The framework must already exist, because its UnexpectedException event is subscribed
      // here. A second call subscribes the handler a second time.
      if (theApplicationCore.ComponentFramework == null)
      {
        throw new InvalidOperationException(
          "The " + nameof(theApplicationCore.ComponentFramework) + " has to be initialized on the provided "
          + "AFApplicationCore",
          null);
      }

      this.applicationCore = theApplicationCore;
      this.componentFramework = theApplicationCore.ComponentFramework;
      this.componentFramework.UnexpectedException += this.ComponentFrameworkUnexpectedException;
    }

    internal static bool IsUserConfigException(Exception ex)
    {
      var configErrorsException = ex as ConfigurationErrorsException;
      // Case-insensitive substring test, so any path containing "user.config", e.g.
      // ...\User.config, counts.
      return !string.IsNullOrWhiteSpace(configErrorsException?.Filename) &&
             configErrorsException.Filename.ToLowerInvariant().Contains("user.config");
    }

    internal static void TraceException(Exception exception, string context)
    {
      if (exception != null)
      {
        DebugLogger.WriteError(exception, context);
      }
      else
      {
        // A null exception, for example a non-Exception object from the AppDomain event, logs only
        // the context text.
        DebugLogger.WriteInfo("Debug", context + " no exception information", 0);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    ///   This EventHandler is called, whenever the WorkVisual dispatcher encounters unhandled exceptions
    /// </summary>
    /// <param name="eventArgs">The event args.</param>
    public void HandleDispatcherException(DispatcherUnhandledExceptionEventArgs eventArgs)
    {
      DebugLogger.WriteError(eventArgs.Exception, "Unexpected Dispatcher Exception:");
      // Handled is set before ShowDialog, so willTerminate is passed as false. The process can
      // still end if init is incomplete or the user asks for it.
      eventArgs.Handled = true;
      this.ShowDialog(!eventArgs.Handled, eventArgs.Exception, null);
    }

    #endregion

    #region Methods

    private static ProductReporting GetProductReporter(
      IReportingActionManager reportingManager,
      string[] filesToSave)
    {
      if (reportingManager != null)
      {
        // With a reporting manager the report holds a screenshot, the saved files and the provider
        // actions. Without one it holds the files only.
        return new ProductReporting(TheApplication.UserAppDataPath, GetActions(reportingManager, filesToSave));
      }

      return new ProductReporting(TheApplication.UserAppDataPath, filesToSave);
    }

    private static System.Collections.Generic.List<IReportAction> GetActions(
      IReportingActionManager reportingManager,
      string[] filesToSave)
    {
      System.Collections.Generic.List<IReportAction> actions = new System.Collections.Generic.List<IReportAction>
                                                              {
                                                                new ScreenshotAction(), new SaveFileAction(filesToSave)
                                                              };

      // A provider that throws is skipped so the others still contribute. AddRange runs only after
      // Provide has returned, so none of that provider's actions are added.
      foreach (var actionProvider in reportingManager.Providers)
      {
        try
        {
          if (actionProvider.CanProvide())
          {
            actions.AddRange(actionProvider.Provide());
          }
        }
        catch (Exception)
        {
          //// ignored if one action provider fails
        }
      }

      return actions;
    }

    private void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
    {
      TraceException(e.Exception, "Unexpected Thread Exception:");
      this.ShowDialog(false, e.Exception, null);
    }

    private void ComponentFrameworkUnexpectedException(
      object sender,
      SyritiaComponentFramework.UnexpectedExceptionEventArgs e)
    {
      // Message-only failures are wrapped, so both tracing and the dialog always receive an
      // Exception.
      Exception exception = e.Exception ?? new GeneralSyritiaException(e.Message);

      TraceException(exception, "Unexpected Framework Exception:");

      // Before init completes, configuration errors are rethrown to the framework instead of
      // showing a dialog. After init they show a dialog that forces termination.
      if (this.InitCompleted || !(exception is ConfigurationException))
      {
        this.ShowDialog(exception is ConfigurationException, exception, exception.Message);
      }
      else
      {
        throw exception;
      }
    }

    private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      Exception exception = e.ExceptionObject as Exception;

      TraceException(exception, "Unhandled CurrentDomain Exception:");

      // Only an Exception object forces termination. Any other object shows the "Native exception
      // occured." text.
      this.ShowDialog(exception != null, e.ExceptionObject, null);
    }

    private void ShowDialog(bool willTerminate, object exception, string message)
    {
      // The report is written before the ShutDownRequested check, so every error gets a report,
      // including those raised during shutdown.
      ReportError();

      // the user clicked the close button multiple times, don't show any further dialogs in this case
      if (this.ShutDownRequested)
      {
        return;
      }

      message = message ?? (exception as Exception)?.Message ?? "Native exception occured.";

      // Before init completes, every error terminates the process whatever the caller passed.
      willTerminate = willTerminate || !this.InitCompleted;

      SplashScreenHandling.SplashScreen.HideSplashScreen(true);
      ExceptionDialog exceptionDialog = new ExceptionDialog(willTerminate, message, exception as Exception);

      // Invoke is synchronous, so WantsClose is read only after the dialog has closed.
      if (TheApplication.SynchronizeInvoke.InvokeRequired)
      {
        TheApplication.SynchronizeInvoke.Invoke(
          TheApplication.ShowWpfDialog,
          new object[] { exceptionDialog });
      }
      else
      {
        TheApplication.ShowWpfDialog(exceptionDialog);
      }

      var userWantsClose = exceptionDialog.WantsClose == true;

      var terminateProcess = willTerminate || userWantsClose;

      // The event is traced only once AnnounceApplicationCore has run and applicationCore is set.
      this.applicationCore?.TraceEvent(
        System.Diagnostics.TraceEventType.Stop,
        "User chose" + (terminateProcess ? " " : " NOT ") + "to shut down.");

      if (exceptionDialog.OpenErrorReportDir)
      {
        System.Diagnostics.Process.Start(
          "explorer.exe",
          Path.Combine(TheApplication.UserAppDataPath, @"Reports"));
      }

      if (!terminateProcess)
      {
        return;
      }

      // Set before closing, so errors raised during shutdown only write reports and show no more
      // dialogs.
      this.ShutDownRequested = true;
      //// Redundancy with TheApplication is wanted (so it's available everywhere and you only have to look at one place)
      TheApplication.ShutDownRequested = this.ShutDownRequested;
      // After init the application closes through CloseApplication, skipping the UI framework
      // check and optionally restarting. Before init the process ends at once with
      // Environment.Exit.
      if (this.InitCompleted)
      {
        this.ExitCode = ApplicationExitCode.ERROR_INVALID_EXCEPTION_HANDLER;

        this.theApplication.CloseApplication(exceptionDialog.Restart, true, null);
      }
      else
      {
        this.ExitCode = ApplicationExitCode.ERROR_INVALID_FUNCTION;
        System.Environment.Exit((int)this.ExitCode);
      }
    }

    #endregion
  }
}
