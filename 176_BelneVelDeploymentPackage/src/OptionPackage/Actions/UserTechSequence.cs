namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Defines the sequence of the user tech handling steps.
    /// </summary>
    public enum UserTechSequence
    {
        /// <summary>
        /// Runs in ascending order: files are copied before their kfd folder is registered, and
        /// deleted before it is unregistered.
        /// </summary>
        CopyUserTechFiles = 100,
        RegisterKfdFolder = 200,
        DeleteUserTechFiles = 300,
        UnregisterKfdFolder = 400
    }
}
