using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.Controls.FilePicker
{
    /// <summary>
    /// Each settings key gives a separate user-scoped settings group, so pickers with different
    /// keys keep separate lists.
    /// </summary>
    internal sealed class RecentFilesSettings : System.Configuration.ApplicationSettingsBase
    {
        public RecentFilesSettings(string settingsKey) : base(settingsKey)
        {
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public StringCollection RecentFiles
        {
            get { return ((StringCollection)(this["RecentFiles"])); }
            set { this["RecentFiles"] = value; }
        }
    }

    public class RecentFiles : IRecentFiles
    {
        /// <summary>
        /// Used by the parameterless constructor and as the fallback for Settings. Every picker
        /// using it shares one list.
        /// </summary>
        private const string globalSharedFiles = "GlobalSharedFiles";
        private RecentFilesSettings settings;
        private string settingsKey;
        private IList<string> files = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentFiles"/> class.
        /// </summary>
        public RecentFiles() : this(globalSharedFiles) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentFiles"/> class.
        /// </summary>
        /// <param name="settingsKey">The settings key.</param>
        public RecentFiles([NotNull] string settingsKey)
        {
            if (settingsKey == null)
                throw new ArgumentNullException(nameof(settingsKey));

            SettingsKey = settingsKey;
        }

        /// <summary>
        /// Maximum amount of files to save.
        /// </summary>
        public int MaximumRecentFiles { get; set; } = 10;

        /// <summary>
        /// Saves up to the specifed amount of files
        /// </summary>
        public void SaveFiles()
        {
            // Files starts empty, so saving before LoadFiles or the setter stores an empty list.
            var recentFiles = Files.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            var newRecents = new StringCollection();
            // Blanks are removed before the limit is applied. With a limit of 10 and 12 entries, 3
            // of them blank, 9 are stored. A zero or negative limit stores none.
            newRecents.AddRange(recentFiles.Take(MaximumRecentFiles).ToArray());
            settings.RecentFiles = newRecents;
            settings.Save();
        }

        /// <summary>
        /// Recent files
        /// </summary>
        public IList<string> Files
        {
            get { return files; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Value can not be null");
                files = value;
            }
        }

        /// <summary>
        /// Loads the saved files
        /// </summary>
        public IList<string> LoadFiles()
        {
            // Rereads from storage and discards unsaved in-memory values.
            Settings.Reload();
            // Each load creates a new list, so a list returned by an earlier load no longer
            // changes with Files.
            Files = new List<string>();
            if (settings.RecentFiles == null)
                return Files;

            foreach (string recentFile in settings.RecentFiles)
            {
                Files.Add(recentFile);
            }

            return Files;
        }

        /// <summary>
        /// Key that is used to access the settings
        /// </summary>
        public string SettingsKey
        {
            get { return settingsKey; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Value can not be null");
                settingsKey = value;
                // A new key gets a new settings object. Files keeps its old contents until the
                // next LoadFiles.
                settings = new RecentFilesSettings(value);
            }
        }

        private RecentFilesSettings Settings
        {
            get { return settings ?? (settings = new RecentFilesSettings(globalSharedFiles)); }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Value can not be null");
                settings = value;
            }
        }
    }
}
