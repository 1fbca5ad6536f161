/*
 * Runs a single script-executor action as a console-hosted application and turns its result into
 * the process exit code. Run stores the action, attaches an exception handler and hands the
 * command line to the ApplicationCore base class. The overridden hooks parse the arguments, pick
 * an option profile and subscribe to the UI framework's events. When the UI framework reports
 * Loaded, the stored action runs against the resolved IScriptExecutor, the UI is closed and the
 * exit code is set. When the component framework terminates, the temporary directory is deleted.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Syritia.Components;
using Syritia.UIFramework;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.OptionHandling;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using JetBrains.Annotations;

namespace WorkVisual.ScriptRunner
{
	public class ScriptRunnerApplicationCore : ApplicationCore
	{
		/// <summary>
		/// Each instance gets its own logger from the factory, typed to this class.
		/// </summary>
		private readonly ILogger logger = LoggerFactory.GetLogger<ScriptRunnerApplicationCore>();

		/// <summary>
		/// These settings go to the base constructor, so any change must be made before an instance
		/// is created.
		/// </summary>
		public static ApplicationConfiguration Configuration { get; set; } = new ApplicationConfiguration()
		{
			HideMainWindow = true,
			UseOptionProfiles = true,
			IsMultiInstanceAllowed = true,
			MainWindowConstructor = "GetMainForm",
			UiFrameworkImplType = "Syritia.ConsoleUI.ConsoleUIFramework, Syritia.StandardUIImpl",
			ConfigurationFileHandling = new ScriptRunnerConfigurationHandling()
		};

		/// <summary>
		/// Set by Run before base.Run starts and read only in OnMainLoaded; it stays null until Run
		/// is called.
		/// </summary>
		private Func<IScriptExecutor, int> actionToExecute;

		private IUIFramework2 uiFramework2;

		public ScriptRunnerApplicationCore() : base(Configuration)
		{
		}

		public string OptionProfile
		{
			get; set;
		}

		public IUIFramework2 UiFramework2
		{
			// The service is resolved lazily and cached. If the lookup yields null, nothing is
			// cached and the next access asks the provider again.
			get => this.uiFramework2 ?? (this.uiFramework2 = base.ServiceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2);
		}

		public bool WaitForKeyAfterException { get; set; }

		public void Run([NotNull] Func<IScriptExecutor, int> action)
		{
			if (action == null)
				throw new ArgumentNullException(nameof(action));

			// The action is stored first because OnMainLoaded runs it later through an event, not
			// through this call.
			this.actionToExecute = action;
			var applicationExceptionHandling = new ConsoleApplicationExceptionHandling();
			applicationExceptionHandling.HandleException += this.OnException;
			base.Run(GetCommandLineArgs(), applicationExceptionHandling);
		}

		protected override ICommandLineArguments InitializeArguments(string[] args, IExceptionHandling applicationExceptionHandling)
		{
			try
			{
				this.logger.Info("Starting work visual script runner");
				GetStartupListener()?.Initialize();

				var engine = new CommandLineEngine();
				// If mapping throws, the catch logs only the message, cleans up, sets exit code 1
				// and returns null.
				return engine.Map<ScriptRunnerApplicationCoreArguments>(args, false);
			}
			catch (Exception e)
			{
				this.logger.Error("Error while parsing the command line arguments.", e.Message);
				base.CleanUp();
				Environment.ExitCode = 1;
				return null;
			}
		}

		protected override void OnInitialized()
		{
			// Loaded starts the script run and Terminated removes the temp directory. The cast on
			// the next line throws if the provider returns another type.
			this.UiFramework2.Loaded += this.OnMainLoaded;
			var syritiaFramework = (ISyritiaComponentFramework)ServiceProvider.GetService(typeof(ISyritiaComponentFramework));
			syritiaFramework.Terminated += this.OnFramworkTerminated;
		}

		protected override OptionProfileSelection SelectOptionProfile(ICommandLineArguments arguments)
		{
			IOptionProfileSelector optionProfileSelector = base.GetOptionProfileSelector();
			var result = new OptionProfileSelection
			{
				OptionProfileSelector = optionProfileSelector
			};

			// A profile given on the command line wins over the OptionProfile property. For
			// example, with no command-line profile and OptionProfile set to "Lab", "Lab" is
			// looked up, ignoring case.
			var optionProfileToSet = string.IsNullOrWhiteSpace(arguments.OptionProfile) ? this.OptionProfile : arguments.OptionProfile;
			OptionProfile profile;
			if (!string.IsNullOrWhiteSpace(optionProfileToSet))
			{
				profile = optionProfileSelector.GetProfiles().FirstOrDefault(op => string.Equals(op.Name, optionProfileToSet, StringComparison.InvariantCultureIgnoreCase));
				if (profile == null)
				{
					var message = $"The option profile with the name {optionProfileToSet} could not be found.";
					this.logger.Error(message);
					// An unknown profile name fails startup instead of silently falling back to
					// the default.
					throw new ArgumentException(message, nameof(arguments));
				}

				this.logger.Debug($"Starting script runner with option profile '{optionProfileToSet}'");
			}
			else
			{
				// Single throws when the selector holds no default profile or more than one.
				profile = optionProfileSelector.GetProfiles().Single(op => op.IsDefault);
				this.logger.Debug("No option profile was specified. Starting script runner with default option profile.");
			}

			optionProfileSelector.SetProfile(profile);
			return result;
		}

		private static string[] GetCommandLineArgs()
		{
			var localArgs = Environment.GetCommandLineArgs();
			if (localArgs.Length > 0)
			{
				try
				{
					// Drops the executable path when it comes first. For example, [assembly
					// location, "es", "a.csx"] becomes ["es", "a.csx"]. Any other first argument
					// leaves the array unchanged.
					if (string.Equals(localArgs[0], Assembly.GetExecutingAssembly().Location, StringComparison.InvariantCultureIgnoreCase))
					{
						// starting the workvisual script runner in AF Environment the first argument is the executable.
						return localArgs.Skip(1).ToArray();
					}
				}
				catch (Exception)
				{
					// any exception should not prevent the script runner from remaining executable functional, so we ignore it
				}
			}

			return localArgs;
		}

		private static StartupTraceListener GetStartupListener()
		{
			var startupProgress = new TraceSource("StartupProgress");
			return startupProgress.Listeners.OfType<StartupTraceListener>().FirstOrDefault();
		}

		private void OnException(object sender, ExceptionHandlingEventArgs e)
		{
			if (e.Exception is ConfigurationErrorsException configurationError)
			{
				// Exception is in config file, because this file will be deleted after closing the app
				// we don't need an info for this exception.
				if (configurationError.Filename != null && configurationError.Filename.EndsWith("user.config"))
				{
					this.logger.Debug("UNHANDLED EXCEPTION", e.Exception);
					e.CreateReport = false;
					return;
				}
			}

			// Every other exception is logged as an error, and the exception report is left as it
			// is.
			this.logger.Error("UNHANDLED EXCEPTION", e.Exception);
			if (this.WaitForKeyAfterException)
			{
				// Blocks until a line is entered, so the process does not go on past the error
				// until then.
				Console.ReadLine();
			}
		}

		private void OnFramworkTerminated(object sender, EventArgs e)
		{
			// delete the temp directory:
			var tempPathProperty = typeof(ApplicationPaths).GetProperties().FirstOrDefault(x => x.Name == "TempPath");
			// If ApplicationPaths has no property named TempPath, the handler does nothing.
			if (tempPathProperty != null)
			{
				// this property is static, hence null as parameter:
				var tempDirectory = Path.Combine((string)tempPathProperty.GetValue(null));
				try
				{
					this.logger.Debug("Deleting temp directory " + tempDirectory + ".");
					// The recursive delete removes everything below the directory. Failures are
					// only logged as warnings and do not stop termination.
					Directory.Delete(tempDirectory, true);
				}
				catch (Exception ex)
				{
					this.logger.Warn("Could not delete temp directory " + tempDirectory + ".", ex);
				}
			}
		}

		private void OnMainLoaded(object sender, EventArgs e)
		{
			// The startup listener is disposed once the main window has loaded.
			GetStartupListener()?.Dispose();

			// Execute the current script.
			var executor = (IScriptExecutor)ServiceProvider.GetService(typeof(IScriptExecutor));
			if (executor == null)
				throw new ServiceNotFoundException();

			// Stays 0 only if the action returns 0.
			var result = 0;
			try
			{
				result = this.actionToExecute(executor);
			}
			catch (Exception ex)
			{
				// This should never happen. If it does, then there is most probably an error in the infrastructure.
				this.logger.Error("Unexpected error: " + ex.Message, ex);

				// set the return code to unknown error
				result = ScriptExecutorReturnCodes.UnknownExecutionError;
			}
			finally
			{
				// The finally block closes the UI and sets the exit code even when the action
				// throws, so a failed run ends with UnknownExecutionError.
				this.UiFramework2.Close();
				Environment.ExitCode = result;
			}
		}
	}
}
