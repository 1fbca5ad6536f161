/*
 * Warns when a cell has at least one controller with firmware 8.3 or newer, or one for which
 * IsSunriseController holds, while the catalog service lacks the catalog named in the
 * kukacontrollers field. The attached solution looks for that catalog's file in the catalogs
 * directory and adds it when the file exists. Nothing is reported when no catalog service was
 * supplied or the catalog is already present.
 */
using System.Collections.Generic;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Properties;

namespace BelneVel.ProjectAnalysis.Analyzers
{
    using System;
    using System.IO;

    using AtomsServices.ExtensionMethods;
    using AtomsServices.Interfaces;
    using Atoms;
    using Atoms.Device;

    public class MissingComponentsCatalogAnalyzer : AnalyzerBase<ICell>
    {
        private readonly ICatalogService catalogService;
        private string kukacontrollers;

        public MissingComponentsCatalogAnalyzer(ICatalogService catalogService)
        {
            this.catalogService = catalogService;
        }

        public override IEnumerable<AnalyzerResult> Analyze(ICell objectToAnalyse)
        {
            // The name is assigned on each call; the solution lambda reads the field later, when
            // it runs.
            this.kukacontrollers = "LandaliaControllers";
            if (this.catalogService == null || this.catalogService.ContainsCatalog(this.kukacontrollers))
            {
                yield break;
            }

            bool foundApplicableController = false;
            // Stops at the first qualifying controller; e.g. firmware "8.2.5" alone does not
            // qualify, while "8.3" or "8.4.1" does.
            foreach (IDeviceController controller in objectToAnalyse.DeviceControllers)
            {
                // new Version throws on a malformed firmware string, so every controller whose
                // version is set must carry a parseable version here.
                if ((!string.IsNullOrEmpty(controller.FirmwareVersion) && new Version(controller.FirmwareVersion) >= new Version(8, 3)) || controller.IsSunriseController())
                {
                    foundApplicableController = true;
                    break;
                }
            }

            // Cells whose controllers are all older than 8.3 and not Sunrise get no warning.
            if (!foundApplicableController)
            {
                yield break;
            }

            yield return AnalyzerResult.Warning(this,
                                                "MissingLandaliaControllersCatalog",
                                                string.Format(Resources.MissingComponentsCatalog, this.kukacontrollers),
                                                new Solution(Resources.AddMissingCatalog,
                                                             o =>
                                                                 {
                                                                     // The file path is the catalogs directory plus the
                                                                     // catalog name followed by the extension the service
                                                                     // returns.
                                                                     string catalogPath = Path.Combine(
                                                                         this.catalogService.GetCatalogsPath(),
                                                                         $@"{this.kukacontrollers}{this.catalogService.GetCatalogExtension()}");
                                                                     if (File.Exists(catalogPath))
                                                                     {
                                                                         this.catalogService.AddCatalog(catalogPath);
                                                                         return true;
                                                                     }

                                                                     // A missing file leaves the catalog absent and marks
                                                                     // the solution as failed.
                                                                     return false;
                                                                 },
                                                             null));
        }
    }
}
