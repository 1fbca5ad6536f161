/*
 * Exposes the project history to a view. The entry list is read once in the constructor and kept
 * as it is. The export command extracts the history into a ProjectHistory folder under the user's
 * temp directory and opens that folder in Windows Explorer; it can run only when at least one
 * entry was loaded.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using BelneVel.AtomsServices.ProjectHistory;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.RuntimeTools.ProjectHistory
{
    internal class ProjectHistoryViewModel
    {
        public ProjectHistoryViewModel(IProjectHistory projectHistory)
        {
            this.ProjectHistory = projectHistory;
            this.HistoryEntries = this.ProjectHistory.GetHistory();
        }

        public IList<HistoryEntry> HistoryEntries { get; private set; }

        public IProjectHistory ProjectHistory { get; private set; }

        private ICommand exportCommand;

        /// <summary>
        /// Created on first access and reused afterwards; CanExecute checks the list captured at
        /// construction.
        /// </summary>
        public ICommand ExportCommand =>
            this.exportCommand ?? (this.exportCommand = new RelayCommand(ExtractHistory, x => this.HistoryEntries.Any()));

        private void ExtractHistory(object obj)
        {
            var extractDirectory = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "ProjectHistory"));
            this.ProjectHistory.ExtractHistory(extractDirectory);
            Process.Start("explorer.exe", extractDirectory.FullName);
        }
    }
}
