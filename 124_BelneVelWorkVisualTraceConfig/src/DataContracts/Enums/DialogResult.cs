namespace BelneVel.WorkVisual.Trace.Config.DataContracts.Enums
{
    /// <summary>
    /// Dialog result used in the dialogs in the trace option component.
    /// </summary>
    public enum DialogResult
    {
        /// <summary>
        /// Save and Discard both close the dialog. Cancel means the user aborted.
        /// </summary>
        Save,
        Discard,
        Cancel
    }
}
