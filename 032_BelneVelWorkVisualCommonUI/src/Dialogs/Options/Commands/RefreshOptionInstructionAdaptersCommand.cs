/*
 * Keeps the options message dialog's "refresh instruction adapters" action bound to its view model
 * as a WPF command. Execute hands the view model's UseHistory flag and adapter collection to
 * OptionDialogViewModelHelper, and CanExecute mirrors ShouldRestoreHistoryMessageBeShown. The
 * constructor subscribes to the view model's PropertyChanged, so the UI re-queries CanExecute
 * whenever that property is raised.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Commands
{
    public class RefreshOptionInstructionAdaptersCommand : ICommand
    {
        private readonly OptionMessageDialogViewModel optionMessageDialogViewModel;

        public RefreshOptionInstructionAdaptersCommand(OptionMessageDialogViewModel optionMessageDialogViewModel)
        {
            if (optionMessageDialogViewModel == null)
            {
                throw new ArgumentNullException("optionMessageDialogViewModel");
            }

            this.optionMessageDialogViewModel = optionMessageDialogViewModel;
            // Without this subscription, a button bound to the command would keep its first
            // enabled state.
            optionMessageDialogViewModel.PropertyChanged += OptionMessageDialogViewModelPropertyChanged;
        }
        #region ICommand Members

        public void Execute(object parameter)
        {
            OptionDialogViewModelHelper.RefreshOptionInstructionAdapters(optionMessageDialogViewModel.UseHistory, optionMessageDialogViewModel.OptionInstructionAdapters);
        }

        public bool CanExecute(object parameter)
        {
            return optionMessageDialogViewModel.ShouldRestoreHistoryMessageBeShown;
        }

        public event EventHandler CanExecuteChanged;
        #endregion

        private void OptionMessageDialogViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names are ignored so the UI does not re-query on every view model
            // change.
            if (e.PropertyName != "ShouldRestoreHistoryMessageBeShown")
            {
                return;
            }
            
            // The handler is copied to a local first so that an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            EventHandler canExecuteChangedHandler = CanExecuteChanged;
            if (canExecuteChangedHandler != null)
            {
                canExecuteChangedHandler(this, EventArgs.Empty);
            }            
        }
    }
}
