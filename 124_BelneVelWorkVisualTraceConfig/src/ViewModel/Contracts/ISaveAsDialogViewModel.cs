using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
    /// <summary>
    /// Contract for the save-as dialog. Cells are filtered through CellsCollectionView by
    /// controller type, version and free text.
    /// </summary>
    public interface ISaveAsDialogViewModel
    {
        /// <summary>
        /// Gets or sets the cancel button command.
        /// </summary>
        /// <value>
        /// The cancel button command.
        /// </value>
        RelayCommand CancelButtonCommand { get; set; }

        /// <summary>
        /// Gets the cells.
        /// </summary>
        /// <value>
        /// The cells.
        /// </value>
        ObservableCollection<CellNode> Cells { get; }

        /// <summary>
        /// Gets or sets the dialog result.
        /// </summary>
        /// <value>
        /// The dialog result.
        /// </value>
        DialogResult DialogResult { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        string FileName { get; set; }

        /// <summary>
        /// Gets or sets the generate proposed file name command.
        /// </summary>
        /// <value>
        /// The generate proposed file name command.
        /// </value>
        ICommand GenerateProposedFileNameCommand { get; set; }

        /// <summary>
        /// Gets or sets the save button command.
        /// </summary>
        /// <value>
        /// The save button command.
        /// </value>
        RelayCommand SaveButtonCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [filter is used]; otherwise, <c>false</c>.
        /// </value>
        bool FilterIsUsed { get; set; }

        
        /// <summary>
        /// Gets or sets the filter text.
        /// </summary>
        /// <value>
        /// The filter text.
        /// </value>
        string FilterText { get; set; }

        /// <summary>
        /// Gets or sets the controller type filter.
        /// </summary>
        /// <value>
        /// The controller type filter.
        /// </value>
        string ControllerTypeFilter { get; set; }

        /// <summary>
        /// Gets the versions.
        /// </summary>
        /// <value>
        /// The versions.
        /// </value>
        ObservableCollection<string> Versions { get; }

        /// <summary>
        /// Gets or sets the version filter.
        /// </summary>
        /// <value>
        /// The version filter.
        /// </value>
        string VersionFilter { get; set; }

        /// <summary>
        /// Gets or sets the version text.
        /// </summary>
        /// <value>
        /// The version text.
        /// </value>
        string VersionText { get; set; }

        /// <summary>
        /// Returns the value of the <see cref="ISaveAsDialogViewModel.FilterChangedCommand" /> property.
        /// </summary>
        /// <value>
        /// The filter changed command.
        /// </value>
        ICommand FilterChangedCommand { get; }

        /// <summary>
        /// Gets the controller types.
        /// </summary>
        /// <value>
        /// The controller types.
        /// </value>
        ObservableCollection<string> ControllerTypes { get; }

        /// <summary>
        /// Gets the cells collection view used for filtering.
        /// </summary>
        /// <value>
        /// The cells collection view.
        /// </value>
        ICollectionView CellsCollectionView { get; }

        /// <summary>
        /// Gets the localized show all text.
        /// </summary>
        /// <value>
        /// The localized show all text.
        /// </value>
        string LocalizedShowAllText { get; }
    }
}
