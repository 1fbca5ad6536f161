namespace LanviTix.ApplicationCore
{
    /// <summary>
    /// Selects which environment an export is produced for.
    /// </summary>
    public enum ExportEnvironment
    {
        Sim,
        TelveVo,

        // Name of another version (117's version info page): the simulation environment.
        LanviTixular = Sim
    }
}
