using System;
using System.Windows.Input;
using BelneVel.UpdateManager.BundleManagement.Model;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    /// <summary>
    /// View model that handles all necessary logic for bundle lists
    /// </summary>
    public interface IBundleManagerViewModel
    {
        /// <summary>
        /// Occurs when the <see cref="IsModified"/> gets set.
        /// </summary>
        event EventHandler IsModifiedChanged;

        /// <summary>
        /// Gets the add instructions command.
        /// </summary>
        /// <value>
        /// The add instructions command.
        /// </value>
        ICommand AddInstructionsCommand { get; }

        /// <summary>
        /// Gets the bundle view model.
        /// </summary>
        /// <value>
        /// The bundle view model.
        /// </value>
        BundleViewModel BundleViewModel { get; }

        /// <summary>
        /// Gets the clear instructions command.
        /// </summary>
        /// <value>
        /// The clear instructions command.
        /// </value>
        ICommand ClearInstructionsCommand { get; }

        /// <summary>
        /// Gets the create instructions command.
        /// </summary>
        /// <value>
        /// The create instructions command.
        /// </value>
        ICommand CreateInstructionCommand { get; }


        /// <summary>
        /// Gets the export bundle command.
        /// </summary>
        /// <value>
        /// The export bundle command.
        /// </value>
        ICommand ExportBundleCommand { get;}

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IBundleManagerViewModel" /> is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        bool IsModified { get; set; }

        /// <summary>
        /// Occurs when closing is requested.
        /// </summary>
        event EventHandler CloseRequest;

        /// <summary>
        /// Gets the move down command.
        /// </summary>
        /// <value>
        /// The move down command.
        /// </value>
        ICommand MoveDownCommand { get; }

        /// <summary>
        /// Gets the move up command.
        /// </summary>
        /// <value>
        /// The move up command.
        /// </value>
        ICommand MoveUpCommand { get; }

        /// <summary>
        /// Gets the open bundle settings command.
        /// </summary>
        /// <value>
        /// The open bundle settings command.
        /// </value>
        ICommand OpenBundleSettingsCommand { get; }

        /// <summary>
        /// Gets the package browser view model.
        /// </summary>
        /// <value>
        /// The package browser view model.
        /// </value>
        PackageBrowserViewModel PackageBrowserViewModel { get; }

        /// <summary>
        /// Gets the remove instructions command.
        /// </summary>
        /// <value>
        /// The remove instructions command.
        /// </value>
        ICommand RemoveInstructionsCommand { get; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        IBundleSettings Settings { get; }

        /// <summary>
        /// Saves actual bundle.
        /// </summary>
        void Save();

        /// <summary>
        /// Checks and saves if modified.
        /// </summary>
        /// <returns>true if unmodified or saved</returns>
        bool ConfirmBundleSave();
    }
}
