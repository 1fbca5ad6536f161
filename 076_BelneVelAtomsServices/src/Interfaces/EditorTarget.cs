namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// MadaConfiguration is 0, so it is the default target.
    /// </summary>
    public enum EditorTarget
    {
        MadaConfiguration,
        DriveConfiguration
    }
}
