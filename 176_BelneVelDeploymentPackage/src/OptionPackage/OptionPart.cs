namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the parts of an installed option.
    /// </summary>
    public enum OptionPart
    {
        /// <summary>
        /// None = 0 is the default when no part has been set.
        /// </summary>
        None = 0,
        MainInstallation = 1,
        Kxr = 2,
        Kfd = 3
    }
}
