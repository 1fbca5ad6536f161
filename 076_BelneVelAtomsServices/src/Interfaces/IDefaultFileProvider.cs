/*
 * Supplies default-file and schema-file streams, and a schema file exporter, each chosen by
 * controller type and firmware version strings. Default files are also keyed by an action
 * parameter.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using System.IO;

    public interface IDefaultFileProvider
    {
        #region methods

        Stream GetDefaultFile(
            string actionParameter,
            string controllerType,
            string firmwareVersion);

        Stream GetSchemaFile(
            string fileName,
            string controllerType,
            string firmwareVersion);

        ISchemaFileExporter CreateSchemaFileExporter(
            string controllerType,
            string firmwareVersion);

        #endregion
    }
}
