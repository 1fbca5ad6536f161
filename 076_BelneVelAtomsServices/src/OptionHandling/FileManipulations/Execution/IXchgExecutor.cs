using System;
using System.IO;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    /// <summary>
    /// Interface for various xchg executor.
    /// </summary>
    /// <typeparam name="T">Type for action model</typeparam>
    public interface IXchgExecutor<in T>
    {
        /// <summary>
        /// Creates the execution arguments for this xchg call.
        /// </summary>
        /// <param name="actionDirectory">The action directory for file manipulation execution.</param>
        /// <param name="action">The file manipulation action.</param>
        /// <param name="targetFileOverride">The overriding target file, if the value for the executor is taken from another file.</param>
        /// <param name="xchgExecution">The execution file type of xchg.</param>
        /// <returns>The command line string to execute.</returns>
        string CreateArguments(string actionDirectory, T action, string targetFileOverride,
            XchgExecution xchgExecution);

        /// <summary>
        /// Executes a xchg file.
        /// </summary>
        /// <param name="actionDirectory">Directory of the action.</param>
        /// <param name="action">The action to create arguments from.</param>
        /// <param name="logFilePath">the path to the log file</param>
        /// <param name="targetFileOverride">The overriding target file, if the value for the executor is taken from another file.</param>
        /// <param name="xchgExecution">The execution file type of xchg.</param>
        /// <returns>True if successfully executed, false otherwise.</returns>
        bool Execute(string actionDirectory, T action, string logFilePath,
            string targetFileOverride = null, XchgExecution xchgExecution = XchgExecution.Automatic);

        /// <summary>
        /// Determines if the file in given action already exists in its target directory.
        /// </summary>
        /// <param name="action">The action model with the file to check.</param>
        /// <returns>True if the file to check exists, false otherwise.</returns>
        bool TargetFileExists(T action);

        /// <summary>
        /// Throws an exception if the xchg tool isn't installed.
        /// </summary>
        void ThrowExceptionIfToolsNotFound();
    }
}
