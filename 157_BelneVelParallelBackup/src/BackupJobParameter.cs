using System;
using System.IO;
using System.Reflection;
using System.Text;
using BelneVel.ParallelBackup.Implementation;

namespace BelneVel.ParallelBackup
{
	/// <summary>
	/// Stores parameters for one backup job.
	/// </summary>
	public class BackupJobParameter
	{
		private readonly CsVConverterParameter parameter;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parameter">Configuration parameter.</param>
		public BackupJobParameter(CsVConverterParameter parameter)
		{
			this.parameter = parameter;
		}

		/// <summary>IP address of remote controller.</summary>
		public string IPAddress { get; set; }

		/// <summary>Identification name for the backup process.</summary>
		public string JobId { get; set; }

		/// <summary>Remote directory where the kop will be copied.</summary>
		public string KopPath { get; set; }

		/// <summary>Administrator user name for KRC controller.</summary>
		public string KrcAdmin { get; set; }

		/// <summary>Administrator password for KRC controller.</summary>
		public string KrcPassword { get; set; }

		/// <summary>Password for source and destination directory.</summary>
		public string Password { get; set; }
		
		/// <summary>Remote directory where the project zip file will be copied.</summary>
		public string ProjectPath { get; set; }

		/// <summary>User name for source and destination directory.</summary>
		public string User { get; set; }
		
		/// <summary>
		/// Generate a string for the backup manager arguments.
		/// </summary>
		/// <returns>String which can be used as argument for command for BackupManager executable.</returns>
		public string ToCmdJobString()
		{
			var args = new StringBuilder($"B IPAddress={IPAddress} KopFileStorageDirectory={QuoteArgument(KopPath)} ProjectBackupDirectory={QuoteArgument(ProjectPath)}");
			var assembly = Assembly.GetEntryAssembly();
			// When the entry assembly is null the log path falls back to the relative directory .\
			// instead.
			var logPath = (assembly != null)
				? Path.Combine(Path.GetDirectoryName(assembly.Location), "ErrorLogs")
				: ".\\";
			args.Append($" DefaultLogPath={QuoteArgument(logPath)}");
			// -sh replaces HistoryCount; the two are never passed together.
			args.Append(parameter.SuppressHistory ? " -sh" : $" HistoryCount={parameter.HistoryCount}");
			// Credentials are sent only when both name and password are non-blank; a single half
			// is dropped without warning.
			if (!string.IsNullOrWhiteSpace(User) && !string.IsNullOrWhiteSpace(Password))
			{
				args.Append($" User={QuoteArgument(User)} Password={QuoteArgument(Password)}");
			}

			if (!string.IsNullOrWhiteSpace(KrcAdmin) && !string.IsNullOrWhiteSpace(KrcPassword))
			{
				args.Append($" KrcAdmin={QuoteArgument(KrcAdmin)} KrcPassword={QuoteArgument(KrcPassword)}");
			}

			if (parameter.OnlySaveActiveProject)
			{
				args.Append(" -ao");
			}

			if (parameter.SuppressOptions)
			{
				args.Append(" -so");
			}

			if (parameter.SuppressRdcData)
			{
				args.Append(" -sr");
			}

			// -silent is always appended last.
			args.Append(" -silent");
			return args.ToString();
		}

		private static string QuoteArgument(string value)
		{
			// Builds one argument in double quotes, escaping so a program that splits its command
			// line the usual Windows way gets the value back unchanged.
			var result = new StringBuilder("\"");
			var backslashes = 0;
			// A null value yields an empty quoted argument "".
			foreach (var c in value ?? string.Empty)
			{
				if (c == '\\')
				{
					backslashes++;
					continue;
				}

				// Backslashes are literal unless they precede a quote, so before a quote each
				// backslash is doubled and one more escapes the quote: a\"b becomes "a\\\"b".
				result.Append('\\', (c == '"') ? backslashes * 2 + 1 : backslashes);
				backslashes = 0;
				result.Append(c);
			}

			// Trailing backslashes are doubled so the closing quote is not escaped: C:\dir\
			// becomes "C:\dir\\".
			result.Append('\\', backslashes * 2);
			return result.Append('"').ToString();
		}
	}
}
