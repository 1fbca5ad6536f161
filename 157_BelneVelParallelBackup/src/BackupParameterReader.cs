/*
 * Turns the command line into a CsVConverterParameter, and then a CSV text into one
 * BackupJobParameter per usable row. ParseCommandLine comes first: it rejects conflicting options,
 * maps the rest onto defaults and switches HasHeader on when any column name is given.
 * ParseBackupParameter then reads that object to decide whether the first row is a header, which
 * column holds each value, and which command-line fallback fills a column that is absent. Column
 * names are resolved to indexes once, when the method is called, while the rows themselves are
 * read lazily through a LINQ query. DisplayHelp only prints usage text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.Parser;
using BelneVel.ParallelBackup.Implementation;

namespace BelneVel.ParallelBackup
{
	/// <summary>
	/// Reader for backup job parameters.
	/// </summary>
	public class BackupParameterReader
	{
		/// <summary>
		/// Parses the backup parameters.
		/// </summary>
		/// <param name="reader">Reader to service backup parameters.</param>
		/// <param name="parameter">Configuration parameter.</param>
		/// <returns>Backup job parameter.</returns>
		/// <exception cref="InvalidDataException">One or more column number are not integers.</exception>
		public static IEnumerable<BackupJobParameter> ParseBackupParameter(
			TextReader reader,
			CsVConverterParameter parameter)
		{
			// Start from the configured indexes; -1 marks a column with no fixed position, which a
			// header name below may fill in or which leads to a fallback value.
			var kopPathIndex = parameter.KopPathColumnIndex;
			var projectPathIndex = parameter.ProjectPathColumnIndex;
			var ipAddressIndex = parameter.IpAddressColumnIndex;
			var jobIdIndex = parameter.JobIDColumnIndex;
			var userIndex = parameter.UserColumnIndex;
			var passwordIndex = parameter.PasswordColumnIndex;
			var krcAdminIndex = parameter.KrcAdminColumnIndex;
			var krcPasswordIndex = parameter.KrcPasswordColumnIndex;
			// Stays -1 without a header, and the row filter below reads -1 as "accept rows of any
			// width".
			var headerFieldCount = -1;

			IEnumerable<IList<string>> tailLines;
			if (parameter.HasHeader)
			{
				// Fields are split on the configured delimiter, with the double quote as the
				// quoting character; the first row becomes the header and the remaining rows
				// become the tail.
				var csv = CsvParser.ParseHeadAndTail(reader, parameter.Delimiter, '"');
				headerFieldCount = csv.Header.Count;
				// These lookups run as soon as the method is called, not when the rows are
				// enumerated, so an unknown column name throws InvalidDataException straight out
				// of this call, where DoParallelBackup in Program catches it.
				ipAddressIndex = SetColumnIndex(ipAddressIndex, csv.Header, parameter.IpAddressColumnName, parameter.CsvFile);
				projectPathIndex = SetColumnIndex(projectPathIndex, csv.Header, parameter.ProjectPathColumnName, parameter.CsvFile);
				kopPathIndex = SetColumnIndex(kopPathIndex, csv.Header, parameter.KopPathColumnName, parameter.CsvFile);
				jobIdIndex = SetColumnIndex(jobIdIndex, csv.Header, parameter.JobIDColumnName, parameter.CsvFile);
				userIndex = SetColumnIndex(userIndex, csv.Header, parameter.UserColumnName, parameter.CsvFile);
				passwordIndex = SetColumnIndex(passwordIndex, csv.Header, parameter.PasswordColumnName, parameter.CsvFile);
				krcAdminIndex = SetColumnIndex(krcAdminIndex, csv.Header, parameter.KrcAdminColumnName, parameter.CsvFile);
				krcPasswordIndex = SetColumnIndex(krcPasswordIndex, csv.Header, parameter.KrcPasswordColumnName, parameter.CsvFile);
				
				tailLines = csv.Tail;
			}
			else
			{
				// Without a header every row is data, so any column used must already be given as
				// a numeric position.
				tailLines = CsvParser.Parse(reader, parameter.Delimiter, '"');
			}

			// The query is deferred: no row is touched until the caller enumerates the result, so
			// the reader must still be open then. With a header, a row whose field count differs
			// from the header is skipped, for example 3 fields under a 4-column header. A row
			// whose IP field does not parse as an IP address, such as a blank or a title line, is
			// skipped as well.
			var result = from fields in tailLines
						 where fields.Count == headerFieldCount || headerFieldCount == -1
						 let ip = fields[ipAddressIndex]
						 where IPAddress.TryParse(ip, out var _)
						 select new BackupJobParameter(parameter)
						 {
							 IPAddress = ip,
							 ProjectPath = (projectPathIndex > -1) ? fields[projectPathIndex] : parameter.ProjectPath,
							 KopPath = (kopPathIndex > -1) ? fields[kopPathIndex] : parameter.KopPath,
							 JobId = (jobIdIndex > -1) ? fields[jobIdIndex] : "job@" + ip,
							 User = (userIndex > -1) ? fields[userIndex] : parameter.User,
							 Password = (passwordIndex > -1) ? fields[passwordIndex] : parameter.Password,
							 KrcAdmin = (krcAdminIndex > -1) ? fields[krcAdminIndex] : parameter.KrcAdmin,
							 KrcPassword = (krcPasswordIndex > -1) ? fields[krcPasswordIndex] : parameter.KrcPassword
						 };
			return result;
		}

		/// <summary>
		/// An index other than -1 is returned as it is, without a check against the header; only an
		/// index of -1 leads to a search for the name in the header by plain string equality.
		/// Example: with header [Name, IP, Kop] and name "IP", the result is 1. A blank name with
		/// index -1 returns -1, meaning no column, while a non-blank name that is not found throws.
		/// </summary>
		private static int SetColumnIndex(int defaultIndex, IList<string> header, string columnName, string csvFile)
		{
			var columnIndex = (defaultIndex == -1) ? header.IndexOf(columnName) : defaultIndex;
			// The test uses the resolved index, so a name that comes with an explicit index is
			// never compared against the header.
			if (!string.IsNullOrWhiteSpace(columnName) && columnIndex == -1)
			{
				throw new InvalidDataException($"The CSV file \"{csvFile}\" contains no column named \"{columnName}\"!");
			}

			return columnIndex;
		}

		/// <summary>
		/// Parse the command line.
		/// </summary>
		/// <param name="args">Arguments of <see cref="Program.Main(string[])"/>.</param>
		/// <returns>The converter parameter.</returns>
		/// <exception cref="CommandLineArgumentException">One or more argument has an invalid argument.</exception>
		public static CsVConverterParameter ParseCommandLine(string[] args)
		{
			// These defaults are set before mapping, so the command line can still replace the ';'
			// delimiter and the BackupManager location.
			var result = new CsVConverterParameter
			{
				Delimiter = ';',
				BackupManagerFile = @".\BackupManager\BackupManager.exe"
			};
			// The arguments come back keyed by CsVConverterParameter property names, which is why
			// every lookup here and in CheckParameterPlausibility uses nameof.
			var arguments = CommandLineParser.Parse<CsVConverterParameter>(args, true);
			// A help request returns null instead of a parameter object; Main treats null as the
			// signal to print help and exit with 0.
			if (arguments.ContainsKey(nameof(CsVConverterParameter.Help)))
			{
				// ReSharper disable once AssignNullToNotNullAttribute
				return null;
			}

			// This runs on the raw argument keys before Map, so it sees which options were
			// actually typed rather than values already filled in from defaults.
			CheckParameterPlausibility(arguments);
			result = CommandLineParser.Map(result, arguments);

			var columnNames = new[]
			{
				result.IpAddressColumnName,
				result.KopPathColumnName,
				result.ProjectPathColumnName,
				result.JobIDColumnName,
			    result.PasswordColumnName,
			    result.UserColumnName,
			    result.KrcAdminColumnName,
				result.KrcPasswordColumnName
			};
			// Naming any column implies that the CSV has a header row, because names can only be
			// resolved against one; the |= keeps an explicitly requested header when only indexes
			// are used.
			result.HasHeader |= columnNames.Any(s => !string.IsNullOrEmpty(s));
			return result;
		}

		/// <summary>
		/// Display help text.
		/// </summary>
		public static void DisplayHelp()
		{
			// This is console output only; the defaults quoted in the text, such as MaxJobs 5 or
			// HistoryCount 10, are not applied by this method.
			System.Console.WriteLine(
				"Parallel Backup for many controllers defined by a text file.");
			System.Console.WriteLine();
			System.Console.WriteLine("Usage:");
			System.Console.WriteLine();
			System.Console.WriteLine("ParallelBackup.exe  -h |");
			System.Console.WriteLine(
				"     CsvFile=<path> [MaxJobs=<number>] [LogPath=<path>] [HistoryCount=<number>]");
			System.Console.WriteLine(
				"     [RetryCount=<number>] [MinimumDelay=<seconds>]");
			System.Console.WriteLine(
				"     [Delimiter=<character>]");
			System.Console.WriteLine("     (IpAddressColumnIndex=<number> | IpAddressColumnName=<name>)");
			System.Console.WriteLine("     [JobIDColumnIndex=<number> | JobIDColumnName=<name>]");
			System.Console.WriteLine(
				"     (KopPathColumnIndex=<number> | KopPathColumnName=<name> | KopPath=<path>)");
			System.Console.WriteLine(
				"     (ProjectPathColumnIndex=<number> | ProjectPathColumnName=<name> | ProjectPath=<path>)");
			System.Console.WriteLine(
				"     [(UserColumnIndex=<number> | UserColumnName=<name> | User=<user>)");
			System.Console.WriteLine(
				"     (PasswordColumnIndex=<number> | PasswordColumnName=<name> | Password=<pwd>)]");
			System.Console.WriteLine(
				"     [(KrcAdminColumnIndex=<number> | KrcAdminColumnName=<name> | KrcAdmin=<ka>)");
			System.Console.WriteLine(
				"     (KrcPasswordColumnIndex=<number> | KrcPasswordColumnName=<name> | KrcPassword=<kpwd>)]");
			System.Console.WriteLine("     [BackupManagerFile=<path>]");
			// ToCmdJobString emits -sh, -ao, -so and -sr on the BackupManager command line from
			// SuppressHistory, OnlySaveActiveProject, SuppressOptions and SuppressRdcData.
			System.Console.WriteLine("     [-sh] [-ao] [-so] [-sr]");
			System.Console.WriteLine();
			System.Console.WriteLine(" -h|-?|-Help" +
				"                                   Print this help.");
			System.Console.WriteLine();
			System.Console.WriteLine("Parameters:");
			System.Console.WriteLine(" CsvFile | CSV | csv" +
				"                           Path to CSV file with the parameters for parallel backup.");
			System.Console.WriteLine(" [MaxJobs] (optional)" +
				"                          Number of maximum parallel backup jobs, default = 5.");
			System.Console.WriteLine(" [LogPath] (optional)" +
				"                          Folder/Filepath for creating parallel backup logfile. If not defined the application startup path will be used.");
			System.Console.WriteLine(" Delimiter (optional)" +
				"                          The column delimiter in the CsVFile. Default is ';'");
			System.Console.WriteLine();
			System.Console.WriteLine(" IpAddressColumnIndex | ipIndex | ii" +
				"           The IpAddress column index defines the column of the IP address definition in the CSV-file. Do not use together with IpAddressColumnName.");
			System.Console.WriteLine(" IpAddressColumnName | ipName | in" +
				"             The IpAddress column name defines the name of column of the IP address definition in the CSV-file. Do not use together with IpAddressColumnIndex.");
			System.Console.WriteLine();
			System.Console.WriteLine(" JobIDColumnIndex | jobIndex | ji" +
				"              The job ID column index defines the column of the job ID. Do not use together with JobIDColumnName.");
			System.Console.WriteLine(" JobIDColumnName | jobName | jn" +
				"                The job ID column name defines the name of column of the job ID. Do not use together with JobIDColumnIndex.");
			System.Console.WriteLine();
			System.Console.WriteLine(" KopPathColumnIndex | kopIndex | ki" +
				"            The kop path index defines the column of the kop storage directory. Do not use together with KopPathColumnName or KopPath.");
			System.Console.WriteLine(" KopPathColumnName | kopName | kn" +
				"              The kop path column name defines the name of column of the kop storage directory. Do not use together with KopPath or KopPathColumnIndex.");
			System.Console.WriteLine(" KopPath | kopPath | kp" +
				"                        The KopPath defines the kop storage directory independent of the CSV file. Do not use together with KopPathColumnName or KopPathColumnIndex.");
			System.Console.WriteLine("                                               can contain the following keywords: '%RobName%, %SerialNum%, %CtrlName%, %CellName%, %IpAddress%'");
			System.Console.WriteLine();
			System.Console.WriteLine(" ProjectPathColumnIndex | projectIndex | pi" +
				"    The project path index defines the column of the kop storage directory. Do not use together with ProjectPath or ProjectPathColumnName.");
			System.Console.WriteLine(" ProjectPathColumnName | projectName | pn" +
				"      The project path column name defines the the name of the column of the project storage directory. Do not us together with ProjectPathColumnIndex or ProjectPath.");
			System.Console.WriteLine(" ProjectPath | projectPath | pp" +
				"                The ProjectPath defines the storage directory for projects independent of the CSV file. Do not use together with ProjectPathColumnIndex or ProjectPathColumnName.");
			System.Console.WriteLine("                                               can contain the following keywords: '%RobName%, %SerialNum%, %CtrlName%, %CellName%, %IpAddress%'");
			System.Console.WriteLine();
			System.Console.WriteLine(" [UserColumnIndex | userIndex | ui]" +
				"            The user column index defines the column of the user name. Do not use together with User or UserColumnName.");
			System.Console.WriteLine(" [UserColumnName | userName | un]" +
				"              The user column name defines the the name of the column of the user name. Do not us together with User or UserColumnIndex.");
			System.Console.WriteLine(" [User | user | usr]" +
				"                           The user name for authentication for destination directory access. Do not us together with UserColumnName or UserColumnIndex. Use the user name definition always together with a password definition.");
			System.Console.WriteLine(" [PasswordColumnIndex | pwdIndex | pwdi]" +
				"       The password is always expected to be encrypted. Do not use together with PasswordColumnName or Password.");
			System.Console.WriteLine(" [PasswordColumnName | pwdName | pwdn]" +
				"         The password is always expected to be encrypted. Do not use together with PasswordColumnIndex or Password.");
			System.Console.WriteLine(" [Password | password | pwd]" +
				"                   The password for authentication for destination directory access. The password may be crypted.  Do not use together with PasswordColumnName or PasswordColumnIndex. Use the password definition always together with a user name definition.");
			System.Console.WriteLine();
			System.Console.WriteLine(" [KrcAdminColumnIndex | kaIndex | kai]" +
				"         The krc admin column index defines the column of the krc admin. Do not use together with KrcAdmin or KrcAdminColumnName.");
			System.Console.WriteLine(" [KrcAdminColumnName | kaName | kan]" +
				"           The krc admin column name defines the the name of the column of the krc admin. Do not us together with KrcAdmin or KrcAdminColumnIndex.");
			System.Console.WriteLine(" [KrcAdmin | ka]" +
				"                               The user name for KRC remote access authentication. Do not us together with KrcAdminColumnIndex or KrcAdminColumnName. Use the user name definition always together with a krc password definition.");
			System.Console.WriteLine(" [KrcPasswordColumnIndex | kpwdIndex | kpwdi]" +
				"  The password is expected not to be encrypted. Do not use together with KrcPasswordColumnName or KrcPassword.");
			System.Console.WriteLine(" [KrcPasswordColumnName | kpwdName | kpwdn]" +
				"    The password is expected not to be encrypted. Do not use together with KrcPasswordColumnIndex or KrcPassword.");
			System.Console.WriteLine(" [KrcPassword | kpwd]" +
				"                          The password for KRC remote access authentication. Do not use together with KrcPasswordColumnName or KrcPasswordColumnIndex. Use the password definition always together with a krc admin definition.");
			System.Console.WriteLine();
			System.Console.WriteLine(" [HistoryCount] (optional)" +
				"                     Count of stored projects in the history (default = 10).");
			System.Console.WriteLine(" [RetryCount] (optional)" +
				"                       The number of retries after failure. After a failure the same request will be queued again until the number of retries achieve the RetryCount. (default = 0).");
			System.Console.WriteLine(" [MinimumDelay] (optional)" +
				"                     The minimum delay in seconds before restart after failure. (default = 0).");
			System.Console.WriteLine(" [BackupManagerFile | bm] (optional)" +
				"           Path to the BackupManager executable (default = .\\BackupManager\\BackupManager.exe).");
			System.Console.WriteLine();
			System.Console.WriteLine("Options:");
			System.Console.WriteLine(" -ao (optional)                                Save active project only, no base and initial project");
			System.Console.WriteLine(" -sh (optional)                                The Program will create no history on this run");
			System.Console.WriteLine(" -so (optional)                                Suppress backup options");
			System.Console.WriteLine(" -sr (optional)                                Suppress backup RDC data");
		}

		/// <summary>
		/// Rejects option combinations before they are mapped. For IP address, job id, kop path,
		/// project path, password and user, a column may be chosen by name or by index but not
		/// both, and User and Password must be given together. Each failure throws
		/// CommandLineArgumentException, which Main reports before it prints help and returns
		/// ParameterError.
		/// </summary>
		private static void CheckParameterPlausibility(IDictionary<string, string> arguments)
		{
			if (arguments.ContainsKey(nameof(CsVConverterParameter.IpAddressColumnName)) &&
				arguments.ContainsKey(nameof(CsVConverterParameter.IpAddressColumnIndex)))
			{
				throw new CommandLineArgumentException(
					$"Do not use \"{nameof(CsVConverterParameter.IpAddressColumnIndex)}\" together with \"{nameof(CsVConverterParameter.IpAddressColumnName)}\"");
			}

			if (arguments.ContainsKey(nameof(CsVConverterParameter.JobIDColumnName)) &&
				arguments.ContainsKey(nameof(CsVConverterParameter.JobIDColumnIndex)))
			{
				throw new CommandLineArgumentException(
					$"Do not use \"{nameof(CsVConverterParameter.JobIDColumnIndex)}\" together with \"{nameof(CsVConverterParameter.JobIDColumnName)}\"");
			}

			if (arguments.ContainsKey(nameof(CsVConverterParameter.KopPathColumnName)) &&
				arguments.ContainsKey(nameof(CsVConverterParameter.KopPathColumnIndex)))
			{
				throw new CommandLineArgumentException(
					$"Do not use \"{nameof(CsVConverterParameter.KopPathColumnIndex)}\" together with \"{nameof(CsVConverterParameter.KopPathColumnName)}\"");
			}

			if (arguments.ContainsKey(nameof(CsVConverterParameter.ProjectPathColumnName)) &&
				arguments.ContainsKey(nameof(CsVConverterParameter.ProjectPathColumnIndex)))
			{
				throw new CommandLineArgumentException(
					$"Do not use \"{nameof(CsVConverterParameter.ProjectPathColumnIndex)}\" together with \"{nameof(CsVConverterParameter.ProjectPathColumnName)}\"");
			}

			// The two halves form an exclusive or: the check fails when exactly one of User and
			// Password is present. ToCmdJobString adds credentials only when both are non-blank,
			// so without this check a lone user or a lone password would be dropped without
			// notice.
			if ((arguments.ContainsKey(nameof(CsVConverterParameter.User)) &&
				!arguments.ContainsKey(nameof(CsVConverterParameter.Password))) || 
				(!arguments.ContainsKey(nameof(CsVConverterParameter.User)) &&
					arguments.ContainsKey(nameof(CsVConverterParameter.Password))))
			{
				throw new CommandLineArgumentException(
					$"Use \"{nameof(CsVConverterParameter.User)}\" always together with \"{nameof(CsVConverterParameter.Password)}\"");
			}

			if (arguments.ContainsKey(nameof(CsVConverterParameter.PasswordColumnName)) &&
				arguments.ContainsKey(nameof(CsVConverterParameter.PasswordColumnIndex)))
			{
				throw new CommandLineArgumentException(
					$"Do not use \"{nameof(CsVConverterParameter.PasswordColumnIndex)}\" together with \"{nameof(CsVConverterParameter.PasswordColumnName)}\"");
			}

			if (arguments.ContainsKey(nameof(CsVConverterParameter.UserColumnName)) &&
				arguments.ContainsKey(nameof(CsVConverterParameter.UserColumnIndex)))
			{
				throw new CommandLineArgumentException(
					$"Do not use \"{nameof(CsVConverterParameter.UserColumnIndex)}\" together with \"{nameof(CsVConverterParameter.UserColumnName)}\"");
			}
		}
	}
}
