namespace BelneVel.Trace.Config.util
{
    /// <summary>
    /// Imports and exports trace configurations.
    /// </summary>
    public interface IImportExportHelper
    {
    }
}
