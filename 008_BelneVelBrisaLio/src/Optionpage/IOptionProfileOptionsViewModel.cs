/*
 * Backs an options page for option profiles and on-demand package repositories. It holds an
 * editable, ordered list of repository entries with add, remove, move-up, move-down and
 * folder-selection commands. It also offers a package check command with its result text,
 * credential input state, settings for automatic activation, dynamic profile creation and
 * disabling best-profile inspection, and the update strategy choice.
 * SaveConfigurationAndCredentials stores the page's settings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.Optionpage
{
    public interface IOptionProfileOptionsViewModel
    {
        ICommand AddRepositoryCommand { get; }

        string CheckPackagesButtonToolTip { get; set; }

        ICommand CheckPackagesCommand { get; }

        string CheckPackagesResult { get; set; }

        string CredentialsInputControlsTooltip { get; set; }

        bool EnableCheckPackagesButton { get; set; }

        bool EnableCredentialsInputControls { get; set; }

        bool IsAutomaticActivationEnabled { get; set; }

        bool IsAutomaticActivationEnabledCheckboxEnabled { get; }

        bool IsAutomaticDynamicProfileCreationEnabled { get; set; }

        bool IsAutomaticDynamicProfileCreationEnabledCheckBoxEnabled { get; }

        bool IsBestProfileInspectionDisabled { get; set; }

        /// <summary>
        /// Read-only view state for whether a repository entry is selected; commands that act on
        /// one entry can depend on it.
        /// </summary>
        bool IsRepositorySelected { get; }

        ICommand MoveRepositoryDownCommand { get; }

        ICommand MoveRepositoryUpCommand { get; }

        ObservableCollection<OptionPackageRepositoryInfoAdapter> OptionPackageRepositoryInfos { get; }

        ICommand RemoveRepositoryCommand { get; }

        OptionPackageRepositoryInfoAdapter SelectedOptionPackageRepositoryInfo { get; set; }

        ICommand SelectFolderCommand { get; }

        bool ShowPackageCheckResult { get; set; }

        void SaveConfigurationAndCredentials();

        /// <summary>
        /// Updates the enabled state of controls according to the kind of repository path involved.
        /// </summary>
        void SetControlsStateBasedOnPathType();

        /// <summary>
        /// UpdateStrategies lists the available choices. UpdateStrategy has only a getter, so this
        /// interface offers no way to set it.
        /// </summary>
        IEnumerable<OnDemandOptionPackageUpdateStrategy> UpdateStrategies { get; }
        OnDemandOptionPackageUpdateStrategy UpdateStrategy { get; }

        /// <summary>
        /// Validates the entries in OptionPackageRepositoryInfos.
        /// </summary>
        void ValidateRepositoryInfos();
    }
}
