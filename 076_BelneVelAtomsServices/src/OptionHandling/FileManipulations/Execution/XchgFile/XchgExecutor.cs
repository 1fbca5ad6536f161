/*
 * Abstract base that checks for an external tool and its Kit.dll, builds command-line arguments
 * through derived classes and runs the tool, treating exit code 0 as success. Execute sets the log
 * path, then asks CreateArguments for the arguments and blocks until the process ends.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using Debuglogger = BelneVel.CoreUtil.Logging.DebugLogger;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    internal abstract class XchgExecutor<T> : IXchgExecutor<T>
    {
        /// <summary>
        /// Both paths must be non-empty; null and empty string both throw ArgumentNullException.
        /// </summary>
        protected XchgExecutor(string toolPath, string kitDllLocation)
        {
            if (string.IsNullOrEmpty(toolPath))
            {
                throw new ArgumentNullException("toolPath");
            }

            if (string.IsNullOrEmpty(kitDllLocation))
            {
                throw new ArgumentNullException("kitDllLocation");
            }

            this.ToolPath = toolPath;
            this.KitDllLocation = kitDllLocation;
        }

        /// <summary>
        /// Checks only that both files exist at call time, throwing FileNotFoundException for the
        /// first one missing, tool before Kit.dll.
        /// </summary>
        public void ThrowExceptionIfToolsNotFound()
        {
            if (!File.Exists(this.ToolPath))
            {
                throw new FileNotFoundException("Could not find the Xchg executable '{0}'".FormatInvariant(this.ToolPath));
            }

            if (!File.Exists(this.KitDllLocation))
            {
                throw new FileNotFoundException("Could not find the Kit.dll '{0}'".FormatInvariant(this.KitDllLocation));
            }
        }

        /// <summary>
        /// The log path is set before the arguments are built and the process starts, so the run
        /// writes to the log file given for this action.
        /// </summary>
        public bool Execute(string actionDirectory, T action, string logFilePath, string targetFileOverride = null, XchgExecution xchgExecution = XchgExecution.Automatic)
        {
            XchgLogger.SetLogPath(logFilePath, this.KitDllLocation);
            string arguments = this.CreateArguments(actionDirectory, action, targetFileOverride, xchgExecution);
            return StartAndWaitForExit(this.ToolPath, arguments);
        }

        internal string KitDllLocation { get; private set; }

        internal string ToolPath { get; private set; }

        /// <summary>
        /// Derived classes turn the action, an optional target override and the execution mode into
        /// the tool's command line.
        /// </summary>
        public abstract string CreateArguments(string actionDirectory, T action, string targetFileOverride, XchgExecution xchgExecution);

        public abstract bool TargetFileExists(T action);

        /// <summary>
        /// Blocks with no timeout until the tool exits. Standard output and error are redirected
        /// and drained asynchronously so the tool cannot block on a full pipe.
        /// </summary>
        private static bool StartAndWaitForExit(string fileName, string arguments)
        {
            // we have no logger in this class, so we have to use the DebugLogger instead
            Debuglogger.WriteInfo("General", string.Format(CultureInfo.InvariantCulture, "{0} {1}", fileName, arguments));

            var process = new Process
            {
                StartInfo = 
                {
                    FileName = fileName,
                    Arguments = arguments,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = false
                }
            };

            // Output and error reading must start after Start and before WaitForExit for
            // asynchronous draining.
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            process.WaitForExit();

            // Any nonzero exit code, including a crash code, is reported as failure.
            return process.ExitCode == 0;
        }
    }
}
