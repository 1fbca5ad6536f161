/*
 * Imports a safety configuration file into a controller through the framework's import/export
 * filters, which are obtained once from the composed framework access object. Handle accepts only
 * .scg or .xml paths (case-insensitive), resolves the controller, gives the second filter its
 * parameters and advances it one page. Any exception turns into Failed, with its message in the
 * out parameter.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

using LanviTix.SafetyConfiguration.Contracts;

using BelneVel.Atoms.Device;
using BelneVel.Interfaces.ImportExportWizard;

namespace LanviTix.SafetyConfiguration.Import
{
    [Export(typeof(IImportSafetyConfigCommand))]
    internal class ImportSafetyConfigCommand : IImportSafetyConfigCommand
    {
        private readonly ISyritiaFrameworkDataAccess frameworkAccess;
        private readonly IImportExportFactory importCommandProvider;

        [ImportingConstructor]
        public ImportSafetyConfigCommand([Import] ISyritiaFrameworkDataAccess frameworkAccess)
        {
            this.frameworkAccess = frameworkAccess ?? throw new ArgumentNullException(nameof(frameworkAccess));
            this.importCommandProvider = frameworkAccess.GetImportExportFactory();
        }

        public ImportExportResult Handle(string controllerId, string importFilePath, out string importResult)
        {
            importResult = string.Empty;
            try
            {
                if (!string.Equals(Path.GetExtension(importFilePath), ".scg", StringComparison.InvariantCultureIgnoreCase) &&
                    (!string.Equals(Path.GetExtension(importFilePath), ".xml", StringComparison.InvariantCultureIgnoreCase)))
                {
                    return ImportExportResult.NotSupported;
                }

                var controller = this.frameworkAccess.GetController(controllerId);
                // The filter at index 1 is taken as the importer; a list with fewer than two
                // filters throws and yields Failed.
                var importer = this.importCommandProvider.GetImportExportFilter().ToList()[1];
                importer.Parameters = new object[]
                {
                    "sim",
                    controller,
                    importFilePath
                };
                importer.NextPage();
                // Success here means only that NextPage returned without throwing; unlike export,
                // no file or controller state is checked.
                return ImportExportResult.Success;
            }
            catch (Exception exception)
            {
                importResult = exception.Message;
                return ImportExportResult.Failed;
            }
        }
    }
}
