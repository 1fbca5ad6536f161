/*
 * Console entry point. It prints product info, parses the arguments and creates the logger.
 * Prerequisites go to a PrerequisitesHandler built from the strong-name, SQL CE and application
 * managers; otherwise the command-line route runs help, credential storage or project extraction.
 * Once the logger exists, every path logs the ReturnCode and returns its integer as the exit code,
 * and exceptions become UnknownError. A parsing failure returns InvalidCommandLineArguments before
 * any logger is created.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Reflection;
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Implementation;
using BelneVel.ProjectExtractor.Implementation.NetworkShareManagement;
using BelneVel.ProjectExtractor.Interfaces;
using Resources = BelneVel.ProjectExtractor.Properties.Resources;

namespace BelneVel.ProjectExtractor
{
  internal static class Program
  {
    [STAThread]
    internal static int Main(string[] args)
    {
      DisplayApplicationInfo();
      // This runs before parsing and rewrites args in place, so the parser, PrintArguments and the
      // prerequisites handler all see the rewritten form.
      HandleArgumentsOnDragFileOnTool(args);
      ProjectExtractorArguments projectExtractorArguments;

      try
      {
        projectExtractorArguments = CommandLineParser.Map(new ProjectExtractorArguments(), args, false);
      }
      catch(Exception exception)
      {
        Console.WriteLine(Resources.InvalidCommandLineArgumentsMessage + " " + exception.Message);
        return (int) ReturnCode.InvalidCommandLineArguments;
      }

      var projectExtractorLoggerCreator = new ProjectExtractorLoggerCreator(new DirectoryPathProvider(), new FileSystemAccessExtended());
      // The logger is disposed only after the return code has been logged inside this block.
      using(var logger = projectExtractorLoggerCreator.CreateLogger(projectExtractorArguments.LogDirectory, projectExtractorArguments.LogMaxFileSize))
      {
        PrintArguments(args, projectExtractorArguments, logger);

        ReturnCode returnCode;
        try
        {
          var prerequisitesHandler = CreatePrerequisitesHandler(logger);

          // Prerequisites are checked before any route, so even a help request ends in
          // prerequisite handling when they are missing.
          if(!prerequisitesHandler.ArePrerequisitesFulfilled())
          {
            logger.WriteInfo(Resources.PrerequisitesNotFulfilled);
            returnCode = prerequisitesHandler.HandlePrerequisites(args);
          }
          else
          {
            returnCode = HandleCommandLineRoute(args, projectExtractorArguments, logger);
          }
        }
        catch(Exception exception)
        {
          logger.WriteError(exception.Message.Trim());
          returnCode = ReturnCode.UnknownError;
        }

        LogReturnCode(logger, returnCode);
        return (int) returnCode;
      }
    }

    private static PrerequisitesHandler CreatePrerequisitesHandler(ILogger logger)
    {
      var strongNameValidationManager = new StrongNameValidationManager();
      var sqlCeSetupManager = new SqlCeSetupManager(logger);
      var applicationManager = new ApplicationManager();
      return new PrerequisitesHandler(logger, strongNameValidationManager, sqlCeSetupManager, applicationManager);
    }

    private static void DisplayApplicationInfo()
    {
      var applicationInfo = new ApplicationInfo();
      Console.WriteLine(applicationInfo.Company + " - " + applicationInfo.Titel + ", Version " + applicationInfo.Version + " ");
      Console.WriteLine(applicationInfo.Copyright ?? "");
      Console.WriteLine();
    }

    private static string GetDescription(Enum value)
    {
      // For a value that is not a single defined member, GetField finds no field.
      var fi = value.GetType().GetField(value.ToString());

      var attributes = ( DescriptionAttribute[] ) fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

      return attributes.Length > 0 ? attributes[0].Description : value.ToString();
    }

    private static void HandleArgumentsOnDragFileOnTool(string[] args)
    {
      // A single argument naming an existing file, as when a file is dropped onto the executable,
      // becomes a sourceProject assignment: {"C:\p\x.zip"} becomes {"sourceProject=C:\p\x.zip"}.
      if(args.Length == 1 && File.Exists(args[0]))
      {
        args[0] = "sourceProject=" + args[0];
      }
    }

    private static ReturnCode HandleCommandLineRoute(string[] args, ProjectExtractorArguments projectExtractorArguments, ProjectExtractorLogger logger)
    {
      // The checks run in order: help or no arguments first, then credential storage, then the
      // required source path.
      if(projectExtractorArguments.Help || args.Length == 0)
      {
        PrintHelp();
        return ReturnCode.Success;
      }

      if(projectExtractorArguments.StoreUserCredentials)
      {
        return StoreUserCredentials(projectExtractorArguments);
      }

      if(string.IsNullOrEmpty(projectExtractorArguments.SourceProjectPath))
      {
        return ReturnCode.MissingSourceProjectArgument;
      }

      return Run(projectExtractorArguments, logger);
    }

    private static void LogReturnCode(ILogger logger, ReturnCode returnCode)
    {
      var returnDescription = GetDescription(returnCode);
      var returnCodeInt = ( int ) returnCode;
      var text = $"Return code = {returnCodeInt} ({returnDescription}){Environment.NewLine}";

      // Numeric codes 0 and 1 are logged as info and all others as errors; e.g. RestartApplication
      // is an error line unless its value is 0 or 1.
      if(returnCodeInt == 0 || returnCodeInt == 1)
      {
        logger.WriteInfo(text);
      }
      else
      {
        logger.WriteError(text);
      }
    }

    private static void PrintArguments(string[] args, ProjectExtractorArguments projectExtractorArguments, ILogger logger)
    {
      var argumentsAsString = string.Join(" ", args);
      if(!string.IsNullOrEmpty(projectExtractorArguments.Password))
      {
        // Replace masks every occurrence of the password text in the joined line, even inside
        // other arguments: password "ab" turns "user=abc password=ab" into "user=***c
        // password=***".
        argumentsAsString = argumentsAsString.Replace(projectExtractorArguments.Password, "***");
      }

      logger.WriteInfo(string.Format(Resources.StartExecutionInfoText, argumentsAsString));
    }

    private static void PrintHelp()
    {
      Console.WriteLine();
      Console.WriteLine("ProjectExtractor.exe sourceproject=<path> [targetdir=<path>] [logdir=<path>]");
      Console.WriteLine("                      [username=<username> password=<password>]");
      Console.WriteLine("                      [usercredentialspath=<path>]");
      Console.WriteLine("                      [-noprojectdirectory] [-clearexistingsubdirectory]");
      Console.WriteLine("                      [-createcontrollersubdirectory] [logmaxfilesize=<number>]");
      Console.WriteLine(" OR ");
      Console.WriteLine("ProjectExtractor.exe -storeusercredentials [usercredentialspath=<path>]");
      Console.WriteLine();
      CommandLineParser.PrintHelp<ProjectExtractorArguments>(Resources.ResourceManager);
      Console.WriteLine();
    }

    private static ReturnCode Run(ProjectExtractorArguments projectExtractorArguments, ILogger logger)
    {
      // Each run builds a fresh framework through the initializer, using the credentials path as
      // the user config.
      var projectExtractorComponent = ProjectExtractorComponentInitializer.InitializeProjectExtractorComponent(projectExtractorArguments.UserCredentialsPath);

      var networkShareAccessData = projectExtractorComponent.SyritiaConfigurationService.ReadConfiguration(NetworkShareAccessData.Section) as NetworkShareAccessData;
      using(var networkShareConnector = new ConnectNetworkShare(logger, projectExtractorComponent.NetworkAccessWrapper))
      {
        // The share connection is attempted before the source path is examined, and the using
        // block disposes the connector on every return.
        networkShareConnector.Connect(projectExtractorArguments, networkShareAccessData);

        // GetAttributes throws for a missing path; Main catches that and reports UnknownError.
        var sourcePathAttributes = File.GetAttributes(projectExtractorArguments.SourceProjectPath);
        if(sourcePathAttributes.HasFlag(FileAttributes.Directory))
        {
          return ReturnCode.SourceProjectPathIsADirectory;
        }

        return projectExtractorComponent.Extractor.ExtractProject(projectExtractorArguments);
      }
    }

    private static ReturnCode StoreUserCredentials(ProjectExtractorArguments projectExtractorArguments)
    {
      var projectExtractorComponent = ProjectExtractorComponentInitializer.InitializeProjectExtractorComponent(projectExtractorArguments.UserCredentialsPath);

      projectExtractorComponent.UserCredentialsManager.StoreUserCredentials();

      // The framework is terminated right after the credentials are stored, before Success is
      // returned.
      projectExtractorComponent.ComponentFramework.Terminate();

      return ReturnCode.Success;
    }
  }
}
