/*
 * Runs the project generator from inside the component framework. Initialize hooks startup
 * completion, that handler hooks the UI framework's Loaded event, and Loaded calls Main with the
 * process command line. Main parses the switches into ProjectGeneratorArguments, resolves the
 * generator environment, and has the project builder either export files or create and then deploy
 * the project. Each outcome, including each caught exception type, ends in EndProgram, which
 * records an exit code for Program.Main. The class also serves as IMessageLogs2, handing out logs
 * that pass every message to one static debug logger.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using ExceptionSource = BelneVel.CoreUtil.ExceptionHandling.ExceptionSource;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.ProjectGenerator
{
  public class ProjectGeneratorAppComponent: SyritiaComponent, IMessageLogs2
  {
    private const string LogCategory = "ProjectGenerator";
    /// <summary>
    /// Shared by every SimpleMessageLog instance, so logs for different categories write to the
    /// same logger.
    /// </summary>
    private static readonly DebugLogger Log = new DebugLogger(LogCategory, -1, TraceEventType.Information, LogCategory, 0);
    /// <summary>
    /// Static guard so EndProgram acts once per process; later calls return without changing the
    /// exit code.
    /// </summary>
    private static bool exiting = false;

    private static GeneratorEnvironment generatorEnvironment;

    private IUIFramework2 uiFramework;

    /// <summary>
    /// Looked up on first use; while GetService yields null, the lookup is repeated on each access.
    /// </summary>
    private IUIFramework2 UIFramework
    {
      get { return uiFramework ?? (uiFramework = GetService(typeof (IUIFramework2)) as IUIFramework2); }
    }

    public void ClearMessageLog(string category)
    {
    }

    /// <summary>
    /// Returns a new log on every call; because all of them write to the static Log, two logs for
    /// the same category behave the same.
    /// </summary>
    public IMessageLog2 GetMessageLog(string category)
    {
      return new SimpleMessageLog(category);
    }

    public override void Initialize()
    {
      base.Initialize();
      // Nothing runs here yet: the handler only subscribes to the UI framework's Loaded event, and
      // the generator's Main starts from there.
      ComponentFramework.StartupCompleted += ComponentFrameworkStartupCompleted;
    }

    public void Show()
    {
    }

    public void Show(string category)
    {
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    private static void FluxxBanner()
    {
      Console.WriteLine("___________.__                           ________  ____ ");
      Console.WriteLine("\\_   _____/|  |  __ _____  ______  ___  /  _____/ /_   |");
      Console.WriteLine(" |    __)  |  | |  |  \\  \\/  /\\  \\/  / /   __  \\   |   |");
      Console.WriteLine(" |     \\   |  |_|  |  />    <  >    <  \\  |__\\  \\  |   |");
      Console.WriteLine(" \\___  /   |____/____//__/\\_ \\/__/\\_ \\  \\_____  / /\\___|");
      Console.WriteLine("     \\/                     \\/      \\/        \\/  \\/    ");
    }

    /// <summary>
    /// Name=value arguments such as Barcode or ConfigPath are written into the properties by the
    /// parser; the switches are read afterwards.
    /// </summary>
    private static ProjectGeneratorArguments ParseCommandLine(string[] argumentsString)
    {
      var argsParser = new CommandLineArgumentParser();
      var arguments = new ProjectGeneratorArguments();

      argsParser.OverridePropertiesByCommandLineArgs(arguments, typeof (ProjectGeneratorArguments), argumentsString);

      // With -h the usage is printed and the arguments are returned at once with Wait4Key forced
      // on, so no other switch is read.
      if (argsParser.HasOption("h"))
      {
        WriteArgumentlistToConsole();
        arguments.Wait4Key = true;
        return arguments;
      }

      // process option switches
      arguments.Wait4Key = argsParser.HasOption("w");
      arguments.ForceSave = argsParser.HasOption("fs");
      arguments.ForceCatalogScan = argsParser.HasOption("fc");
      arguments.SuppressVerify = argsParser.HasOption("sv");
      arguments.SuppressCodeGeneration = argsParser.HasOption("sc");
      arguments.SuppressFileExport = argsParser.HasOption("se");
      arguments.SuppressSafetyConfig = argsParser.HasOption("sy");
      // Inverted: missing mappings count as errors unless -mw is given.
      arguments.MissingMappingAsError = !argsParser.HasOption("mw");
      arguments.UseKssPath = argsParser.HasOption("up");

      // State of switches held until command evaluation
      arguments.DeployProjectCommand = argsParser.HasOption("D");
      // Generate is the default command: it is set by -G or when none of -D, -G and -E is present.
      // For example, "-D" alone gives Deploy only, "-E" gives Export only, no switch gives
      // Generate only, and "-G -D" sets both.
      arguments.GenerateProjectCommand = argsParser.HasOption("G") ||
                                         (!argsParser.HasOption("D") &&
                                          !argsParser.HasOption("G") &&
                                          !argsParser.HasOption("E"));
      arguments.ExportFilesFromProjectCommand = argsParser.HasOption("E");
      return arguments;
    }

    private static void WriteArgumentlistToConsole()
    {
      Console.WriteLine(
        "ProjectGeneratorApp [-G] Barcode=<barcode> ConfigPath=<path>  " +
        "[[-D] TargetIP=<ipAddr>] " +
        "[-E [Output=<output path>] [ControllerVersion=<version>]] " +
        "[ProjectName=<projectName>] [CatalogPath=<catalogPath>] [LogPath=<logPath>] [-fs] [-fc] [-w] [-sc] [-sv] [-se] [-sy] [-up] [-h]"
        );
      Console.WriteLine("Barcode (required for G an D)         Barcode number for Cabinet");
      Console.WriteLine("ConfigPath (required)                 Path to *.ini/*.xml File for the ProjectGeneratorConsole");
      Console.WriteLine("ProjectName (optional)                Overrides the Project name created from the Barcode");
      Console.WriteLine("CatalogPath (optional)                Overrides the CatalogPath from the Ini File.");
      Console.WriteLine("LogPath (optional)                    Overrides the LogPath and Name created from the Barcode an Ini File");
      Console.WriteLine("TargetIP (optional)                   Overrides the IP-Address of the controller found in the Ini File");
      Console.WriteLine("Output (optional)                     Overrides the IP-Address of the controller found in the Ini File");
      Console.WriteLine("ControllerVersion (optional)          Overrides the firmware version of the controller");
      Console.WriteLine();
      Console.WriteLine("-G        Generate the project");
      Console.WriteLine("-D        Deploy the project to the target controller");
      Console.WriteLine("-E        Opens a project and exports generated files");
      Console.WriteLine("-fs       Force save");
      Console.WriteLine("-fc       Force catalog scan");
      Console.WriteLine("-w        Wait for key");
      Console.WriteLine("-sc       Suppress code generation");
      Console.WriteLine("-sv       Suppress project validation");
      Console.WriteLine("-se       Suppress file export");
      Console.WriteLine("-mw       Show missing mappings as warning");
      Console.WriteLine("-sy       Suppress safety configuration");
      Console.WriteLine("-up       Use the KSS path from application configuration");
      Console.WriteLine("-h        Print this information");
      Console.WriteLine();
      Console.WriteLine(
        "Example: Barcode=201101148900001200020148900 ConfigPath=KRC4swinst.ini -fs -w");
      Console.WriteLine("         Generates a project \"201101148900001200020148900.wvs\".");
      Console.WriteLine(
        "Example: -G Barcode=201101148900001200020148900 ConfigPath=KRC4swinst.ini -fs -w");
      Console.WriteLine("         Generates a project \"201101148900001200020148900.wvs\".");
      Console.WriteLine(
        "Example: -G Barcode=201101148900001200020148900 ConfigPath=KRC4swinst.ini -D  TargetIP=203.0.113.3 -fs -w");
      Console.WriteLine("         Generates a project \"201101148900001200020148900.wvs\" and deploys it to the controller with ip \"203.0.113.3\".");
      Console.WriteLine("Example:    Barcode=201101148900001200020148900 ConfigPath=KRC4swinst.ini -D  -fs -w");
      Console.WriteLine(
        "         Load the existing project \"201101148900001200020148900.wvs\" and deploys it to the controller defined in the Ini-file.");
    }

    private void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
    {
      // If no UI framework service exists, Loaded is never hooked and Main never runs.
      if (UIFramework != null) UIFramework.Loaded += UIFramework2Loaded;
    }

    /// <summary>
    /// Stores the exit code that Program.Main returns. The optional key wait comes before the UI
    /// framework is closed, so the console output stays readable.
    /// </summary>
    private void EndProgram(ProjectGeneratorExitCode exitCode)
    {
      if (exiting) return;
      exiting = true;
      Program.ReturnValue = exitCode;
      if (Program.WaitForKey)
      {
        Console.OpenStandardInput();
        Console.WriteLine("Press any key ...");
        Console.ReadKey();
      }
      UIFramework.Close();
    }

    /// <summary>
    /// Checks the parser provider before the environment, so with both missing the error names
    /// IParserProvider. Generate or deploy needs Barcode and ConfigPath, and its settings come from
    /// the "Configuration" parser. An export-only run uses an empty SettingsContract. Any other
    /// combination, such as a missing ConfigPath, ends in the final MissingArgumentOption
    /// exception.
    /// </summary>
    private IGeneratorEnvironment InitializeEnvironment(ProjectGeneratorArguments arguments)
    {
      // The service is cast to the concrete GeneratorEnvironment type, so an implementation of
      // another type also yields null and the InternalServiceMissing exception below.
      generatorEnvironment = ComponentFramework.GetService(typeof (IGeneratorEnvironment)) as GeneratorEnvironment;

      var parserProvider=ComponentFramework.GetService(typeof (IParserProvider)) as IParserProvider;

      if (parserProvider == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.ApplicationCore, ProjectGeneratorErrorCode.InternalServiceMissing, typeof(IParserProvider).Name);
      }

      if (generatorEnvironment == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.ApplicationCore, ProjectGeneratorErrorCode.InternalServiceMissing, typeof(IGeneratorEnvironment).Name);
      }
      
      // Generate or deploy takes precedence: with "-E -D" this branch is taken, and the export
      // branch is not.
      if (arguments.DeployProjectCommand || arguments.GenerateProjectCommand)
      {
        // Only null is rejected; an empty Barcode value passes this check.
        if (arguments.Barcode == null)
        {
          throw MessageHelper.CreateException(ExceptionSource.ApplicationCore, ProjectGeneratorErrorCode.MissingArgumentOption, "Barcode");
        }
        if (arguments.ConfigPath != null)
        {
          var settings = parserProvider.GetParser("Configuration").Parse<SettingsContract>(arguments.ConfigPath);
          generatorEnvironment.SetParameter(settings, arguments);
          return generatorEnvironment;
        }
      }
      else if (arguments.ExportFilesFromProjectCommand)
      {
        generatorEnvironment.SetParameter(new SettingsContract(), arguments);
        return generatorEnvironment;
      }

      throw MessageHelper.CreateException(ExceptionSource.ApplicationCore, ProjectGeneratorErrorCode.MissingArgumentOption, "ConfigPath and Settings");
    }

    private void Main(string[] argumentsString)
    {
      try
      {
        ProjectGeneratorArguments projectGeneratorArguments = ParseCommandLine(argumentsString);

        // Set before the environment is built, so errors thrown from InitializeEnvironment still
        // wait for a key in EndProgram.
        Program.WaitForKey = projectGeneratorArguments.Wait4Key;
        IGeneratorEnvironment environment = InitializeEnvironment(projectGeneratorArguments);

        bool result = Start(environment);

        // Printed after Start returns, whether it returned true or false, but not when an
        // exception is thrown.
        FluxxBanner();
        // A false result from Start, including a missing project builder, is reported as
        // ParameterError.
        EndProgram(result==true?ProjectGeneratorExitCode.Success:ProjectGeneratorExitCode.ParameterError);
      }
      catch (CommandLineArgumentException ex)
      {
        // Only this handler and the ProjectVerifyException handler request shutdown before
        // EndProgram.
        TheApplication.ShutDownRequested = true;
        Console.WriteLine("#### Error in Arguments");
        Console.WriteLine(ex.Message);
        WriteArgumentlistToConsole();
        EndProgram(ProjectGeneratorExitCode.ParameterError);
      }
      catch (ProjectVerifyException pve)
      {
        TheApplication.ShutDownRequested = true;
        // GetCurrentMethod().Name yields "Main" as the source recorded with the error.
        DebugLogger.WriteError(pve, MethodBase.GetCurrentMethod().Name);
        EndProgram(ProjectGeneratorExitCode.ProjectException);
      }
      catch (ProjectGeneratorException ex)
      {
        // The first message argument is the name passed when the exception was created, for
        // example "Barcode" or "ConfigPath and Settings".
        if (ex.Error.Code == (int)ProjectGeneratorErrorCode.MissingArgumentOption)
        {
          Console.WriteLine("#### Error in Arguments");
          Console.WriteLine("Expected Argument for {0} is not in the List", ex.Error.MessageArguments[0]);
          WriteArgumentlistToConsole();
        }
        else
        {
          DebugLogger.WriteError(ex, MethodBase.GetCurrentMethod().Name);
        }
        EndProgram(ProjectGeneratorExitCode.ParameterError);
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex, MethodBase.GetCurrentMethod().Name);
        EndProgram(ProjectGeneratorExitCode.UnhandledException);
      }
    }

    /// <summary>
    /// Returns false at once when no IProjectBuilder service is registered. The builder is disposed
    /// only if it implements IDisposable; otherwise the using statement receives null and disposes
    /// nothing. The full command line is logged before any work starts.
    /// </summary>
    private bool Start(IGeneratorEnvironment environment)
    {
      var projectBuilder= ComponentFramework.GetService(typeof (IProjectBuilder)) as IProjectBuilder;

      if (projectBuilder == null)
      {
        return false;
      }

      using (projectBuilder as IDisposable)
      {
        projectBuilder.LogLine(Environment.CommandLine);

        // Existence check can only work after system is initialized
        environment.EnsureProjectFile(ComponentFramework.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager);

        if (environment.ExportFilesFromProjectCommand)
        {
          return projectBuilder.ExportProject();
        }
        else
        {
          // The && short-circuits: DeployProject runs only after CreateProject returns true, and
          // it is called whichever of the generate and deploy switches was given.
          return ( 
                   projectBuilder.CreateProject() &&
                   projectBuilder.DeployProject()
                 );
        }
      }
    }

    private void UIFramework2Loaded(object sender, EventArgs e)
    {
      // The first element of GetCommandLineArgs is the program path, and it is passed to the
      // parser with the other arguments.
      Main(Environment.GetCommandLineArgs());
    }

    /// <summary>
    /// Log used in place of a message window: every overload writes plain text to the shared
    /// logger, and severity, tag and URI arguments are ignored.
    /// </summary>
    private class SimpleMessageLog : IMessageLog2
    {
      public SimpleMessageLog(string category)
      {
        Category = category;
      }

      private string Category { [UsedImplicitly] get; set; }

      public void FormattedMessage(string messageText, params object[] parameters)
      {
        // The text is formatted before writing, for example "Step {0} of {1}" with 2 and 5 gives
        // "Step 2 of 5"; a placeholder index beyond the parameters makes string.Format throw
        // FormatException.
        Log.Write(string.Format(messageText, parameters));
      }

      public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
      {
        Log.Write(string.Format(messageText, parameters));
      }

      public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity,
        params object[] parameters)
      {
        Log.Write(string.Format(messageText, parameters));
      }

      /// <summary>
      /// The resource identifier itself is written without being looked up, and the parameters are
      /// dropped.
      /// </summary>
      public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
      {
        Log.Write(resourceIdentifier);
      }

      public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
      {
        Log.Write(resourceIdentifier);
      }

      public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri,
        MessageSeverity severity, params object[] parameters)
      {
        Log.Write(resourceIdentifier);
      }

      /// <summary>
      /// These overloads write only the message text.
      /// </summary>
      public void Message(string messageText)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, Uri jumpUri)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, MessageSeverity severity)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, Uri jumpUri, MessageSeverity severity)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, object tag)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, object tag, Uri jumpUri)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, object tag, MessageSeverity severity)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
      {
        Log.Write(messageText);
      }

      public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
      {
        Log.Write(messageText);
      }
    }
  }
}
