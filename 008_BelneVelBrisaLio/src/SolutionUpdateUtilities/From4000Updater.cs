/*
 * Renames known kinematic catalogs stored in the solution's metadata. It also gives each device
 * controller of the cell a GUID identifier if it has none, then runs the base controller update.
 */
using System;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    public class From4000Updater : SolutionUpdaterBase
    {
        protected override UpdateResult UpdateCell(ICell theCell)
        {
            // Runs even when theCell is null, because it works on the solution rather than the
            // cell.
            FixSolutionKnownCatalogsNames(HelperStore.Solution);

            if (theCell != null && theCell.DeviceControllers != null)
            {
                foreach (var controller in theCell.DeviceControllers)
                    UpdateDeviceController(controller);
            }

            return UpdateResult.Succeeded;
        }

        protected override IDeviceController UpdateDeviceController(IDeviceController deviceController)
        {
            // Empty or whitespace-only identifiers are replaced as well as null ones.
            if (string.IsNullOrWhiteSpace(deviceController.Identifier))
                deviceController.Identifier = Guid.NewGuid().ToString();

            return base.UpdateDeviceController(deviceController);
        }

        /// <summary>
        /// Entries are matched on their exact, case-sensitive DisplayName. A matching entry is
        /// replaced by a new label whose Name has the catalog file name swapped and whose display
        /// name is the container name. Version, description and content type are carried over
        /// unchanged.
        /// </summary>
        private static void FixSolutionKnownCatalogsNames(ISolution solution)
        {
            var solutionCatalogsUpdated = false;
            var solutionCatalogs = SolutionMetadataManager.GetSolutionKnownCatalogs(solution);
            for (var i = 0; i < solutionCatalogs.Count; i++)
            {
                var catalog = solutionCatalogs[i];
                switch (catalog.DisplayName)
                {
                    case "LandaliaRobots":
                        solutionCatalogs[i] = new CatalogLabel(catalog.Name.Replace("LandaliaRobots.afc", KinematicCatalogs.AllRobotsContainerCatalogFileName),
                            catalog.Version, KinematicCatalogs.AllRobotsContainerName, catalog.Description, catalog.ContentType);
                        solutionCatalogsUpdated = true;
                        break;

                    case "LandaliaExternalKinematics":
                        solutionCatalogs[i] = new CatalogLabel(catalog.Name.Replace("LandaliaExternalKinematics.afc", KinematicCatalogs.AllExternalKinematicsContainerCatalogFileName),
                            catalog.Version, KinematicCatalogs.AllExternalKinematicsContainerName, catalog.Description, catalog.ContentType);
                        solutionCatalogsUpdated = true;
                        break;
                }
            }

            // The metadata is written back only if at least one entry changed.
            if (solutionCatalogsUpdated)
            {
                SolutionMetadataManager.SetSolutionKnownCatalogs(solution, solutionCatalogs);
            }
        }
    }
}
