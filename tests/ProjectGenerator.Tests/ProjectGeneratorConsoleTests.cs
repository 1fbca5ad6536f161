using System;
using System.Diagnostics;
using System.IO;
using BelneVel.ProjectGenerator;
using Xunit;

namespace ProjectGenerator.Tests
{
    /// <summary>
    /// The console program's component framework from its shipped configuration with the console user interface
    /// (ConsoleHost, started as a process because the component reads the process's command line).
    /// </summary>
    public class ProjectGeneratorConsoleTests
    {
        private const string Usage = "ProjectGeneratorApp [-G] Barcode=<barcode> ConfigPath=<path>  ";

        /// <summary>
        /// -h prints the help; the command flags then keep their defaults, so the run ends with the missing
        /// configuration error, waits for a key and returns ParameterError.
        /// </summary>
        [Fact]
        public void HelpPrintsTheArgumentListAndEndsWithParameterError()
        {
            string output = Run("-h", out int exitCode);

            Assert.StartsWith(Usage, output);
            Assert.Contains(Environment.NewLine + "-h        Print this information" + Environment.NewLine, output);
            Assert.Contains(
                "#### Error in Arguments" + Environment.NewLine + "Expected Argument for ConfigPath and Settings is not in the List" + Environment.NewLine + Usage,
                output);
            Assert.EndsWith("Press any key ..." + Environment.NewLine, output);
            Assert.Equal((int)ProjectGeneratorExitCode.ParameterError & 0xFF, exitCode & 0xFF);
        }

        /// <summary>
        /// An unknown switch is not an error of its own: without -D, -G or -E the program generates, and without a
        /// barcode it reports the missing argument with the argument list and returns ParameterError.
        /// </summary>
        [Fact]
        public void UnknownSwitchEndsWithTheMissingBarcodeAndParameterError()
        {
            string output = Run("-x", out int exitCode);

            Assert.StartsWith(
                "#### Error in Arguments" + Environment.NewLine + "Expected Argument for Barcode is not in the List" + Environment.NewLine + Usage,
                output);
            Assert.DoesNotContain("Press any key", output);
            Assert.Equal((int)ProjectGeneratorExitCode.ParameterError & 0xFF, exitCode & 0xFF);
        }

        /// <summary>
        /// A configuration file that does not exist is no argument error: the run prints no argument list and
        /// returns ParameterError.
        /// </summary>
        [Fact]
        public void MissingConfigurationFileEndsWithParameterErrorWithoutTheArgumentList()
        {
            string output = Run("-G Barcode=201234567800000000000004200 ConfigPath=\"" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini") + "\"", out int exitCode);

            Assert.Equal(string.Empty, output);
            Assert.Equal((int)ProjectGeneratorExitCode.ParameterError & 0xFF, exitCode & 0xFF);
        }

        private static string Run(string arguments, out int exitCode)
        {
            string host = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectGenerator.Tests.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var startInfo = new ProcessStartInfo(mono ? "mono" : host, (mono ? "\"" + host + "\" " : string.Empty) + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            using (Process process = Process.Start(startInfo))
            {
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                // the key the program waits for after -h
                process.StandardInput.WriteLine();
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("ProjectGeneratorConsole did not end: " + output.Result);
                }

                process.WaitForExit();
                exitCode = process.ExitCode;
                return output.Result;
            }
        }
    }
}
