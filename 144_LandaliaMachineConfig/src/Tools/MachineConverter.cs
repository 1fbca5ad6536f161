/*
 * Runs an external converter executable that generates DH parameters, passing it a source, a
 * firmware version and a target on its command line. The executable path is fixed at construction,
 * either passed in or found next to the entry assembly, and the file must exist. During a run,
 * non-blank lines from the tool's error stream go to the error log. A nonzero exit code becomes a
 * MachineConverterException whose message is chosen by exit code.
 */
namespace Landalia.MachineConfig.Tools
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Logging;

    public class MachineConverter
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<MachineConverter>();
        private readonly string executablePath;

        /// <summary>
        /// If neither default location holds the tool, GetExecutablePath yields null and the
        /// chained constructor rejects it with ArgumentException.
        /// </summary>
        public MachineConverter()
            : this(GetExecutablePath())
        {
        }

        public MachineConverter(string executablePath)
        {
            if (string.IsNullOrWhiteSpace(executablePath))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(executablePath));

            if (!File.Exists(executablePath))
                throw new FileNotFoundException("Could not find converter tool", executablePath);

            this.executablePath = executablePath;
        }

        public void GenerateDhParameters(string source, string firmwareVersion, string target, bool overwrite)
        {
            // Each value is escaped and then wrapped in double quotes, and -x is appended only
            // when overwrite is set. A null value becomes an empty quoted argument.
            var fileName = @"-dh "
                           + @" -source=""" + EscapeArgument(source) + @""""
                           + @" -version=""" + EscapeArgument(firmwareVersion) + @""""
                           + @" -target=""" + EscapeArgument(target) + @"""";
            if (overwrite)
                fileName += @" -x";
            // UseShellExecute must be false for the output and error pipes to be redirected.
            var processStartInfo = new ProcessStartInfo(executablePath, fileName)
                                   {
                                       UseShellExecute = false,
                                       RedirectStandardOutput = true,
                                       RedirectStandardError = true,
                                   };
            using (var process = new Process { StartInfo = processStartInfo })
            {
                process.OutputDataReceived += OnOutputDataReceived;
                process.ErrorDataReceived += OnErrorDataReceived;

                process.Start();
                // Error lines are read asynchronously while standard output is drained to its end
                // before WaitForExit, so neither pipe can fill up and stall the tool.
                process.BeginErrorReadLine();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                process.OutputDataReceived -= OnOutputDataReceived;
                process.ErrorDataReceived -= OnErrorDataReceived;

                // Exit codes -1 and -2 get specific messages, and any other nonzero code gets a
                // generic one.
                if (process.ExitCode != 0)
                {
                    throw new MachineConverterException(GetErrorMessage(process.ExitCode));
                }
            }
        }

        /// <summary>
        /// Follows the Windows command-line quoting rules. Backslashes before a quote are doubled
        /// and the quote is escaped, and trailing backslashes are doubled so they cannot escape the
        /// closing quote. Example: a\"b becomes a\\\"b, and C:\dir\ becomes C:\dir\\.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        }

        private static string GetErrorMessage(int exitCode)
        {
            switch (exitCode)
            {
                case 0: return @"Success";
                case -1: return @"Provided command line arguments are invalid.";
                case -2: return @"Error during DH parameter computation. See log for details.";
                default: return @"Unknown error. See log for details.";
            }
        }

        private static string GetExecutablePath()
        {
            // The tool is looked for beside the entry assembly first, then in its Converter
            // subfolder. The first existing path wins, or null if neither exists.
            var entryDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            var locations = new[]
                            {
                                Path.Combine(entryDirectory, @"MachineConfigConverter.exe"),
                                Path.Combine(entryDirectory, @"Converter", @"MachineConfigConverter.exe")
                            };

            return locations.FirstOrDefault(candidate => File.Exists(candidate));
        }

        private void OnErrorDataReceived(object sender, DataReceivedEventArgs args)
        {
            // Blank lines are dropped. Error-stream text is logged as errors, while the output
            // handler logs at debug level.
            if (!string.IsNullOrWhiteSpace(args.Data))
                Logger.Error("Converter Tool: {0}", args.Data);
        }

        private void OnOutputDataReceived(object sender, DataReceivedEventArgs args)
        {
            if (!string.IsNullOrWhiteSpace(args.Data))
                Logger.Debug("Converter Tool: {0}", args.Data);
        }
    }
}
