using System;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// How far the TCI based project creation has come.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(string title, string text, string nodeName, short percent, bool show)
        {
            this.Title = title;
            this.Text = text;
            this.NodeName = nodeName;
            this.Percent = percent;
            this.Show = show;
        }

        /// <summary>
        /// The title of the progress display.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// What is being done.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The name of the DTM being worked on.
        /// </summary>
        public string NodeName { get; }

        /// <summary>
        /// The progress in percent.
        /// </summary>
        public short Percent { get; }

        /// <summary>
        /// Whether the progress is shown (false ends the display).
        /// </summary>
        public bool Show { get; }
    }
}
