namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Defines the sequence of the user files handling steps.
    /// </summary>
    public enum UserFilesSequence
    {
        /// <summary>
        /// The values set the run order, lowest first; the gaps of 100 leave room to insert steps
        /// in between. The history is written first so that it exists before any user file is
        /// copied or deleted.
        /// </summary>
        WriteUserFilesHistory = 0,
        CopyUserFiles = 100,
        DeleteUserFiles = 200,
        RestoreUserFiles = 300
    }
}
