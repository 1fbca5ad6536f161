/*
 * Runs many BackupManager processes in parallel, one per controller row of a CSV file. Main checks
 * prerequisites, allows only one running instance and parses the command line into the static
 * commandLine field. Inside a protocol scope it then runs a one-off setup job before the parallel
 * backup. DoParallelBackup turns each parsed row into a JobRequest and feeds it to a JobPool kept
 * in the static jobPool field, whose event handlers log progress and, on failure, put retries back
 * into that same pool. A ParallelBackupException becomes the process exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.JobPool;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Reflection;
using BelneVel.ParallelBackup.Implementation;

namespace BelneVel.ParallelBackup
{
	/// <summary>
	/// Command line application to for commanding many parallel backup jobs of BackupManager.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Console logger; the job handlers below write through the same "ParallelBackupConsole"
		/// name with the static DebugLogger.Write.
		/// </summary>
		private static readonly DebugLogger ConsoleLogger = new DebugLogger("ParallelBackupConsole", 1, TraceEventType.Verbose,
			"Parallel Backup", 1);
		/// <summary>
		/// Shared with the event handlers, which read MinimumDelay and RetryCount from it; Main
		/// assigns it before any job is started.
		/// </summary>
		private static CsVConverterParameter commandLine;
		/// <summary>
		/// Holds the pool only while DoParallelBackup runs, so that OnJobExited can add retries to
		/// it; it is cleared afterwards.
		/// </summary>
		private static JobPool jobPool;

		/// <summary>The main entry point for the application.</summary>
		/// <param name="args">The command line arguments.</param>
		/// <returns>0 if application returns successfully, otherwise a non-zero error code.</returns>
		public static int Main(string[] args)
		{
			DisplayApplicationInfo();
			var prerequisites = new ParallelBackupPrerequisites();
			// The install argument bypasses everything else, including the single-instance check,
			// and ends with 0.
			if (args.Any(a => prerequisites.InstallPrerequisitesArgument.Equals(a, StringComparison.InvariantCultureIgnoreCase)))
			{
				prerequisites.InstallPrerequisites();
				return 0;
			}

			// Unmet prerequisites also end with 0, not with an error code.
			if (!prerequisites.EnsureFulfilledPrerequisites())
			{
				return 0;
			}

			try
			{
				// The finally below runs on every path out of this try, this early return
				// included.
				if (!SingletonApp.IsFirstInstance())
				{
					System.Console.WriteLine(
						$"Another instance of {SingletonApp.ApplicationName} is still running!");
					return (int)ParallelBackupResult.AlreadyRunning;
				}

				try
				{
					commandLine = BackupParameterReader.ParseCommandLine(args);
					if ((commandLine == null) || commandLine.Help)
					{
						BackupParameterReader.DisplayHelp();
						return 0;
					}
				}
				catch (CommandLineArgumentException exception)
				{
					ConsoleLogger.WriteError($"Command line error: {exception.Message}");
					BackupParameterReader.DisplayHelp();
					return (int)ParallelBackupResult.ParameterError;
				}

				// DoSetup returns before DoParallelBackup starts, and both run inside the protocol
				// scope opened on LogPath.
				using (new ParallelBackupProtocol(commandLine.LogPath, false))
				{
					DoSetup();
					DoParallelBackup();
				}

				return 0;
			}
			catch (ParallelBackupException exception)
			{
				ConsoleLogger.WriteError(exception.Message);
				return (int)exception.Result;
			}
			finally
			{
				SingletonApp.Terminate();
			}
		}

		private static void DisplayApplicationInfo()
		{
			var applicationInfo = new ApplicationInfo();
			System.Console.WriteLine(
				$"{applicationInfo.Company} - {applicationInfo.Titel} - {applicationInfo.Description}, Version {applicationInfo.Version} ");
			System.Console.WriteLine(applicationInfo.Copyright ?? string.Empty);
			System.Console.WriteLine();
		}

		private static void DoParallelBackup()
		{
			var stopwatch = Stopwatch.StartNew();
			ParallelBackupProtocol.WriteInfo("Start ParallelBackup.");

			var count = 0;
			if (!File.Exists(commandLine.CsvFile))
			{
				throw new ParallelBackupException(ParallelBackupResult.FileNotFound,
					$"The CSV file  \"{commandLine.CsvFile}\" does not exist!");
			}

			if (!File.Exists(commandLine.BackupManagerFile))
			{
				throw new ParallelBackupException(ParallelBackupResult.FileNotFound,
					$"The BackupManager executable \"{commandLine.BackupManagerFile}\" does not exist!");
			}

			// FileShare.ReadWrite allows the CSV to be opened while another program still has it
			// open for writing.
			using (var reader = new StreamReader(
				new FileStream(commandLine.CsvFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				IEnumerable<JobRequest> requests;
				try
				{
					// Select is lazy: rows are parsed and converted only during the foreach below,
					// which must stay inside this using because the reader is disposed at its end.
					// This try therefore catches only what the call itself throws while it
					// resolves header column names.
					requests = BackupParameterReader
					.ParseBackupParameter(reader, commandLine)
						.Select(bp =>
							new JobRequest
							{
								Arguments = bp.ToCmdJobString(),
								JobId = bp.JobId,
								ProcessPath = commandLine.BackupManagerFile
							});
				}
				catch (InvalidDataException exception)
				{
					throw new ParallelBackupException(ParallelBackupResult.InvalidData, exception.Message);
				}

				// The pool is kept in the static field so that OnJobExited can queue retries into
				// it.
				using (jobPool = new JobPool(commandLine.MaxJobs, true))
				{
					jobPool.JobExited += OnJobExited;
					jobPool.JobStarted += OnJobStarted;
					jobPool.JobProgress += OnJobProgress;
					jobPool.JobMessage += OnJobMessage;
					jobPool.JobTimeout += OnJobTimeout;

					foreach (var jobRequest in requests)
					{
						// count includes only the initial requests; retries that OnJobExited adds
						// are not counted.
						count++;
						jobPool.Add(jobRequest);
					}

					jobPool.WaitAll(TimeSpan.FromMinutes(10));
				}

				jobPool = null;
			}

			if (ParallelBackupProtocol.ErrorCount > 0)
			{
				ParallelBackupProtocol.WriteError(
					$"End {count} jobs with {ParallelBackupProtocol.ErrorCount} errors! Total time is {FormatTimeSpan(stopwatch.Elapsed)} (hh:mm:ss.fff).");
			}
			else
			{
				ParallelBackupProtocol.WriteInfo(
					$"End {count} jobs successfully. Total time is {FormatTimeSpan(stopwatch.Elapsed)} (hh:mm:ss.fff).");
			}
		}

		private static void DoSetup()
		{
			if (!File.Exists(commandLine.BackupManagerFile))
			{
				throw new ParallelBackupException(ParallelBackupResult.FileNotFound,
					$"The BackupManager executable \"{commandLine.BackupManagerFile}\" does not exist! Please check commandline arguments."
				);
			}

			var request =
				new JobRequest
				{
					Arguments = "Setup",
					JobId = "setup",
					ProcessPath = commandLine.BackupManagerFile
				};

			// A separate local pool of size one, which hides the static field of the same name, so
			// no handlers are attached and the setup job gets neither retries nor event logging.
			using (var jobPool = new JobPool(1, true))
			{
				jobPool.Add(request);
				jobPool.WaitForExit(10000);
			}
		}

		private static string FormatTimeSpan(TimeSpan span)
		{
			// Example: 1 h 2 min 3 s 4 ms is written as 1:02:03.004.
			return span.Hours.ToString("#0") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00") + "." +
				span.Milliseconds.ToString("000");
		}

		/// <summary>
		/// Exit code 0 counts as success; any other code asks the request for a retry built from
		/// MinimumDelay and RetryCount, and the failure is logged as an error only when no retry is
		/// returned. For the message, the numeric code is also mapped to BackupExitCodes, or to
		/// Unknown when the enum does not define that value.
		/// </summary>
		private static void OnJobExited(object sender, JobEventArgs e)
		{
			var exitTimeInSeconds = (e.Job.ExitTime - e.Job.StartTime).TotalSeconds;
			var exitCode = BackupExitCodes.Unknown;
			if (Enum.IsDefined(typeof(BackupExitCodes), e.Job.ExitCode))
			{
				exitCode = (BackupExitCodes)e.Job.ExitCode;
			}

			if (e.Job.ExitCode == 0)
			{
				ParallelBackupProtocol.WriteInfo(
					e.Job.Request.Retries == 0
						? $"{e.Job.Request.JobId}: successfully completed in {exitTimeInSeconds:#0.### seconds}."
						: $"{e.Job.Request.JobId}: successfully completed with the {e.Job.Request.Retries} retry in {exitTimeInSeconds:#0.### seconds}.");
			}
			else
			{
				var retry = e.Job.Request.GetRetry(TimeSpan.FromSeconds(commandLine.MinimumDelay), commandLine.RetryCount);
				if (retry != null)
				{
					jobPool.Add(retry);
				}
				else
				{
					ParallelBackupProtocol.WriteError(
						$"{e.Job.Request.JobId}: completed after {exitTimeInSeconds:#0.### seconds} with ExitCode: {e.Job.ExitCode} - {exitCode} after {e.Job.Request.Retries} retries.");
				}
			}
		}

		/// <summary>
		/// Error messages appear in dark red and all other messages in dark cyan.
		/// </summary>
		private static void OnJobMessage(object sender, JobMessageArgs e)
		{
			DebugLogger.Write("ParallelBackupConsole", $"{e.Job.Request.JobId}: {e.Message}",
				1, e.EventType, string.Empty,
				new Dictionary<string, object>
				{
					["ConsoleColor"] =
						(e.EventType == TraceEventType.Error ? ConsoleColor.DarkRed : ConsoleColor.DarkCyan)
				});
		}

		private static void OnJobProgress(object sender, JobProgressEventArgs e)
		{
			DebugLogger.Write("ParallelBackupConsole",
				$"{e.Job.Request.JobId}: progress {(e.Progress.Percentage)}% {(e.Progress.Info)}.",
				1, TraceEventType.Verbose,
				nameof(JobProgressEventArgs.Progress), new Dictionary<string, object> { ["ConsoleColor"] = ConsoleColor.DarkGreen });
		}

		private static void OnJobStarted(object sender, JobEventArgs e)
		{
			DebugLogger.Write("ParallelBackupConsole", $"{e.Job.Request.JobId}: started.",
				1, TraceEventType.Verbose,
				"StartProgress", new Dictionary<string, object> { ["ConsoleColor"] = ConsoleColor.Green });
		}

		private static void OnJobTimeout(object sender, JobEventArgs e)
		{
			var exitTimeInSeconds = (e.Job.ExitTime - e.Job.StartTime).TotalSeconds;

			ParallelBackupProtocol.WriteError(
				$"{e.Job.Request.JobId}: completed on timeout in {exitTimeInSeconds:#0.### seconds}");
		}
	}
}
