namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData
{
    /// <summary>
    /// Type for xchg file input actions.
    /// </summary>
    public enum XchgInputActionType
    {
        /// <summary>
        /// Default action type if none of the other options are suitable
        /// </summary>
        None = 0,
        /// <summary>
        /// Long Cut action type.
        /// </summary>
        Cut = 1,
        /// <summary>
        /// Insert action type.
        /// </summary>
        Insert = 2,
        /// <summary>
        /// Replace action type.
        /// </summary>
        Replace = 3,
        /// <summary>
        /// Save action type.
        /// </summary>
        Save = 4,
        /// <summary>
        /// Extract action type.
        /// </summary>
        Extract = 5,
        /// <summary>
        /// Actions which inherit from <see cref="XchgFileCutSectionAction"/>.
        /// </summary>
        CutSection = 6,
        /// <summary>
        /// Actions which inherit from <see cref="XchgFileInsertSectionAction"/>.
        /// </summary>
        InsertSection = 7,
        /// <summary>
        /// Actions which inherit from <see cref="XchgFileChangeLineAction"/>.
        /// </summary>
        ChangeLine = 8,
        /// <summary>
        /// Actions which inherit from <see cref="XchgFileReplaceWordAction"/>.
        /// </summary>
        ReplaceWord = 9,
        /// <summary>
        /// Actions which inherit from <see cref="XchgFileChangeValueAction"/>.
        /// </summary>
        ChangeValue = 10
    }
}
