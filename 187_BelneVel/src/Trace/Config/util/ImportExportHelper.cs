namespace BelneVel.Trace.Config.util
{
    /// <summary>
    /// Imports and exports the trace configurations of a directory, checked against a schema.
    /// </summary>
    public class ImportExportHelper : IImportExportHelper
    {
        private readonly string traceConfigLocation;
        private readonly string schemaFile;

        public ImportExportHelper(string traceConfigLocation, string schemaFile)
        {
            this.traceConfigLocation = traceConfigLocation;
            this.schemaFile = schemaFile;
        }
    }
}
