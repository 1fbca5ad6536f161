namespace Syritia.Fdt.Container.TopologyScan.States
{
    /// <summary>
    /// The state of a running topology scan, to which the scanning DTM reports its progress.
    /// </summary>
    public interface IScanState
    {
        /// <summary>
        /// Reports how far the scan has got, in percent (0..100).
        /// </summary>
        void ReportProgress(short percentage);
    }
}
