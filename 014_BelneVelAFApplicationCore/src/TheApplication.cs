namespace BelneVel.AFApplicationCore
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  using Syritia.Components;
  using Syritia.UIFramework;

  using BelneVel.AFApplicationCore.Contracts;
  using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
  using BelneVel.AFApplicationCore.VersionParser;
  using BelneVel.CoreUtil;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.CoreUtil.Registry;

  using Window = System.Windows.Window;

  /// <summary>
  ///   Holds global application state information that can be accessed by any plugin
  /// </summary>
  public class TheApplication : ITheApplication
  {
    #region Static Fields
    /// <summary>
    /// Backing field for ApplicationDataPath. Null means the getter falls back to
    /// ApplicationPaths.ApplicationDataPath.
    /// </summary>
    private static string applicationDataPath;

    /// <summary>
    /// Set before the entry assembly is inspected, so the GuidAttribute lookup runs at most once
    /// per process, even when it finds nothing.
    /// </summary>
    private static bool currentToolGuidInitialized;

    /// <summary>
    /// True only when the entry assembly carries exactly one GuidAttribute. From then on the
    /// CurrentToolGuid setter throws.
    /// </summary>
    private static bool entryAssemblyContainsGuidDefinition;

    /// <summary>
    /// Caches the registry answer for the process lifetime. The first read clears the flag in the
    /// registry, so reading the registry again would report false.
    /// </summary>
    private static bool? isFirstRunAfterInstall;

    private static IApplicationMainWindow mainUiParent;

    /// <summary>
    /// Created lazily by SynchronizeInvoke and replaced by the main window's instance in
    /// AnnounceMainWindow.
    /// </summary>
    private static System.ComponentModel.ISynchronizeInvoke synchronizeInvoke;

    /// <summary>
    /// Null until AnnounceComponentFramework runs. Until then every GetService call returns null.
    /// </summary>
    private static SyritiaComponentFramework theFramework;

    /// <summary>
    /// Created on first use by BuildVersionParser.
    /// </summary>
    private static IVersionParser versionParser;

    #endregion

    #region Methods

    #region Explicit Interface Methods

    /// <summary>
    ///   Shows the specified window as a modal dialog.
    /// </summary>
    /// <param name="window">The window to be shown as dialog.</param>
    /// <returns>Result of dialog.</returns>
    public bool? ShowDialog(Window window)
    {
      return ShowWpfDialog(window);
    }

    #endregion

    bool? ITheApplication.ShowWpfDialog(Window window)
    {
      return ShowWpfDialog(window);
    }

    /// <summary>
    ///   Closes the application, optionally restarting it.
    /// </summary>
    /// <param name="restart">If set to <c>true</c> a new instance of the application is started.</param>
    /// <param name="closeWithoutCheck">If set to <c>true</c> the application exits without asking the UI framework.</param>
    /// <param name="openProject">The project the restarted application opens.</param>
    public void CloseApplication(bool restart, bool closeWithoutCheck = false, string openProject = null)
    {
      if (restart)
      {
        // Example: project C:\p\a, process id 1234 and profile X give the arguments "C:\p\a"
        // /waitfor=1234 OptionProfile="X". The project comes first and the profile last.
        string fileName = Process.GetCurrentProcess().MainModule.FileName;
        string arguments = string.Format("/waitfor={0}", Process.GetCurrentProcess().Id);
        if (openProject != null)
        {
          arguments = "\"" + openProject + "\" " + arguments;
        }

        if (!string.IsNullOrWhiteSpace(OptionPackagesProfileName))
        {
          arguments = arguments + " OptionProfile=\"" + OptionPackagesProfileName + "\"";
        }

        DebugLogger.WriteInfo("General", "Command line for restart : " + fileName + " " + arguments, 0);
        // The new instance is started before this one exits, so both processes exist for a while.
        Process.Start(new ProcessStartInfo(fileName, arguments));
      }

      // With closeWithoutCheck the message loops are exited directly. Otherwise closing goes
      // through IUIFramework2, which needs an announced component framework.
      if (closeWithoutCheck)
      {
        Application.Exit();
        return;
      }

      GetService<IUIFramework2>().Close();
    }

    /// <summary>
    ///   Closes the application like <see cref="CloseApplication"/>, but a restarted instance is
    ///   not told the current option profile, so it starts with the profile that is active then.
    /// </summary>
    /// <param name="restart">If set to <c>true</c> a new instance of the application is started.</param>
    /// <param name="closeWithoutCheck">If set to <c>true</c> the application exits without asking the UI framework.</param>
    /// <param name="openProject">The project the restarted application opens.</param>
    public void CloseApplicationWithoutProfiles(bool restart, bool closeWithoutCheck = false, string openProject = null)
    {
      if (restart)
      {
        string fileName = Process.GetCurrentProcess().MainModule.FileName;
        string arguments = string.Format("/waitfor={0}", Process.GetCurrentProcess().Id);
        if (openProject != null)
        {
          arguments = "\"" + openProject + "\" " + arguments;
        }

        DebugLogger.WriteInfo("General", "Command line for restart : " + fileName + " " + arguments, 0);
        Process.Start(new ProcessStartInfo(fileName, arguments));
      }

      CloseApplication(false, closeWithoutCheck, openProject);
    }

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// ApplicationStartupPath is the directory of this assembly's file, not of the entry
    /// executable, and it is fixed for the process lifetime.
    /// </summary>
    static TheApplication()
    {
      ProductName = Application.ProductName;
      ApplicationStartupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///   Gets or sets the active profile.
    /// </summary>
    /// <value>The active profile.</value>
    public static OptionProfile ActiveProfile { get; set; }

    /// <summary>
    ///   Gets the application configuration files location.
    /// </summary>
    /// <value>The application configuration files location.</value>
    public static string ApplicationConfigFilesLocation => Path.Combine(ApplicationDataPath, @"ConfigFiles\");

    /// <summary>
    ///   Gets the application data path.
    ///   The returned path is either the path given by the ApplicationDataPath property,
    ///   if it was set at design time or if not set the one from ApplicationPaths.
    /// </summary>
    public static string ApplicationDataPath
    {
      get
      {
        return applicationDataPath ?? ApplicationPaths.ApplicationDataPath;
      }

      // Setting null makes the getter fall back to ApplicationPaths again.
      set
      {
        applicationDataPath = value;
      }
    }

    /// <summary>
    ///   Gets or sets the name of the application log file.
    /// </summary>
    /// <value>The name of the application log file.</value>
    public static string ApplicationLogFile { get; internal set; }

    /// <summary>
    ///   Gets the name of the application configuration file.
    /// </summary>
    /// <value>The name of the application configuration file.</value>
    public static string ConfigFileName => ProductName + ".exe.config";

    /// <summary>
    ///   Gets the name pattern for the application configuration files, i.e. "WorkVisual.*.config".
    /// </summary>
    /// <value>The configuration file names pattern.</value>
    public static string ConfigFileNamesPattern => ProductName + ".exe.*.config";

    /// <summary>
    ///   Gets or sets the path of the current project.
    /// </summary>
    /// <value>The path of the current project.</value>
    public static string CurrentProjectPath { get; set; }

    /// <summary>
    ///   Gets or sets the current tool GUID. The TheApplicationCore.CurrentToolGuid returns the value of Guid from
    ///   AssemblyAttribute.
    ///   If no GUID has been defined in the system's AssemblyAttribute,
    ///   it returns the value of the static member _currentToolGuid wich can be set over the setter.
    ///   After or while is access over the setter the GUID has been defined in the AssemblyAttribute,
    ///   we recognize the incompatibility above an InvalidOperationException.
    /// </summary>
    /// <value>The current tool GUID.</value>
    /// <exception cref="System.InvalidOperationException">
    ///   A ToolGuid was specified by the EntryAssembly of the Application. Changing this is not possible.
    /// </exception>
    public static Guid CurrentToolGuid
    {
      get
      {
        // The GUID is taken from the entry assembly on first access, whether that access is a get
        // or a set.
        if (!currentToolGuidInitialized)
        {
          InitializeCurrentToolGuidFromEntryAssemblyAttribute();
        }

        return currentToolGuid;
      }

      set
      {
        if (!currentToolGuidInitialized)
        {
          InitializeCurrentToolGuidFromEntryAssemblyAttribute();
        }

        // Once the entry assembly defines the GUID, any set throws, even one with the same value.
        if (entryAssemblyContainsGuidDefinition)
        {
          throw new InvalidOperationException(
            "A ToolGuid was specified by the EntryAssembly of the Application. Changing this is not possible.");
        }
        
        // Reached only when the entry assembly has no single GuidAttribute.
        currentToolGuid = value;
      }
    }

    /// <summary>
    ///   Gets or sets the embedding application that uses us.
    /// </summary>
    /// <value>The embedding application.</value>
    public static string EmbeddingApplication { get; set; }

    /// <summary>
    ///   Gets or sets the embedding application version.
    /// </summary>
    /// <value>The embedding application version.</value>
    public static string EmbeddingApplicationVersion { get; set; }

    /// <summary>
    ///   Gets the full product version. The full product version is the V-number of the WorkVisual/DynamicSim.
    ///   It consist of major, minor, build and revision (in the meaning of TFS build number).
    /// </summary>
    /// <returns>A System.Version object representing the V-number of WorkVisual/DynamicSim.</returns>
    /// <example><code>V8.0.0_Build5117</code></example>
    public static Version FullProductVersion => BuildVersionParser.Parse("V8.0.0_Build5117");

    /// <summary>
    ///   Gets a value indicating whether this is the first time the application is run after an
    ///   installation.<c>True</c> if this is the first run; otherwise, <c>false</c>.
    /// </summary>
    /// <value><c>true</c> if this is the first run; otherwise, <c>false</c>.</value>
    public static bool IsFirstRunAfterInstall
    {
      get
      {
        if (isFirstRunAfterInstall.HasValue)
        {
          return isFirstRunAfterInstall.Value;
        }

        // The registry location is fixed, including version "8.0", the same value
        // BuildVersionParser uses as its fallback.
        RegistryAccessor registryAccessor = new RegistryAccessor(
          "BelneVel GmbH",
          "WorkVisual",
          "8.0");

        isFirstRunAfterInstall = registryAccessor.GetFirstRunValue();
        // The flag is cleared right after it is read as true. So only the first process after an
        // install sees true, and later reads in that process come from the cache.
        if (isFirstRunAfterInstall == true)
        {
          registryAccessor.SetFirstRunValue(false);
        }

        return isFirstRunAfterInstall.Value;
      }
    }

    /// <summary>
    ///   Gets the is main form closed.
    /// </summary>
    /// <value><c>true</c> if this instance is main form closed; otherwise, <c>false</c>.</value>
    public static bool IsMainFormClosed { get; private set; }

    /// <summary>
    ///   Gets a value indicating whether this instance is running from same path as last time.
    ///   <para> </para>
    ///   Important: make sure to check this as early as possible in your application, because this property is initialized
    ///   while SyritiaComponentFramework is initializing. Should you test this to late, the value is probably wrong.
    /// </summary>
    /// <value><c>true</c> if this instance is running from same path as last time; otherwise, <c>false</c>.</value>
    public static bool IsRunningFromSamePathAsLastTime =>
      ApplicationStartupPath.Equals(LastStartupPath, StringComparison.InvariantCultureIgnoreCase);

    /// <summary>
    ///   Gets a value indicating whether WorkVisual or WV Shell is the running application.
    /// </summary>
    /// <value><c>true</c> if WorkVisual or WV Shell is the running application; otherwise, <c>false</c>.</value>
    public static bool IsWorkVisualApplication
    {
      get
      {
        // Case-insensitive exact match against the WorkVisuals list. ProductName must not be null
        // here.
        return (from wov in WorkVisuals
                where ProductName.Equals(wov, StringComparison.InvariantCultureIgnoreCase)
                select wov).Any();
      }
    }

    /// <summary>
    ///   Gets the last startup path.
    ///   <para> </para>
    ///   Important: make sure to check this as early as possible in your application, because this property is initialized
    ///   while SyritiaComponentFramework is initializing. Should you test this to late, you probably get the current startup
    ///   path.
    /// </summary>
    /// <value>The last startup path.</value>
    public static string LastStartupPath { get; internal set; }

    /// <summary>
    ///   Gets the local user app data path from ApplicationPaths.
    /// </summary>
    /// <value>The local user application data path.</value>
    public static string LocalUserAppDataPath
    {
      get
      {
        return ApplicationPaths.LocalUserAppDataPath;
      }
    }

    /// <summary>
    ///   Gets the main UI where all user interface things should be parented to.
    /// </summary>
    public static IApplicationMainWindow MainUIParent
    {
      get
      {
        return mainUiParent;
      }

      private set
      {
        mainUiParent = value;
      }
    }

    /// <summary>
    ///   Gets a path which is composed by application data path and option packages profile folder.
    /// </summary>
    /// <value>The option packages path.</value>
    public static string OptionPackagesPath
    {
      get
      {
        // Example: data path D:\Data with profile "Test" gives D:\Data\OptionPackagesTest. A
        // profile of "default" in any case, or null, gives D:\Data\OptionPackages.
        return Path.Combine(ApplicationDataPath, OptionPackagesProfileFolderName);
      }
    }

    /// <summary>
    ///   Gets the option packages profile folder name. The standard is prefixed with "OptionPackages".
    ///   In case the OptionPackagesProfileName is set to something other than "default" it will add the
    ///   OptionPackagesProfileName to the folder name.
    /// </summary>
    /// <value>The name of the option packages profile folder or "OptionPackages" if profile name is not specified.</value>
    public static string OptionPackagesProfileFolderName =>
      "OptionPackages"
      + ("default".Equals(OptionPackagesProfileName, StringComparison.InvariantCultureIgnoreCase)
           ? string.Empty
           : OptionPackagesProfileName);

    /// <summary>
    ///   Gets or sets the name of the option packages profile.
    /// </summary>
    /// <value>The name of the option packages profile.</value>
    public static string OptionPackagesProfileName { get; set; }

    /// <summary>
    ///   Gets the product name and version of the Application.
    /// </summary>
    /// <value>The product name and version of the Application.</value>
    public static string ProductNameAndVersion => ProductName + " " + ProductVersion;

    /// <summary>
    ///   Gets a string containing the product version of the Application.
    /// </summary>
    /// <value>The product version of the Application.</value>
    public static string ProductVersion => Application.ProductVersion;

    /// <summary>
    ///   Gets or sets a value indicating whether all user interfaces requested to shut down the application.
    /// </summary>
    /// <value><c>true</c> if shut down is requested; otherwise, <c>false</c>.</value>
    public static bool ShutDownRequested { get; set; }

    /// <summary>
    ///   Gets the WorkVisual synchronize invoke for use when there are several forms.
    /// </summary>
    /// <value>The synchronize invoke.</value>
    public static ISynchronizeInvoke SynchronizeInvoke
    {
      get
      {
        // Before AnnounceMainWindow, one SyncronizeInvokeImpl is created here and kept until the
        // main window replaces it.
        return synchronizeInvoke ?? (synchronizeInvoke = new SyncronizeInvokeImpl());
      }
    }

    /// <summary>
    ///   Gets the user application data path from ApplicationPaths.
    /// </summary>
    /// <value>The user application data path.</value>
    public static string UserAppDataPath
    {
      get
      {
        return ApplicationPaths.UserAppDataPath;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    ///   Gets the applications startup path.
    /// </summary>
    /// <value>The application startup path.</value>
    public static string ApplicationStartupPath { get; }

    /// <summary>
    ///   Gets or sets the product name.
    /// </summary>
    /// <value>The product name.</value>
    public static string ProductName { get; set; }

    internal static IVersionParser BuildVersionParser
    {
      get
      {
        // The fallback "8.0" must match the two-number pattern, or the parser constructor throws
        // on first access.
        return versionParser ?? (versionParser = new BuildVersionParser("8.0"));
      }
    }

    /// <summary>
    ///   The work visual's bundle display names.
    /// </summary>
    private static readonly IList<string> WorkVisuals = new List<string>(new[] { "workvisual", "wvsr", "shell" });

    /// <summary>
    /// Stays Guid.Empty until it is set or read from the entry assembly's GuidAttribute.
    /// </summary>
    private static Guid currentToolGuid = System.Guid.Empty;

    /// <summary>
    ///   A generic helper for getting a service instance of required type.
    ///   If the service could not be retrieved an InvalidOperationException will be thrown
    /// </summary>
    /// <exception cref="InvalidOperationException">Service could not be retrieved.</exception>
    /// <typeparam name="T">Service type to be retrieved. Must be class</typeparam>
    public static T GetEssentialService<T>() where T : class
    {
      // Unlike GetService, a null result is turned into an exception, including when no framework
      // has been announced.
      T service = GetService<T>();
      if (service == null)
      {
        throw new InvalidOperationException("The service could not be acquired: " + typeof(T));
      }

      return service;
    }

    /// <summary>
    ///   A generic helper for getting a service instance of optional type.
    ///   Returns a null value if no component framework has been announced.
    /// </summary>
    /// <typeparam name="T">Service type to be retrieved. Must be class</typeparam>
    public static T GetService<T>() where T : class
    {
      // The field is copied to a local, so the null check and the call use the same instance even
      // if AnnounceComponentFramework runs meanwhile.
      SyritiaComponentFramework framework = theFramework;
      return framework == null ? default(T) : framework.GetService<T>();
    }

    /// <summary>
    ///   A generic wrapper for getting a service instance of optional type.
    ///   Returns a null value if no component framework has been announced.
    /// </summary>
    /// <param name="serviceType">Service type to be retrieved. Can be type</param>
    public static object GetService(Type serviceType)
    {
      // Same null behaviour as the generic overload.
      return theFramework?.GetService(serviceType);
    }

    /// <summary>
    ///   ShowDialogs the specified window.
    /// </summary>
    /// <param name="window">The window.</param>
    /// <returns><c>true</c> if window with parent is closed; <c>false</c> otherwise.</returns>
    public static bool? ShowWpfDialog(Window window)
    {
      // Requires AnnounceMainWindow to have run, because mainUiParent is used without a null
      // check.
      return mainUiParent.ShowDialog(window);
    }

    /// <summary>
    ///   The generic function, that simplifies the usage of the <see cref="SynchronizeInvoke" /> and
    ///   <see cref="ISynchronizeInvoke.Invoke" /> methods on one place.
    /// </summary>
    /// <param name="action">The action to synchronize.</param>
    /// <remarks>
    ///   This method will call <c>parent.Invoke</c> only when necessary.
    /// </remarks>
    public static void Synchronize(Action action)
    {
      // ISynchronizeInvoke.Invoke is synchronous, so in both branches the action has finished
      // before this method returns.
      if (SynchronizeInvoke.InvokeRequired)
      {
        SynchronizeInvoke.Invoke(action, null);
      }
      else
      {
        action();
      }
    }

    /// <summary>
    ///   The generic function, that simplifies the usage of the <see cref="SynchronizeInvoke" /> and
    ///   <see cref="ISynchronizeInvoke.Invoke" /> methods on one place.
    /// </summary>
    /// <typeparam name="T">Type of the argument for the given action.</typeparam>
    /// <param name="action">The action to synchronize.</param>
    /// <param name="argument">Synchronized action's argument.</param>
    /// <remarks>This method will call <c>parent.Invoke</c> only when necessary.</remarks>
    public static void Synchronize<T>(Action<T> action, T argument)
    {
      if (SynchronizeInvoke.InvokeRequired)
      {
        // The argument is boxed into the object array that Invoke passes on to the action.
        SynchronizeInvoke.Invoke(action, new object[] { argument });
      }
      else
      {
        action(argument);
      }
    }

    /// <summary>
    ///   The generic function, that simplifies the usage of the <see cref="SynchronizeInvoke" /> and
    ///   <see cref="ISynchronizeInvoke.Invoke" /> methods on one place.
    /// </summary>
    /// <typeparam name="TArg1">Type of the first argument for the given action.</typeparam>
    /// <typeparam name="TArg2">Type of the second argument for the given action.</typeparam>
    /// <param name="action">The action to synchronize.</param>
    /// <param name="argument1">Synchronized action's first argument.</param>
    /// <param name="argument2">Synchronized action's second argument.</param>
    /// <remarks>This method will call <c>parent.Invoke</c> only when necessary.</remarks>
    public static void Synchronize<TArg1, TArg2>(Action<TArg1, TArg2> action, TArg1 argument1, TArg2 argument2)
    {
      if (SynchronizeInvoke.InvokeRequired)
      {
        // The array order must match the action's parameter order.
        SynchronizeInvoke.Invoke(action, new object[] { argument1, argument2 });
      }
      else
      {
        action(argument1, argument2);
      }
    }

    /// <summary>
    ///   The generic function, that simplifies the usage of the <see cref="SynchronizeInvoke" /> and
    ///   <see cref="ISynchronizeInvoke.Invoke" /> methods on one place.
    /// </summary>
    /// <typeparam name="TArg1">Type of the first argument for the given action.</typeparam>
    /// <typeparam name="TArg2">Type of the second argument for the given action.</typeparam>
    /// <typeparam name="TArg3">Type of the third argument for the given action.</typeparam>
    /// <param name="action">The action to synchronize.</param>
    /// <param name="argument1">Synchronized action's first argument.</param>
    /// <param name="argument2">Synchronized action's second argument.</param>
    /// <param name="argument3">Synchronized action's third argument.</param>
    /// <remarks>This method will call <c>parent.Invoke</c> only when necessary.</remarks>
    public static void Synchronize<TArg1, TArg2, TArg3>(
      Action<TArg1, TArg2, TArg3> action,
      TArg1 argument1,
      TArg2 argument2,
      TArg3 argument3)
    {
      if (SynchronizeInvoke.InvokeRequired)
      {
        SynchronizeInvoke.Invoke(action, new object[] { argument1, argument2, argument3 });
      }
      else
      {
        action(argument1, argument2, argument3);
      }
    }

    /// <summary>
    ///   The generic function, that simplifies the usage of the <see cref="SynchronizeInvoke" /> and
    ///   <see cref="ISynchronizeInvoke.Invoke" /> methods on one place.
    /// </summary>
    /// <typeparam name="TArg1">Type of the first argument for the given action.</typeparam>
    /// <typeparam name="TArg2">Type of the second argument for the given action.</typeparam>
    /// <typeparam name="TArg3">Type of the third argument for the given action.</typeparam>
    /// <typeparam name="TArg4">Type of the forth argument for the given action.</typeparam>
    /// <param name="action">The action to synchronize.</param>
    /// <param name="argument1">Synchronized action's first argument.</param>
    /// <param name="argument2">Synchronized action's second argument.</param>
    /// <param name="argument3">Synchronized action's third argument.</param>
    /// <param name="argument4">Synchronized action's forth argument.</param>
    /// <remarks>This method will call <c>parent.Invoke</c> only when necessary.</remarks>
    public static void Synchronize<TArg1, TArg2, TArg3, TArg4>(
      Action<TArg1, TArg2, TArg3, TArg4> action,
      TArg1 argument1,
      TArg2 argument2,
      TArg3 argument3,
      TArg4 argument4)
    {
      if (SynchronizeInvoke.InvokeRequired)
      {
        SynchronizeInvoke.Invoke(action, new object[] { argument1, argument2, argument3, argument4 });
      }
      else
      {
        action(argument1, argument2, argument3, argument4);
      }
    }

    /// <summary>
    ///   Announces the component framework (only internal use).
    /// </summary>
    /// <param name="componentFramework">The application framework.</param>
    internal static void AnnounceComponentFramework(SyritiaComponentFramework componentFramework)
    {
      // Passing null withdraws the framework, and GetService returns null again.
      theFramework = componentFramework;
    }

    /// <summary>
    ///   Announces the main window (only internal use).
    /// </summary>
    /// <param name="mainWindow">The main window.</param>
    internal static void AnnounceMainWindow(IApplicationMainWindow mainWindow)
    {
      MainUIParent = mainWindow;
      // Later Synchronize calls marshal to this window's thread. An instance created earlier by
      // the lazy getter is dropped.
      synchronizeInvoke = mainWindow.GetSynchronizeInvoke();
      // Reflects Cancel as seen when this handler runs. Handlers attached later may still change
      // Cancel, and a later cancelled Closing sets the flag back to false.
      mainWindow.Closing += (s, e) => IsMainFormClosed = !e.Cancel;
    }

    /// <summary>
    ///   Initializes the current tool GUID from the GuidAttribute of the entry assembly.
    ///   If the entry assembly defines exactly one GuidAttribute, its value becomes the current tool GUID
    ///   and can no longer be changed over CurrentToolGuid.
    /// </summary>
    private static void InitializeCurrentToolGuidFromEntryAssemblyAttribute()
    {
      // The flag is set first, so the early returns also count as initialized and the lookup is
      // never repeated.
      currentToolGuidInitialized = true;

      var entryAssembly = Assembly.GetEntryAssembly();
      // Assembly.GetEntryAssembly returns null when the process was not started from a managed
      // executable. The GUID then stays empty and settable.
      if (entryAssembly == null)
      {
        return;
      }

      object[] attr = entryAssembly.GetCustomAttributes(typeof(GuidAttribute), false);
      // A null array, no attribute or several attributes all leave Guid.Empty and keep the setter
      // usable.
      if (attr?.Length != 1)
      {
        return; // if there is not exactly one GuidAttribute
      }

      // new Guid throws FormatException for a malformed attribute value. In that case the
      // definition flag stays false, yet no further lookup happens.
      currentToolGuid = new Guid(((GuidAttribute)attr[0]).Value);
      entryAssemblyContainsGuidDefinition = true;
    }

    #endregion
  }
}
