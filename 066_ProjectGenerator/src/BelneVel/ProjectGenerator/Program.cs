/*
 * Runs the project generator as a console process. It lazily creates one application core from a
 * fixed configuration, runs it with the command-line arguments and a console exception handler,
 * and returns as the process exit code the value the generator component stored in ReturnValue.
 */
using System;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectGenerator
{
  internal static class Program
  {
    /// <summary>
    /// The UI framework type is given as a string and resolved at run time; only one instance may
    /// run, and the main window stays hidden.
    /// </summary>
    private static readonly ApplicationConfiguration Configuration =
      new ApplicationConfiguration
        {
          UiFrameworkImplType = "Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl",
          IsMultiInstanceAllowed = false,
          HideMainWindow = true,
          MainWindowConstructor = "GetMainForm"
        };

    private static ApplicationCore applicationCore;

    internal static ProjectGeneratorExitCode ReturnValue { get; set; }

    internal static bool WaitForKey { get; set; }

    public static ApplicationCore ApplicationCore
    {
      get { return applicationCore ?? (applicationCore = new ApplicationCore(Configuration)); }
    }

    [STAThread]
    internal static int Main(string[] args)
    {
      Program.ApplicationCore.Run(args, new ConsoleApplicationExceptionHandling());
      // Read only after Run returns; if nothing was stored, this is the enum's default value.
      return (int)ReturnValue;
    }
  }
}
