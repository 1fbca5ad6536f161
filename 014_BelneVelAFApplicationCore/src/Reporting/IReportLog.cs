namespace BelneVel.AFApplicationCore.Reporting
{
    /// <summary>
    /// Log of a report run. Path can be changed while the run is in progress.
    /// </summary>
    public interface IReportLog
    {
        ///<summary> Gets or sets the path. </summary>
        ///<returns> The path. </returns>
        string Path { get; set; }
        /// <summary>
        /// Appends a line of text to the log.
        /// </summary>
        void Write(string text);
    }
}
