/*
 * Commits the catalog versions picked in the shared view model, first for robots and then for
 * external kinematics. Each pass finds the available entry whose version equals the selected one
 * and swaps any queued path of that catalog type in CatalogsPathsToReplace for the entry's path.
 * It then records that version and leaves only that entry selected. After both passes, null paths
 * are dropped, buttons are re-enabled, the apply button is switched off and the UI is refreshed.
 * All state lives in the view model given to the constructor.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.CatalogExchange.Resources;
using BelneVel.BrisaLio.CatalogExchange.ViewModels;

namespace BelneVel.BrisaLio.CatalogExchange.Command
{
    public class ApplyChangesCommand : ParameterlessCommandBase
    {
        private readonly ICatalogExchangeViewModel catalogExchangeMainViewModel;

        public ApplyChangesCommand(
            [NotNull] ICatalogExchangeViewModel catalogExchangeMainViewModel)
        {
            this.catalogExchangeMainViewModel = catalogExchangeMainViewModel ??
                                                throw new ArgumentNullException("catalogExchangeMainViewModel");
        }

        public override void Execute()
        {
            HandleRobotsChanges();
            HandleExternalKinematicsChanges();

            // Nulls are removed only here, after both passes, because each pass skips its
            // Contains-based removal while any null is present, so Contains is never called on a
            // null path.
            catalogExchangeMainViewModel.CatalogsPathsToReplace.RemoveAll(x => x == null);

            catalogExchangeMainViewModel.EnableButtons();

            // disable ApplyChanges button when changes where performed
            catalogExchangeMainViewModel.ApplyChangesButtonEnabled = false;

            // refresh ui, for the case when _ApplyChangesButtonEnabled didn't change value
            catalogExchangeMainViewModel.RefreshUi();
        }

        private void HandleRobotsChanges()
        {
            var catalogToReplace = catalogExchangeMainViewModel.AvailableRobotsVersions.FirstOrDefault(x
                => x.Version == catalogExchangeMainViewModel.SelectedRobotCatalogVersion?.Version);

            // If no available entry's version equals the selected one, the lookup yields null and
            // this pass leaves paths, versions and selection flags untouched.
            if (catalogToReplace == null) return;

            // Example: with paths ["…\Robots.afc", "…\ExternalKinematics.afc"] and no nulls, the
            // robots path is removed and the new one appended, leaving one path per catalog type.
            // If any path is null, the old robots path stays and the new one is added beside it.
            if (catalogExchangeMainViewModel.CatalogsPathsToReplace.All(x => x != null))
            {
                catalogExchangeMainViewModel.CatalogsPathsToReplace.RemoveAll(x =>
                    x.Contains(CatalogExchangeConstants.RobotsCatalogNameWithExtension));
            }

            catalogExchangeMainViewModel.CatalogsPathsToReplace.Add(catalogToReplace.Path);

            catalogExchangeMainViewModel.RobotCatalogVersion =
                catalogExchangeMainViewModel.SelectedRobotCatalogVersion.Version;

            // Every flag is cleared first, so the matching entry ends up as the only selected one.
            catalogExchangeMainViewModel.AvailableRobotsVersions.ForEach(x => x.IsSelected = false);
            catalogToReplace.IsSelected = true;

            // disable remove Robots catalog button after changes where performed
            catalogExchangeMainViewModel.RemoveRobotsCatalogButtonEnabled = false;
        }

        private void HandleExternalKinematicsChanges()
        {
            var catalogToReplace = catalogExchangeMainViewModel.AvailableExternalKinematicsVersions.FirstOrDefault(x
                => x.Version == catalogExchangeMainViewModel.SelectedExternalKinematicsCatalogVersion?.Version);

            if (catalogToReplace == null) return;

            if (catalogExchangeMainViewModel.CatalogsPathsToReplace.All(x => x != null))
            {
                catalogExchangeMainViewModel.CatalogsPathsToReplace.RemoveAll(x =>
                    x.Contains(CatalogExchangeConstants.ExternalKinematicsNameWithExtension));
            }

            catalogExchangeMainViewModel.CatalogsPathsToReplace.Add(catalogToReplace.Path);

            catalogExchangeMainViewModel.ExternalKinematicsVersion =
                catalogExchangeMainViewModel.SelectedExternalKinematicsCatalogVersion.Version;

            catalogExchangeMainViewModel.AvailableExternalKinematicsVersions.ForEach(x => x.IsSelected = false);
            catalogToReplace.IsSelected = true;

            // disable remove ExternalKinematics catalog button after changes where performed
            catalogExchangeMainViewModel.RemoveExternalKinematicsCatalogButtonEnabled = false;
        }
    }
}
