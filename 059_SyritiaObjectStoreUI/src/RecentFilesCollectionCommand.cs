/*
 * Builds the File menu's recent-file entries: a list of sub-command infos, each wrapping a
 * RecentFileCommand for one path from service.RecentFiles, with separator entries at both ends.
 * The list is cached and rebuilt whenever Valid is false; GetRecentString turns each path into a
 * menu caption with an access key and a capped length.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI
{
    /// <summary>
    /// Command that contains an array of most recently used files.
    /// </summary>
    public class RecentFilesCollectionCommand : CollectionCommand
    {
        private IObjectStoreUI2 service;
        /// <summary>
        /// The SubCommandInfos getter never sets this flag; the list is reused only after a caller
        /// sets Valid to true.
        /// </summary>
        private bool valid;

        /// <summary>
        /// Gets or sets whether the sub command list is up to date.
        /// </summary>
        public bool Valid
        {
            get { return this.valid; }
            set { this.valid = value; }
        }

        #region Construction

        /// <summary>
        /// Initializes a RecentFilesCollectionCommand object.
        /// </summary>
        public RecentFilesCollectionCommand(IObjectStoreUI2 service)
            : base()
        {
            base.OriginalName = "File.RecentFileCollection";
            this.service = service;
        }
        #endregion Construction

        /// <summary>
        /// The same ArrayList is returned every time; a rebuild clears and refills it in place.
        /// </summary>
        ArrayList subCmdInfos = new ArrayList();

        /// <summary>
        /// Gets the sub commands, one for each recently used file, framed by separators.
        /// </summary>
        public override IList SubCommandInfos
        {
            get
            {
                if (!this.valid)
                {
                    this.subCmdInfos.Clear();
                    // One separator object is added at both ends of the list.
                    CommandInfo separator = new CommandInfo();
                    separator.DisplayName = "-";
                    this.subCmdInfos.Add(separator);

                    // The index starts at 0 and builds both the command name and the system name,
                    // such as File.Recent0, File.Recent1 and so on.
                    int index = 0;
                    foreach (RecentFileConfigurationItem item in this.service.RecentFiles)
                    {
                        Command command = new RecentFileCommand(item.Path, this.service, index);
                        CommandInfo info = new CommandInfo();
                        info.DisplayName = GetRecentString(item.Path, index);
                        info.SystemName = "File.Recent" + index.ToString();
                        info.Command = command;
                        this.subCmdInfos.Add(info);
                        index++;
                    }
                    this.subCmdInfos.Add(separator);
                }
                return this.subCmdInfos;
            }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
        }

        private static string GetRecentString(string file, int i)
        {
            if (file == null)
                return "";

            string text = file;
            // Only the first nine entries get an access key: index 0 becomes "&1 path", index 8
            // becomes "&9 path", and later entries show the bare path.
            if (i < 9)
                text = "&" + (i + 1).ToString() + " " + file;

            // While the caption is over 50 characters, each pass inserts "..." after a drive colon
            // and removes the text from the first backslash up to the second; one pass turns
            // C:\a\b\c.txt into C:...\b\c.txt. The loop stops early when fewer than two
            // backslashes remain.
            while (text.Length > 50)
            {
                text = text.Replace(":\\", ":...\\");
                int first = text.IndexOf('\\');
                if (first < 0)
                    break;
                int second = text.IndexOf('\\', first + 1);
                if (second < 0)
                    break;
                // Removes one folder name together with its leading backslash and keeps the
                // following backslash.
                text = text.Remove(first, second - first);
            }
            return text;
        }
    }
}
