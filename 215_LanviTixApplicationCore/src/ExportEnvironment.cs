namespace LanviTix.ApplicationCore
{
    /// <summary>
    /// Selects which environment an export is produced for.
    /// </summary>
    public enum ExportEnvironment
    {
        Sim,
        TelveVo
    }
}
