/*
 * Enables the save dialog's Save action only while the view model has no validation errors. When
 * the overwrite warning is shown, overwriting must also be confirmed through
 * ShouldFileBeOverridden. Executing only sets DialogResult to Save.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.ConfigSaverDialog
{
    public class SaveDialogCommand : ParameterlessCommandBase
    {
        private readonly ConfigSaveDialogViewModel saveDialogViewModel;

        public SaveDialogCommand([NotNull] ConfigSaveDialogViewModel saveDialogViewModel)
        {
            if (saveDialogViewModel == null)
            {
                throw new ArgumentNullException("saveDialogViewModel");
            }

            this.saveDialogViewModel = saveDialogViewModel;
        }

        public override bool CanExecute()
        {
            if (saveDialogViewModel.IsOverrideWarningVisible)
            {
                return !saveDialogViewModel.HasValidationErrors && saveDialogViewModel.ShouldFileBeOverridden;
            }

            return !saveDialogViewModel.HasValidationErrors;
        }

        public override void Execute()
        {
            // Only the result is set here; this command writes no file itself.
            saveDialogViewModel.DialogResult = DialogResult.Save;
        }
    }
}
