namespace BelneVel.MadaConfiguration.CatalogGeneration
{
    /// <summary>
    /// The kinds of catalog the tool can generate.
    /// </summary>
    public enum CatalogType
    {
        Robot,
        ExternalKinematic,
        Kmc,
        Drive,
        DriveKinematic,
        Misc,
        Controller,
        Raw,
        // Names used by the CatalogGenerator code.
        KinematicMachine = Robot,
        ExtKin = ExternalKinematic,
        DrivesChain = Kmc,
        // Name used by the machine-data analyzers (159).
        Kinematic = Robot,
        // Names used by the runtime tools' catalog icons (031).
        Motor = Drive,
        ExtRobot = ExternalKinematic,
        ManipulationMachine = 8
    }
}
