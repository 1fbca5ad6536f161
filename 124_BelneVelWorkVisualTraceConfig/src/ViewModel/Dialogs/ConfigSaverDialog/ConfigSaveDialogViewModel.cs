namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using Adapters;
    using DataContracts.Enums;
    using Commands.Dialogs.ConfigSaverDialog;
    using JetBrains.Annotations;
    using CoreUtil.Windows.Input;
    using Logic.OperationContracts;

    /// <summary>
    /// DialogSettings
    /// </summary>
    public class SaveDialogSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether IsDiscardVisible
        /// </summary>
        public bool IsDiscardVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether SelectConfigurationAfterSaving
        /// </summary>
        public bool SelectConfigurationAfterSaving { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsOverwriteCheckedInitially
        /// </summary>
        public bool IsOverwriteCheckedInitially { get; set; }
    }

    /// <summary>
    ///  ConfigSaveDialogViewModel
    /// </summary>
    public class ConfigSaveDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigSaveDialogViewModel"/> class.
        /// </summary>
        public ConfigSaveDialogViewModel([NotNull] IEnumerable<string> existingDisplayNames, [NotNull] ITraceConfigurationServiceProvider serviceProvider, ConfigurationContainer loadedConfigurationContainer, [NotNull] SaveDialogSettings saveDialogSettings)
            : base(existingDisplayNames, serviceProvider, saveDialogSettings.IsOverwriteCheckedInitially)
        {
            // The container is not null-checked here; TemplateNameWithoutSuffix needs it set.
            ConfigurationContainer = loadedConfigurationContainer;
            DialogSettings = saveDialogSettings;

            SaveButtonCommand = new SaveDialogCommand(this);
            DiscardButtonCommand = new RelayCommand(DiscardButtonClick);
            CancelButtonCommand = new RelayCommand(CancelButtonClick);
        }

        public RelayCommand CancelButtonCommand { get; set; }

        public RelayCommand DiscardButtonCommand { get; set; }

        public ICommand SaveButtonCommand { get; set; }

        public SaveDialogSettings DialogSettings { get; private set; }
        
        /// <summary>
        /// Handles the click action on the cancel button.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        private void CancelButtonClick(object obj)
        {
            // Only records the choice; closing the dialog is left to the view.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handles the click action on the discard button.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        private void DiscardButtonClick(object obj)
        {
            // Discard is a separate result from Cancel so callers can drop unsaved changes instead
            // of returning to editing.
            DialogResult = DialogResult.Discard;
        }
    }
}
