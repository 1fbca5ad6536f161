using System;
using Syritia.Fdt.Container.TopologyScan.States;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The state of the container's topology scan: the progress the scanning DTM reports, in percent.
    /// </summary>
    public class TopologyScanState : IScanState
    {
        /// <summary>
        /// Gets the progress last reported, in percent (0..100).
        /// </summary>
        public short Percentage { get; private set; }

        /// <summary>
        /// Raised when the scanning DTM reports progress.
        /// </summary>
        public event EventHandler ProgressChanged;

        /// <summary>
        /// Takes the progress the scanning DTM reports; values outside 0..100 are brought into that range.
        /// </summary>
        public void ReportProgress(short percentage)
        {
            this.Percentage = Math.Max((short)0, Math.Min((short)100, percentage));
            this.ProgressChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
