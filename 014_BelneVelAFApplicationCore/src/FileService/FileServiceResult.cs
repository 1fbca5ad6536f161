/*
 * Keeps the files the user chose and runs a caller action on each one. An exception for one file
 * is written as an error to the "General" log, prefixed with the file name, and the loop goes on.
 * The exception is rethrown, ending the loop, only when no such log can be obtained.
 */
namespace BelneVel.AFApplicationCore.FileService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Components;
    using BelneVel.AFApplicationCore.Contracts;

    /// <summary>
    /// The files the user chose. A file whose processing fails is reported in the "General" message log and
    /// the other files are still processed.
    /// </summary>
    public class FileServiceResult : IFileServiceResult
    {
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// The caller's list is kept by reference, not copied.
        /// </summary>
        private readonly List<string> fileNames;

        public FileServiceResult(IServiceProvider serviceProvider, List<string> fileNames)
        {
            this.serviceProvider = serviceProvider;
            this.fileNames = fileNames ?? new List<string>();
        }

        public IEnumerable<string> FileNames => this.fileNames;

        public void ProcessFiles(Action<string> action)
        {
            // Iterating a snapshot means the action may add to or remove from the caller's list
            // without breaking the loop.
            foreach (string fileName in this.fileNames.ToList())
            {
                try
                {
                    action(fileName);
                }
                catch (Exception ex)
                {
                    // A missing service provider, missing logs service or missing category all
                    // yield null here.
                    IMessageLog2 log = this.serviceProvider?.GetService<IMessageLogs2>()?.GetMessageLog("General");
                    if (log == null)
                    {
                        // Rethrowing this way keeps the original stack trace and skips the
                        // remaining files.
                        throw;
                    }

                    log.Message(fileName + ": " + ex.Message, MessageSeverity.Error);
                }
            }
        }
    }
}
