/*
 * Persists recent folder paths as a user-scoped string collection in .NET application settings,
 * kept under a settings key so separate pickers can hold separate lists; the parameterless
 * constructor uses one shared key. LoadFolders rereads the stored values into a fresh Folders
 * list, callers edit or replace Folders, and SaveFolders writes back the non-blank entries up to
 * MaximumRecentFiles.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using JetBrains.Annotations;


namespace BelneVel.Controls.FolderPicker
{
    public class RecentFolders : IRecentFolders
    {
        /// <summary>
        /// Only SaveFolders applies this cap, and Folders may hold more entries in memory; for
        /// example, 15 valid entries are saved as the first 10.
        /// </summary>
        public int MaximumRecentFiles { get; set; } = 10;


        private const string GlobalSharedFiles = "GlobalSharedFolders";

        private IList<string> folders = new List<string>();

        private RecentFoldersSettings settings;
        private string settingsKey;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RecentFolders" /> class.
        /// </summary>
        public RecentFolders() : this(GlobalSharedFiles)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RecentFolders" /> class.
        /// </summary>
        /// <param name="settingsKey">The settings key.</param>
        public RecentFolders([NotNull] string settingsKey)
        {
            if (settingsKey == null)
                throw new ArgumentNullException("settingsKey");

            // Assigning through the property also creates the settings object, so settings is
            // non-null from construction onward.
            SettingsKey = settingsKey;
        }

        /// <summary>
        ///     Saves the recent files.
        /// </summary>
        public void SaveFolders()
        {
            // Blank and whitespace entries are dropped before the cap, so they do not use up
            // slots.
            var validFiles = Folders.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            var sc = new System.Collections.Specialized.StringCollection();
            sc.AddRange(validFiles.Take(MaximumRecentFiles).ToArray());
            settings.RecentFolders = sc;

            settings.Save();
        }

        /// <summary>
        ///     Gets or sets the recent folders.
        /// </summary>
        /// <value>The recent folders.</value>
        public IList<string> Folders
        {
            get { return folders; }
            set
            {
                if (value == null) throw new ArgumentNullException("Value can not be null");
                folders = value;
            }
        }

        /// <summary>
        /// Loads the recent files.
        /// </summary>
        public IList<string> LoadFolders()
        {
            // Reload discards unsaved in-memory values and rereads from the store, so the result
            // reflects what was last saved.
            Settings.Reload();

            // Each load builds a new list, so a reference to Folders taken earlier is no longer
            // the store's list afterwards.
            Folders = new List<string>();
            if (settings.RecentFolders == null)
            {
                return Folders;
            }
            foreach (string s in settings.RecentFolders)
            {
                Folders.Add(s);
            }
            return Folders;
        }
        public string SettingsKey
        {
            get { return settingsKey; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Value can not be null");

                settingsKey = value;

                // Changing the key swaps in a new settings object; values stored under the old key
                // stay stored but are no longer read or written here.
                settings = new RecentFoldersSettings(value);
            }
        }

        private RecentFoldersSettings Settings
        {
            get { return settings ?? (settings = new RecentFoldersSettings(GlobalSharedFiles)); }
        }
    }


    /// <summary>
    /// The key passed to the base constructor keeps instances of this settings class apart in the
    /// user configuration.
    /// </summary>
    internal sealed class RecentFoldersSettings : ApplicationSettingsBase
    {
        public RecentFoldersSettings(string settingsKey)
            : base(settingsKey)
        {
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        public System.Collections.Specialized.StringCollection RecentFolders
        {
            // Returns null until something has been saved under this key, a case LoadFolders
            // handles by returning an empty list.
            get { return (System.Collections.Specialized.StringCollection)this["RecentFolders"]; }
            set { this["RecentFolders"] = value; }
        }
    }
}
