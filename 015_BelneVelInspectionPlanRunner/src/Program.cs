/*
 * Command-line entry point that runs a batch of inspection plans and returns its result as the
 * process exit code. Main fixes the culture, rewrites the slash shortcuts in place, parses the
 * named parameters and has EnvironmentValidator build the RunnerParameters. ExecuteApplication
 * then builds the component framework, runs the batch through the runner component and deletes the
 * project copy folder. Each stage that fails writes an error, usually prints the help text, and
 * returns its own code: -1 or a ReturnCode value.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionPlanRunner.DataContracts;
using BelneVel.InspectionPlanRunner.Implementation;
using MassInspectionPlanExecution = BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution;

namespace BelneVel.InspectionPlanRunner
{
  public static class Program
  {
    /// <summary>
    /// Replacement text for the /r, /e and /p shortcuts. It is written in the same name=value form
    /// as the named parameters defined in TryParseCommandLine.
    /// </summary>
    private static readonly string FilterMode = "regularExpressionMode=True";
    /// <summary>
    /// Shared by every static method here, so all messages go through one logger.
    /// </summary>
    private static readonly IInspectionLogger ProgramLogger = new Logger();
    private static readonly string SearchModeExpert = "searchMode=Expert";
    private static readonly string SearchModeProjectsInRootFolder = "searchMode=Projects In Root Folder";

    [STAThread]
    public static int Main(string[] args)
    {
      // Runs before any parsing or formatting, so the rest of the run formats with en-US.
      SetCulture();

      try
      {
        // Has to come before TryParseCommandLine because it replaces the shortcuts inside args
        // itself, and the parser then reads the replaced values.
        ParseExtraParameterOptions(args);
      }
      catch (ArgumentException ex)
      {
        WriteError("Invalid Command Line Argument. " + Environment.NewLine + ex.Message);
        WriteHelp();
        return (int) MassInspectionPlanExecution.ReturnCode.FatalErrorInvalidRunnerArguments;
      }

      CommandLineArgumentParser parser = new CommandLineArgumentParser();
      int parseResult; 
      // A false result covers both the help request, which exits with 0, and a parse error, which
      // exits with -1, so parseResult is returned unchanged.
      if (!TryParseCommandLine(parser, args, out parseResult))
      {
        return parseResult;
      }
      Console.WriteLine("Command Line Arguments parsed");
      RunnerParameters runnerParameters;
      try
      {
        runnerParameters = EnvironmentValidator.CreateRunnerParameters(parser);
      }
      catch (Exception exception)
      {
        WriteError("Invalid runner parameters. " + exception.Message);
        WriteHelp();
        // Returns -1 here, not a ReturnCode value.
        return -1;
      }
      Console.WriteLine("Runner parameters validated");

      try
      {
        MassInspectionPlanExecution.ReturnCode returnCode = ExecuteApplication(runnerParameters);
        //visible on command line
        Thread.Sleep(3000);
        return (int)returnCode;
      }
      catch (Exception exception)
      {
        WriteError("Unforeseen errors while runner execution." + Environment.NewLine + exception.Message);
        return (int) MassInspectionPlanExecution.ReturnCode.FatalError;
      }
    }

    /// <summary>
    /// Creates an initialized component framework
    /// <para>This method is not forced to return fully initialized component framework. 
    /// The initialization capability depends on the read result from the config file.</para>
    /// </summary>
    /// <param name="runnerParameters">
    ///   The runner parameters.
    /// </param>
    /// <param name="fileSystemAccess">
    ///   The file system access.
    /// </param>
    /// <returns>
    ///   The initialized component framework or null if the framework could not be created, merged or initialized without errors.
    /// </returns>
    internal static Syritia.Components.ISyritiaComponentFramework CreateInitializedComponentFramework(
      [NotNull] RunnerParameters runnerParameters,
      [NotNull] IFileSystemAccess fileSystemAccess)
    {
      // Runs five steps in order: build the preparation info, prepare the config files, create the
      // framework from the two config paths, merge if needed, and initialize. Every failed step
      // writes the same error and returns null. Exceptions are caught and also end in null, so
      // callers only need to check for null.
      ProgramLogger.WriteInfo("Initialization of the component framework.");
      try
      {
        ApplicationInitializer applicationInitializer = new ApplicationInitializer();
        ConfigFilesPreparer configFilesPreparer = new ConfigFilesPreparer();

        ConfigFilesPreparationInfo configFilesPreparationInfo =
          applicationInitializer.CreateInitializedConfigFilesPreparationInfo(runnerParameters, ProgramLogger);
        if (configFilesPreparationInfo == null)
        {
          ProgramLogger.WriteError(
            "Component framework could not be created and initialized without errors.");
          return null;
        }

        // PrepareConfigFiles sets this flag, and it decides whether MergeConfigFiles runs once the
        // framework exists.
        bool mergeRequired;
        if (!applicationInitializer.PrepareConfigFiles(configFilesPreparationInfo, configFilesPreparer,
          fileSystemAccess, ProgramLogger, out mergeRequired))
        {
          ProgramLogger.WriteError(
            "Component framework could not be created and initialized without errors.");
          return null;
        }

        Syritia.Components.SyritiaComponentFramework result = applicationInitializer.CreateComponentFramework(
          configFilesPreparationInfo.InspectionPlanRunnerConfigFileFullPath,
          configFilesPreparationInfo.UserConfigFileFullPath,
          ProgramLogger);
        if (result == null)
        {
          ProgramLogger.WriteError(
            "Component framework could not be created and initialized without errors.");
          return null;
        }
        // When no merge is required, the && skips MergeConfigFiles entirely.
        if (mergeRequired && !applicationInitializer.MergeConfigFiles(result, ProgramLogger))
        {
          ProgramLogger.WriteError(
            "Component framework could not be created and initialized without errors.");
          return null;
        }
        if (!applicationInitializer.InitializeComponentFramework(result,
          configFilesPreparationInfo.InspectionFunctionsFolder, ProgramLogger))
        {
          ProgramLogger.WriteError(
            "Component framework could not be created and initialized without errors.");
          return null;
        }
        ProgramLogger.WriteInfo("Initialized component framework has been created.");
        return result;
      }
      catch (Exception exception)
      {
        ProgramLogger.WriteError(exception, "Component framework could not be created and initialized without errors.");
      }
      return null;
    }

    private static void CleanupFiles(string projectCopyFolderPath, IFileSystemAccess fileSystemAccess)
    {
      // A null or empty path skips deletion, so there is nothing to clean up when no copy folder
      // was given.
      if(String.IsNullOrEmpty(projectCopyFolderPath) == false)
      {
        fileSystemAccess.DeleteDirectoryFailSafe(projectCopyFolderPath, false);
      }
    }

    private static MassInspectionPlanExecution.ReturnCode ExecuteApplication(RunnerParameters runnerParameters)
    {
      FileSystemAccess fileSystemAccess = new FileSystemAccess();
      Syritia.Components.ISyritiaComponentFramework syritiaComponentFramework =
        CreateInitializedComponentFramework(runnerParameters, fileSystemAccess);
      // This return comes before the try block, so the cleanup in finally does not run on this
      // path.
      if (syritiaComponentFramework == null)
      {
        return MassInspectionPlanExecution.ReturnCode.FatalErrorInitializationFailed;
      }

      WriteCommandLineArgumentsToLog(runnerParameters);
      // The cast sits outside the try, so a component of another type throws InvalidCastException
      // into Main's catch, which returns FatalError. A null component casts to null and fails in
      // the try instead, where finally still runs cleanup.
      InspectionPlanRunnerComponent inspectionPlanRunnerComponent =
        (InspectionPlanRunnerComponent)syritiaComponentFramework.GetComponent(
          "BelneVel.InspectionPlanRunner.InspectionPlanRunnerComponent");

      try
      {
        // The "as" cast gives null when the service is not a progress reporter, and that null is
        // passed on to Run.
        IBatchExecutorProgressReporter progressReporter =
          inspectionPlanRunnerComponent.GetService(typeof(IBatchExecutorProgressReporter)) as
            IBatchExecutorProgressReporter;
        ExecutionResult executionResult = inspectionPlanRunnerComponent.BatchExecutionRunner.Run(runnerParameters,
          progressReporter);
        return executionResult.ReturnCode;
      }
      catch (Exception exception)
      {
        WriteError("Unforeseen errors while runner execution." + Environment.NewLine + exception.Message);
        return MassInspectionPlanExecution.ReturnCode.FatalError;
      }
      finally
      {
        // Runs whether Run returns or throws. The ?? hands CleanupFiles an empty string, which it
        // skips.
        CleanupFiles(runnerParameters.ProjectCopyFolderPath ?? string.Empty, fileSystemAccess);
      }
    }

    /// <summary>
    /// Parses additional options that are not part of the <see cref="CommandLineArgumentParser"/>
    /// Note: The additional options are replaced by proper (named) parameter options.
    /// </summary>
    /// <param name="arguments">
    /// The arguments.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// If the parameter <paramref name="arguments"/> is null.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// If an argument can not be inteprted.
    /// </exception>
    private static void ParseExtraParameterOptions(string[] arguments)
    {
      if (arguments == null)
      {
        throw new ArgumentNullException("arguments");
      }

      // Only arguments that contain a slash anywhere are checked. Any of them that is not exactly
      // /e, /p or /r in any case reaches the default branch and throws, including a value such as
      // "reportFolder=C:/out". For example, "/E" is lowercased to "/e" and replaced with
      // "searchMode=Expert".
      for (int i = 0; i < arguments.Length; i++)
      {
        if (arguments[i].Contains(@"/") == false)
        {
          continue;
        }

        switch (arguments[i].ToLowerInvariant())
        {
          case "/e":
            arguments[i] = SearchModeExpert;
            break;
          case "/p":
            arguments[i] = SearchModeProjectsInRootFolder;
            break;
          case "/r":
            arguments[i] = FilterMode;
            break;
          default:
            {
              throw new ArgumentException("Unhandled argument: " + arguments[i] + " ");
            }
        }
      }
    }

    private static void SetCulture()
    {
      // Sets both the formatting culture and the UI culture of the current thread only.
      System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
      System.Threading.Thread.CurrentThread.CurrentCulture = culture;
      System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
    }

    /// <summary>
    /// Parses the command line.
    /// </summary>
    /// <param name="parser">
    /// The parser.
    /// </param>
    /// <param name="args">
    /// The args.
    /// </param>
    /// <param name="parseResult">
    /// The parse result.
    /// </param>
    /// <returns>
    /// A value indicating whether the parse was successful.
    /// </returns>
    private static bool TryParseCommandLine(CommandLineArgumentParser parser, string[] args, out int parseResult)
    {
      try
      {
        for (int i = 0; i < args.Length; i++)
        {
          // Removes every double quote from each argument in place before parsing, so an argument
          // 'a"b' reaches the parser as 'ab'.
          args[i] = args[i].Replace("\"", string.Empty);
        }
        // Defines the twelve named parameters, each with the type its value must have.
        parser.DefineNamedParameter("inspectionPlanPath", typeof (string));
        parser.DefineNamedParameter("functionFolder", typeof (string));
        parser.DefineNamedParameter("reportFolder", typeof (string));
        parser.DefineNamedParameter("projectCopyFolderPath", typeof(string));
        parser.DefineNamedParameter("projectFolderRootPath", typeof (string));
        parser.DefineNamedParameter("functionMaxDuration", typeof(int));
				parser.DefineNamedParameter("configurationMergeFolder", typeof (string));
        parser.DefineNamedParameter("searchMode", typeof(string));
        parser.DefineNamedParameter("searchParameter", typeof(string));
        parser.DefineNamedParameter("createRobotInfo", typeof(bool));
        parser.DefineNamedParameter("createRobotInfoOnly", typeof(bool));
        parser.DefineNamedParameter("regularExpressionMode", typeof(bool));
        parser.Parse(args, false);
       
        // When help is asked for, the help text is printed and false is returned with code 0, so
        // Main exits successfully without running anything.
        if (parser.HasOption("help") || (parser.HasOption("h")))
        {
          Console.WriteLine(String.Empty);
          Console.WriteLine("Help:");
          Console.WriteLine(String.Empty);

          WriteHelp();

          parseResult = 0;

          return false;
        }
      }
      catch (CommandLineArgumentException exception)
      {
        WriteError(exception.Message);
        WriteHelp();

        parseResult = -1;
        return false;
      }

      parseResult = 0;
      return true;
    }

    /// <summary>
    /// Writes the Plan Runner command line arguments to log.
    /// </summary>
    /// <param name="runnerParameters">The runner parameters.</param>
    private static void WriteCommandLineArgumentsToLog(RunnerParameters runnerParameters)
    {
      ProgramLogger.WriteInfo("Used command line arguments:");
      // A null or empty plan path means the plans stored in each project are used, and the log
      // says so instead of printing an empty path.
      if (String.IsNullOrEmpty(runnerParameters.InspectionPlanFilePath))
      {
        ProgramLogger.WriteInfo("No inspection plan is specified. The project internal inspection plans are used.");
      }
      else
      {
        ProgramLogger.WriteInfo("Inspection plan path: {0}".FormatInvariant(runnerParameters.InspectionPlanFilePath));
      }

      ProgramLogger.WriteInfo("Function folder path: {0}".FormatInvariant(runnerParameters.FunctionFolderPath));
      ProgramLogger.WriteInfo("Report folder path: {0}".FormatInvariant(runnerParameters.ReportFolderPath));
      ProgramLogger.WriteInfo("Project folder path: {0}".FormatInvariant(runnerParameters.ProjectFolderPath));
			ProgramLogger.WriteInfo("Configuration merge folder path: {0}".FormatInvariant(runnerParameters.ConfigurationMergeFolder));
      ProgramLogger.WriteInfo("Max step execution duration: {0}"
        .FormatInvariant(runnerParameters.MaxExecutionDuration));
      ProgramLogger.WriteInfo("Create robot info: {0}"
        .FormatInvariant(runnerParameters.CreateRobotInfo));
      ProgramLogger.WriteInfo("Create robot info only: {0}"
        .FormatInvariant(runnerParameters.CreateRobotInfoOnly));
    }

    /// <summary>
    /// Writes the error message to the log.
    /// </summary>
    /// <param name="errorMessage">
    /// The error message.
    /// </param>
    private static void WriteError(string errorMessage)
    {
      // Frames the message between dashed lines and ends with an empty line, so it stands out in
      // the log output.
      ProgramLogger.WriteError("An error occurred:");
      ProgramLogger.WriteError("----------------------------------------------------------------------------");
      ProgramLogger.WriteError(errorMessage);
      ProgramLogger.WriteError("----------------------------------------------------------------------------");
      ProgramLogger.WriteError(string.Empty);
    }

    private static void WriteHelp()
    {
      // The help text is an embedded resource. If the stream is null, for example because the
      // resource name does not match, nothing is printed and no error is raised.
      using (Stream helpStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BelneVel.InspectionPlanRunner.HelpText.txt"))
      {
        if (helpStream == null)
        {
          return;
        }

        using (StreamReader reader = new StreamReader(helpStream))
        {
          // Reads until ReadLine returns null at the end of the stream, writing each line to the
          // console as it is read.
          string nextLine = reader.ReadLine();
          while (nextLine != null)
          {
            Console.WriteLine(nextLine);

            nextLine = reader.ReadLine();
          }
        }
      }
    }
  }
}
