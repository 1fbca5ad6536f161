namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// MadaConfiguration is 0, so it is the default target.
    /// </summary>
    public enum EditorTarget
    {
        MadaConfiguration,
        DriveConfiguration,
        // Names used by the drive configuration's jump links (159).
        MachineConfiguration = MadaConfiguration,
        CabinetConfiguration = DriveConfiguration
    }
}
