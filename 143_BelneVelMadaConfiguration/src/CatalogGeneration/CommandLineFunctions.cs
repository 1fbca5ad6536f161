namespace BelneVel.MadaConfiguration.CatalogGeneration
{
    /// <summary>
    /// Command line switches; lowercase h and uppercase H are separate members.
    /// </summary>
    public enum CommandLineFunctions
    {
        C = 0,
        U = 1,
        h = 2,
        H = 3,
        // Command switches of the CatalogGenerator code (-Create, -Update, -Help, -Version).
        Create = 4,
        Update = 5,
        Help = 6,
        Version = 7
    }
}
