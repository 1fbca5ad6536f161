namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    /// <summary>
    /// Outcome of a package consistency check.
    /// </summary>
    public enum ConsistencyResult
    {
        Valid,
        Invalid,
    }
}
