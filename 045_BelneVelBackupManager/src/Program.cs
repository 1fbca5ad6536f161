/*
 * Command-line entry point for the backup, restore, init, setup and help actions against a
 * controller reached by IP address. Main may first relaunch itself under the LandaliaUser account,
 * then checks prerequisites and builds the component framework. It stores the backup service,
 * facade factory and credential provider in static fields that the Do* helpers use. The parsed
 * configuration picks the action, and each catch block maps a failure to a CommandLineResult that
 * becomes the exit code. The finally block releases the per-IP token in startupToken and closes
 * the log into a folder chosen by LogFileHelper from freshly fetched device info.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using Syritia.Components;
using BelneVel.AFApplicationCore.Prerequisites;
using BelneVel.BackupManager.ProcessUtils;
using BelneVel.BackupManagerService;
using BelneVel.BackupManagerService.Configuration;
using BelneVel.BackupManagerService.Enums;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Implementation;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Common.Configuration;
using BelneVel.BackupManager.Configuration;
using BelneVel.BackupManager.Implementation;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Reflection;
using BelneVel.CoreUtil.IO.Internal;
using BelneVel.CoreUtil.JobPool;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;
using Polly;
using ProgressInfo = BelneVel.BackupManagerService.ProgressInfo;

namespace BelneVel.BackupManager
{
	internal class Program
	{
		/// <summary>
		/// Grants one startup token per IP address in DoBackup; Main releases it in finally, and
		/// the Setup action calls Reset.
		/// </summary>
		private static readonly IProcessInspector ProcessInspector = new ProcessInspector();
		/// <summary>
		/// Stays Guid.Empty unless DoBackup acquires a token, so after restore, init, help or an
		/// early failure the finally block releases Guid.Empty.
		/// </summary>
		private static Guid startupToken = Guid.Empty;

		/// <summary>
		/// These fields are set only by InitializeApplication through GetService with "as", so an
		/// unresolved service stays null. Main checks three of them, and credentialProvider is used
		/// only when KrcAdmin is given.
		/// </summary>
		private static IBackupManagerService backupManagerService;
		private static ICredentialProvider credentialProvider;
		private static IFacadeFactory facadeFactory;
		private static IFileSystemAccess fileSystemAccess;

		/// <summary>
		/// On a controller, when not already running as LandaliaUser, relaunches this exe with the
		/// same arguments under that account, waits for it and exits with its exit code. This call
		/// never returns in that case. If the exe path cannot be resolved, the run goes on under
		/// the current account.
		/// </summary>
		private static void EnsureElevatedExecution(string[] args)
		{
			LogHelper.WriteVerbose($"ApplicationEnvironment.Current.InstallationType {ApplicationEnvironment.Current.InstallationType}");
			var currentUser = UserSessions.GetUserSessionForCurrentProcess().UserName;
			LogHelper.WriteVerbose($"UserSessions.GetUserSessionForCurrentProcess().UserName {currentUser}");
			// Relaunches only when a controller installation is present and the process user is
			// not LandaliaUser, so a copy already running as LandaliaUser carries on here.
			if (ApplicationEnvironment.Current.InstallationType != KRCInstallationType.NoKRCInstalled && currentUser != "LandaliaUser")
			{
				var fullExeName = Process.GetCurrentProcess().MainModule?.FileName;
				if (string.IsNullOrEmpty(fullExeName))
				{
					LogHelper.WriteWarning("Cannot resolve executable from current process. Continue unelevated execution.");
					return;
				}
				LogHelper.WriteInfo($"Elevate {fullExeName} to run as LandaliaUser");
				// The starter joins args with single spaces, so an argument containing spaces
				// reaches the child split unless it carries its own quotes.
				var starter = new LandaliaUserProcessStarter(fullExeName, args, true);
				var process = starter.Start();
				// Waits until the relaunched process has exited, however long the backup takes.
				process.WaitForExit();
				// Environment.Exit ends the parent here, so none of the prerequisite, parsing or
				// logging steps run in it.
				Environment.Exit(process.ExitCode);
			}
		}

		/// <summary>
		/// In normal mode log files are stored directly in TemporaryLogfileDirectory until backup is finished.
		/// In case of silent mode log files are stored first in a subdirectory of TemporaryLogfileDirectory specified by command line parameters and then in backup directories.
		/// </summary>
		/// <value>
		/// The temporary logfiles path.
		/// </value>
		private static string TemporaryLogFilesPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData ),@"BelneVel GmbH\BackupManager\Logfiles");

		public static int Main(string[] args) {
		

			// Must come first, because a parent that relaunches never reaches the prerequisite
			// check or the action itself.
			EnsureElevatedExecution(args);
			var prerequisites = new BackupManagerPrerequisitesCheck();
			// The install switch is matched case-insensitively anywhere in args, and it skips
			// everything else with exit code 0.
			if (args.Any(a => prerequisites.InstallPrerequisitesArgument.Equals(a, StringComparison.InvariantCultureIgnoreCase)))
			{
				prerequisites.InstallPrerequisites();
				return 0;
			}
			// Unfulfilled prerequisites also return 0, the same code as the install path.
			if (!prerequisites.EnsureFulfilledPrerequisites()) {
				return 0;
			}

			SetMinimalWindowWidth(100);

		
			// With no arguments, help is shown and 1 is returned before any service is initialized
			// or any log is created.
			if (args.Length == 0) {
				ParseCommandLineHelper.DisplayHelp();
				return 1;
			}

			CommandLineResult backupManagerResult = CommandLineResult.Success;
			// Created before the try block, so the finally block and the code after it have a
			// configuration even when parsing throws.
			BackupManagerConfiguration commandLineConfig = new BackupManagerConfiguration(true);

			try {
				InitializeApplication();

				// Returns 256 when any of the three required services did not resolve; the finally
				// block still runs.
				if(backupManagerService == null || facadeFactory == null || fileSystemAccess == null)
					return 256;

				commandLineConfig = ParseCommandLineHelper.ParseCommandLine(args, ApplicationEnvironment.Current);

				// Setup resets the process inspector and returns before the log is created, yet
				// the finally block still releases the token and closes the log.
				if (commandLineConfig.ActionType == ActionType.Setup)
				{
					ProcessInspector.Reset();
					return (int)CommandLineResult.Success;
				}

				DisplayApplicationInfo(commandLineConfig);

				// DoDisplayHelp waits for a key itself, and this return skips the second
				// WaitForKey after the finally block.
				if (commandLineConfig.ActionType == ActionType.DisplayHelp) {
					DoDisplayHelp(commandLineConfig);
					return (int)CommandLineResult.Success;
				} 

				LogHelper.RemoveExistingListeners = commandLineConfig.Silent;
				// format string is always the same, so we can later on easilly find a logfile with ip by using the pattern \d\d\d\.\d\d\d\.\d\d\d\.\d\d\d@
				var commandLineLogFileName =
					$"{(string.IsNullOrEmpty(commandLineConfig.IpAddress) ? "BackupManager.log" : commandLineConfig.IpAddress)}@{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}.log"; 
				LogHelper.CreateLog(TemporaryLogFilesPath, overwriteExistingFile: false, logFileName: commandLineLogFileName);
				if (commandLineConfig.Silent) {
					// Only silent runs subscribe, so only they print progress as serialized
					// ProgressMessage lines.
					backupManagerService.ProgressChanged += OnProgressChanged;
				}

				// Null when no IpAddress was given; a lookup that keeps failing throws
				// OnlineServiceFaultException to the catch below.
				var deviceInfo = GetDeviceInfo(commandLineConfig);

				if (!string.IsNullOrEmpty(commandLineConfig.KrcAdmin))
				{
					// Credentials are attached for this device only when KrcAdmin is non-empty.
					credentialProvider.SetCredentials(deviceInfo, new NetworkCredential(commandLineConfig.KrcAdmin, commandLineConfig.KrcPassword));
				}

				var krcBackupConfiguration = backupManagerService.LoadConfiguration(deviceInfo, facadeFactory);

				switch (commandLineConfig.ActionType) {
					case ActionType.Backup: {
						// Backup is the only action whose configuration is built with deviceInfo.
						DoBackup(ConfigurationProvider.CreateBackupConfiguration(commandLineConfig, krcBackupConfiguration, deviceInfo));
						break;
					}
					case ActionType.Restore:
						{
							// Restore without a controller installation is refused; the
							// BackupException is caught below and, since its error is not
							// RunningBackupManagerIPAddress, it yields BackupRestoreError.
							if (ApplicationEnvironment.Current.InstallationType == KRCInstallationType.NoKRCInstalled)
							{
								LogHelper.WriteError($"The command {commandLineConfig.ActionType} is only valid on a Krc.");
								throw new BackupException(BackupManagerError.NoRestoreTarget, commandLineConfig.ActionType.ToString());
							}
							DoRestore(ConfigurationProvider.CreateRestoreConfiguration(commandLineConfig, krcBackupConfiguration));
							break;
						}
					case ActionType.Init: {
						// Init also receives a second, separate parse of the raw args from
						// CommandLineParser.
						DoInit(ConfigurationProvider.CreateInitConfiguration(commandLineConfig, krcBackupConfiguration, CommandLineParser.Parse<BackupManagerConfiguration>(args, true)));
						break;
					}
				}
			} catch(BackupOnlineServiceException bose)
			{
				// BackupStartOnKrcDenied gets a credentials message; any other online error logs
				// the inner exception's message, which may be null.
				if(bose.BackupManagerError == BackupManagerError.BackupStartOnKrcDenied)
					LogHelper.WriteError("Access denied: Invalid or missing credentials (KrcAdmin/KrcPassword) for secure KRC access");
				else
					LogHelper.WriteError("Unknown online error during Backup/Restore: {0}", bose.InnerException?.Message);
				backupManagerResult = CommandLineResult.OnlineError;
			} catch (OnlineServiceFaultException online) {
				LogHelper.WriteError("Online error during Backup/Restore: {0}", online.InnerException?.Message);
				backupManagerResult = CommandLineResult.OnlineError;
			} catch (CommandLineArgumentException ex) {
				// Shows the parameter string captured by ParseCommandLineHelper when there is one,
				// otherwise the whole process command line, and then prints help.
				if (!string.IsNullOrWhiteSpace(ParseCommandLineHelper.ParameterString)) {
					LogHelper.WriteError("Invalid command line argument '" + ex.Message + "', in " + ParseCommandLineHelper.ParameterString);
				} else {
					LogHelper.WriteError("Invalid command line argument '" + ex.Message + "', in " + Environment.CommandLine);
				}

				backupManagerResult = CommandLineResult.InvalidCommandLineArguments;

				ParseCommandLineHelper.DisplayHelp();
			} catch (BackupAggregateException aggregateException) {
				// Each non-null inner exception of the flattened aggregate is logged and marks the
				// run as BackupRestoreError.
				aggregateException.Flatten().Handle(ex => {
					if (ex != null) {
						MessageInfo mi = MessageHelper.CreateErrorInfo(ExceptionSource.BackupJob, ex);
						LogHelper.WriteError("Error during Backup/Restore: {0}", mi);
						backupManagerResult = CommandLineResult.BackupRestoreError;
						return true;
					}
					return false;
				});
			} catch (BackupException ex) {
				// Only RunningBackupManagerIPAddress gets its own exit code; every other
				// BackupException becomes BackupRestoreError with no log line here.
				if (ex.BackupManagerError == BackupManagerError.RunningBackupManagerIPAddress)
				{
					backupManagerResult = CommandLineResult.ProcessForIpAlreadyInProgress;
					LogHelper.WriteError("Backupmanager has been cancelled. Reason: The process for the same IP Address is running.");
				} else
				{
					backupManagerResult = CommandLineResult.BackupRestoreError;
				}
			} catch (Exception ex) {
				// No formating of messages, because these are unhandled exception
				Console.WriteLine(ex.ToString());
				// Catch-all that writes the full exception to both console and log and ends with
				// UnhandledException.
				LogHelper.WriteError(ex.ToString());
				backupManagerResult = CommandLineResult.UnhandledException;
			} finally {
#pragma warning disable PS010 // Meaningful logging is mandatory.
				// Runs on every path out of the try block, including the early returns for 256,
				// Setup and help.
				ProcessInspector.ReleaseStartupToken(startupToken);
#pragma warning restore PS010 // Meaningful logging is mandatory.
				LogHelper.WriteInfo("Backupmanager finished");

				
				// Queries device info again for the log folder. An online fault becomes null
				// there, which makes CalculateCustomLogPath return null; DefaultLogPath goes along
				// as the second argument.
				LogHelper.CloseLog(LogFileHelper.CalculateCustomLogPath(GetDeviceInfoFailSave(commandLineConfig), commandLineConfig, backupManagerResult), commandLineConfig.DefaultLogPath); // close log to have all data
			}
			// The greeting, the key wait and the error text all run after the log has been closed.
			if (backupManagerResult == CommandLineResult.Success)
				DisplayGreetings(commandLineConfig);

			WaitForKey(commandLineConfig);

			if (backupManagerResult != CommandLineResult.Success)
				Console.Error.WriteLine($"End with error: {backupManagerResult}");


			// The enum value becomes the process exit code.
			return (int) backupManagerResult;
		}



		protected Program(){
		}

		private static void DisplayApplicationInfo(BackupManagerConfiguration commandLineConfig)
		{
			if (!commandLineConfig.Silent) {
				var appInfo = new ApplicationInfo();
				Console.WriteLine(appInfo.Company + " - " + appInfo.Titel + " - " + appInfo.Description + ", Version " + appInfo.Version + " ");
				Console.WriteLine(appInfo.Copyright ?? "");
			}
		}

		private static void DisplayGreetings(BackupManagerConfiguration commandLineConfig) {
			if (commandLineConfig.Silent) {
				return;
			}
			Console.WriteLine(@"__________               __            ");
			Console.WriteLine(@"\______   \____    ____ |  | ____ ________           ");
			Console.WriteLine(@" |    |  _|__  \ _/ ___\|  |/ /  |  \____ \   ______ ");
			Console.WriteLine(@" |    |   \/ __ \\  \___|    <|  |  /  |_> > /_____/ ");
			Console.WriteLine(@" |______  (____  /\___  >__|_ \____/|   __/          ");
			Console.WriteLine(@"  /     \/_____\/  ___\/_____\/  ___|__|___________  ");
			Console.WriteLine(@" /  \ /  \\__  \  /    \\__  \  / ___\_/ __ \_  __ \ ");
			Console.WriteLine(@"/    Y    \/ __ \|   |  \/ __ \/ /_/  >  ___/|  | \/ ");
			Console.WriteLine(@"\____|__  (____  /___|  (____  |___  / \___  >__|    ");
			Console.WriteLine(@"        \/     \/     \/     \/_____/      \/      ");
			Console.WriteLine(string.Empty);
		}

		/// <summary>
		/// A Guid.Empty token aborts with RunningBackupManagerIPAddress. The token is kept in the
		/// static field so that Main's finally block can release it even when Backup throws.
		/// </summary>
		private static void DoBackup(IBackupConfiguration configuration) {

			if ((startupToken = ProcessInspector.AcquireStartupToken(configuration.IpAddress)) == Guid.Empty)
			{
				throw new BackupPermissionException(BackupManagerError.RunningBackupManagerIPAddress);
			}
			
			LogHelper.WriteInfo("Start Backupmanager: {0}", ParseCommandLineHelper.ParameterString);

			backupManagerService.Backup(configuration);
		}

		private static void DoDisplayHelp(BackupManagerConfiguration commandLineConfig) {
			ParseCommandLineHelper.DisplayHelp();
			WaitForKey(commandLineConfig);
		}

		/// <summary>
		/// Only saves the built configuration, and no startup token is acquired.
		/// </summary>
		private static void DoInit(IBackupConfiguration configuration) {
			backupManagerService.SaveConfiguration(configuration);
		}

		/// <summary>
		/// Unlike DoBackup, restore acquires no startup token.
		/// </summary>
		private static void DoRestore(IBackupConfiguration configuration) {
			LogHelper.WriteInfo("Start Backupmanager: {0}", ParseCommandLineHelper.ParameterString);
			backupManagerService.Restore(configuration);
		}

		/// <summary>
		/// Returns null without an IpAddress or a facade factory. Polly's Retry(3) runs the lookup
		/// up to four times on OnlineServiceFaultException, creating and disposing a fresh facade
		/// on each attempt. The last fault propagates, and other exception types are not retried.
		/// </summary>
		private static FullDeviceInfo GetDeviceInfo(BackupManagerConfiguration commandLineConfig)
		{
			FullDeviceInfo deviceInfo = null;
			if (!string.IsNullOrEmpty(commandLineConfig.IpAddress) && facadeFactory != null) {
				Policy.Handle<OnlineServiceFaultException>().Retry(3).Execute(() => {
					var deviceInfoFacade = facadeFactory;
					using (IDeviceInfoFacade client = deviceInfoFacade.GetDeviceInfoFacade(new DeviceInfo() { BaseAddress = commandLineConfig.IpAddress })) {
						deviceInfo = client.GetDeviceInfo();
					}
				});
			}
			return deviceInfo;
		}
		/// <summary>
		/// Only OnlineServiceFaultException becomes null; any other exception from the lookup still
		/// leaves this method, which Main calls inside its finally block.
		/// </summary>
		private static FullDeviceInfo GetDeviceInfoFailSave(BackupManagerConfiguration commandLineConfig)
		{
			//    try to get DeviceInfo, if there is an Exception ignore it! It will cause errors elsewhere.
			try {
				return GetDeviceInfo(commandLineConfig);
			} catch (OnlineServiceFaultException) {
				return null;
			}
		}

		/// <summary>
		/// Builds the framework with the current UI culture and registers it with the
		/// unexpected-exception handler before Init.
		/// </summary>
		private static void InitializeApplication() {
			var componentFramework = new SyritiaComponentFramework {
				UICulture = CultureInfo.CurrentUICulture
			};

			UnexpectedExceptionHandling exceptionHandling = new UnexpectedExceptionHandling();
			exceptionHandling.AnnounceComponentFramework(componentFramework);


			// initialize component model and environment
			try {
				componentFramework.Init();
			} catch (ConfigurationErrorsException ex) {
				// A user config error is recovered once by deleting the named file and calling
				// Init again. Any other configuration error, or a second failure, propagates to
				// Main's catch-all.
				if (!UnexpectedExceptionHandling.IsUserConfigException(ex)) {
					// rethrow
					throw;
				}
				LogHelper.WriteError("File \"{0}\" will be deleted.", ex.Filename);
				File.Delete(ex.Filename);
				componentFramework.Init();
			}

			exceptionHandling.InitCompleted = true;

			backupManagerService = componentFramework.GetService(typeof(BelneVel.BackupManagerService.IBackupManagerService)) as IBackupManagerService;
			fileSystemAccess = new FileSystemAccess();
			facadeFactory = componentFramework.GetService(typeof(IFacadeFactory)) as IFacadeFactory;

			credentialProvider = componentFramework.GetService(typeof(ICredentialProvider)) as ICredentialProvider;
		}

		/// <summary>
		/// Casts UserState to ProgressInfo and prints one serialized ProgressMessage per event. The
		/// message holds the percentage and either the activity or "ERROR activity -&gt; message"
		/// when an exception is attached.
		/// </summary>
		private static void OnProgressChanged(object sender, ProgressChangedEventArgs e) {
			ProgressInfo info = (ProgressInfo)e.UserState;
			Console.WriteLine(DataContractSerializerHelper.SerializeToString<ProgressMessage>(new ProgressMessage(e.ProgressPercentage) { Info = info.Exception != null ? string.Format("ERROR {0} -> {1}", info.BackupActivity, info.Exception.Message) : string.Format("{0}", info.BackupActivity) }));
		}

		/// <summary>
		/// Only widens the window and buffer, never shrinks them, and any console exception is
		/// ignored so startup goes on.
		/// </summary>
		private static void SetMinimalWindowWidth(int windowWidth) {
			try {
				if (Console.WindowWidth < windowWidth) {
					Console.WindowWidth = windowWidth;
				}
				if (Console.BufferWidth < windowWidth) {
					Console.BufferWidth = windowWidth;
				}
			} catch {
			}
		}

		/// <summary>
		/// Waits only when WaitForKey is set and the run is not silent, so silent runs never block
		/// on input.
		/// </summary>
		private static void WaitForKey(BackupManagerConfiguration backupManagerConfiguration) {

			if (backupManagerConfiguration.WaitForKey && !backupManagerConfiguration.Silent) {
				Console.WriteLine("Press any key ...");
				Console.ReadKey();
			}
		}
	}
}
