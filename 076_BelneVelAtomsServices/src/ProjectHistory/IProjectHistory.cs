using System;
using System.Collections.Generic;
using System.IO;

namespace BelneVel.AtomsServices.ProjectHistory
{
    /// <summary>
    /// Reads and writes the history of whichever project is currently open, so results change when
    /// another project is opened.
    /// </summary>
    public interface IProjectHistory
    {
        /// <summary>
        /// Writes an entry to the history of the currently opened project.
        /// </summary>
        /// <param name="entry">The entry.</param>
        void AddEntry(HistoryEntry entry);

        /// <summary>
        /// Gets the history of the currently opened project.
        /// </summary>
        /// <param name="target">The target directory to extract the full history to.</param>
        void ExtractHistory(DirectoryInfo target);

        /// <summary>
        /// Gets the history of the currently opened project in the given period. If no peropd is given (or is set to <see cref="TimeSpan.Zero"/>),
        /// all traces are returned.
        /// </summary>
        /// <param name="period">The time period to get the traces for.</param>
        IList<HistoryEntry> GetHistory(TimeSpan period = default(TimeSpan));
    }
}
