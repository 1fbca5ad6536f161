/*
 * Exports a controller's safety configuration to a file through the framework's import/export
 * filters. Handle checks the file extension, resolves the controller, gives the first filter its
 * parameters and runs it. It then judges success by whether the file exists. Any exception is
 * caught, and its message is returned through the out parameter.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Import;

using BelneVel.Atoms.Device;
using BelneVel.Interfaces.ImportExportWizard;

namespace LanviTix.SafetyConfiguration.Export
{
    [Export(typeof(IExportSafetyConfigCommand))]
    internal class ExportSafetyConfigCommand : IExportSafetyConfigCommand
    {
        private readonly ISyritiaFrameworkDataAccess frameworkAccess;
        private readonly IImportExportFactory exportCommandProvider;

        [ImportingConstructor]
        public ExportSafetyConfigCommand([Import] ISyritiaFrameworkDataAccess frameworkAccess)
        {
            this.frameworkAccess = frameworkAccess ?? throw new ArgumentNullException(nameof(frameworkAccess));
            // The factory is fetched once here and reused by every Handle call.
            this.exportCommandProvider = frameworkAccess.GetImportExportFactory();
        }

        public ImportExportResult Handle(string controllerId, string exportFilePath, out string exportResult)
        {
            exportResult = string.Empty;
            try
            {
                // Only .scg and .xml extensions are accepted, compared case-insensitively; for
                // example "cfg.XML" passes, while "cfg.txt" returns NotSupported before any
                // framework call.
                if (!string.Equals(Path.GetExtension(exportFilePath), ".scg", StringComparison.InvariantCultureIgnoreCase) &&
                    (!string.Equals(Path.GetExtension(exportFilePath), ".xml", StringComparison.InvariantCultureIgnoreCase)))
                {
                    return ImportExportResult.NotSupported;
                }

                var controller = this.frameworkAccess.GetController(controllerId);
                // The filter at index 0 is used as the exporter; an empty filter list throws here,
                // which ends in Failed.
                var exporter = this.exportCommandProvider.GetImportExportFilter().ToList()[0];
                exporter.Parameters = new object[]
                {
                    "sim",
                    controller,
                    exportFilePath
                };
                exporter.Finish();
                // The outcome is read from the file system: if the path exists after Finish the
                // result is Success, otherwise Failed.
                return File.Exists(exportFilePath) ? ImportExportResult.Success : ImportExportResult.Failed;
            }
            catch (Exception exception)
            {
                exportResult = exception.Message;
                return ImportExportResult.Failed;
            }
        }
    }
}
