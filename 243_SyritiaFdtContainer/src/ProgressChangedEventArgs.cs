using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Progress of a long container operation such as the catalog update.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(int percent, string nodeName)
        {
            this.Percent = percent;
            this.NodeName = nodeName;
        }

        /// <summary>
        /// The part done, 0 to 100.
        /// </summary>
        public int Percent { get; }

        /// <summary>
        /// The name of the item being worked on.
        /// </summary>
        public string NodeName { get; }
    }
}
