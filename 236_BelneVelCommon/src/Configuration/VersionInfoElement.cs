namespace BelneVel.Common.Configuration
{
    /// <summary>
    /// Elements of the controller version information.
    /// </summary>
    public enum VersionInfoElement
    {
        PROJ_ID
    }
}
