namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Type of a controller
    /// </summary>
    public enum KrcType
    {
        /// <summary>Kss controller</summary>
        Kss = 0,

        /// <summary>Vss controller</summary>
        Vss = 1,
        KSS = Kss,
        VSS = Vss,
        Krc2,
        Eremote
    }
}
