/*
 * Removes the selected robot or external-kinematics catalog version from the view model's list and
 * deletes that version's folder from disk. Execute drops the entry, deletes the folder and logs
 * the removal. It then moves the selection to the first remaining entry flagged IsSelected, if
 * there is one. CheckIfOnlyCurrentIsAvailable then selects the first remaining entry when every
 * remaining entry is active. Finally the view model re-enables its buttons and refreshes the UI.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.CatalogExchange.Resources;
using BelneVel.BrisaLio.CatalogExchange.ViewModels;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.CatalogExchange.Command
{
    /// <summary>
    /// Command taking a CatalogTypeEnums value; both Execute and its helper switch on it and throw
    /// ArgumentOutOfRangeException for any value other than Robots or ExternalKinematics.
    /// </summary>
    public class RemoveSelectedCatalogCommand : TypedCommandBase<CatalogTypeEnums>
    {
        private readonly ICatalogExchangeViewModel catalogExchangeViewModel;

        private readonly IFileSystemAccess fileSystemAccess;

        public RemoveSelectedCatalogCommand([NotNull] ICatalogExchangeViewModel catalogExchangeViewModel, [NotNull] IFileSystemAccess fileSystemAccess)
        {
            this.catalogExchangeViewModel = catalogExchangeViewModel ?? throw new ArgumentNullException(nameof(catalogExchangeViewModel));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
        }


        /// <summary>
        /// Each catalog type branch works on its own collection, selection and remove-button flag
        /// in the view model, and the shared steps run after the switch.
        /// </summary>
        public override void Execute(CatalogTypeEnums parameter)
        {
            switch (parameter)
            {
                case CatalogTypeEnums.Robots:
                    // The path is read before the entry leaves the collection, though the selected
                    // property still points at the removed entry afterwards.
                    string pathDictionaryToRemove = catalogExchangeViewModel.SelectedRobotCatalogVersion.Path;

                    catalogExchangeViewModel.AvailableRobotsVersions.Remove(catalogExchangeViewModel.SelectedRobotCatalogVersion);

                    // Path points at the catalog file, so its parent folder is deleted
                    // recursively; a Path ending in \Robots\3\catalog removes the whole \Robots\3
                    // folder.
                    fileSystemAccess.DeleteDirectory(Path.GetDirectoryName(pathDictionaryToRemove), true);
                    // The selection has not been reassigned yet, so the logged version is the one
                    // just removed.
                    CatalogRemovedFromRepoMessage(parameter, catalogExchangeViewModel.SelectedRobotCatalogVersion);

                    // Becomes null when no remaining entry has IsSelected set.
                    var newSelectedRobotCatalogVersion = catalogExchangeViewModel.AvailableRobotsVersions.FirstOrDefault(x => x.IsSelected);
                    catalogExchangeViewModel.SelectedRobotCatalogVersion = newSelectedRobotCatalogVersion;

                    // The new selection is not treated as chosen for removal, so the button stays
                    // off until something re-enables it.
                    catalogExchangeViewModel.RemoveRobotsCatalogButtonEnabled = false;
                    break;
                case CatalogTypeEnums.ExternalKinematics:
                    string pathDictionaryToRemoveKinematics = catalogExchangeViewModel.SelectedExternalKinematicsCatalogVersion.Path;

                    catalogExchangeViewModel.AvailableExternalKinematicsVersions.Remove(catalogExchangeViewModel.SelectedExternalKinematicsCatalogVersion);

                    fileSystemAccess.DeleteDirectory(Path.GetDirectoryName(pathDictionaryToRemoveKinematics), true);
                    CatalogRemovedFromRepoMessage(parameter, catalogExchangeViewModel.SelectedExternalKinematicsCatalogVersion);

                    var newSelectedExternalKinematicsCatalogVersion = catalogExchangeViewModel.AvailableExternalKinematicsVersions.FirstOrDefault(x => x.IsSelected);
                    catalogExchangeViewModel.SelectedExternalKinematicsCatalogVersion = newSelectedExternalKinematicsCatalogVersion;

                    catalogExchangeViewModel.RemoveExternalKinematicsCatalogButtonEnabled = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Runs after the removal so that the active check only sees the remaining entries;
            // EnableButtons and RefreshUi then act on the updated selection.
            CheckIfOnlyCurrentIsAvailable(parameter);
            catalogExchangeViewModel.EnableButtons();
            catalogExchangeViewModel.RefreshUi();
        }

        /// <summary>
        /// Formats the resource text with the catalog type name and the removed version, and writes
        /// it to the "General" info log.
        /// </summary>
        private static void CatalogRemovedFromRepoMessage(CatalogTypeEnums parameter, CatalogVersionViewModel catalogToRemove)
        {
            string messageToLog = string.Format(Properties.Resources.CatalogExchangeCatalogIsRemovedFromRepository, parameter.ToString(), catalogToRemove.Version);
            MessageLogger.WriteInfo("General", messageToLog);
        }

        /// <summary>
        /// When every remaining version is active, the first one becomes the selected version, its
        /// number is copied into the view model's version property and it is marked IsSelected.
        /// </summary>
        private void CheckIfOnlyCurrentIsAvailable(CatalogTypeEnums parameter)
        {
            switch (parameter)
            {
                case CatalogTypeEnums.Robots:
                    if (catalogExchangeViewModel.AvailableRobotsVersions.All(x => x.IsActive))
                    {
                        // The chained assignment stores the first entry as the selection and keeps
                        // it in lastVersion for the next two steps.
                        var lastVersion = catalogExchangeViewModel.SelectedRobotCatalogVersion = catalogExchangeViewModel.AvailableRobotsVersions.First();

                        catalogExchangeViewModel.RobotCatalogVersion = lastVersion.Version;
                        lastVersion.IsSelected = true;
                    }

                    break;
                case CatalogTypeEnums.ExternalKinematics:
                    if (catalogExchangeViewModel.AvailableExternalKinematicsVersions.All(x => x.IsActive))
                    {
                        var lastVersion = catalogExchangeViewModel.SelectedExternalKinematicsCatalogVersion = catalogExchangeViewModel.AvailableExternalKinematicsVersions.First();

                        catalogExchangeViewModel.ExternalKinematicsVersion = lastVersion.Version;
                        lastVersion.IsSelected = true;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
