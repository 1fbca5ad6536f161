namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Enums
{
    /// <summary>
    /// The state of a history entry.
    /// </summary>
    public enum HistoryState
    {
        /// <summary>
        /// For a performant history entry without 'merge'-key
        /// </summary>
        WellFormed,
        /// <summary>
        /// For a legacy history entry without 'merge'-key and 'ChangedValuePair'-value
        /// </summary>
        Legacy,
        /// <summary>
        /// For a defect history entry without 'merge'-key, 'ChangedValuePair'-value and 'OldFileContentChanges'-value
        /// </summary>
        Defect,
        /// <summary>
        /// For a missing history file, which causes no action.
        /// </summary>
        Missing
    }
}
