/*
 * Implements IRenamingDialog as a WPF window backed by a RenameDialogViewModel built from the
 * title and initial name. The view model holds a reference to this window so its rename command
 * can close it. On load, the name box is focused and its text selected, so typing replaces the old
 * name. On closing, the view model's Result is copied into DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Editors.Krl.Refactoring
{
    /// <summary>
    ///   Interaction logic for RenameDialog.xaml
    /// </summary>
    public partial class RenameDialog : IRenamingDialog
    {
        private RenameDialogViewModel viewModel;

        public RenameDialog(string title, string initialName)
        {
            InitializeComponent();
            this.viewModel = new RenameDialogViewModel(title, initialName);
            this.viewModel.View = this;
            DataContext = this.viewModel;
            this.Loaded += this.RenameViewLoaded;
        }

        public string SelectedName
        {
            get
            {
                return this.viewModel.NewName;
            }
        }

        /// <summary>
        /// Silent is simply the inverse of the view model's OpenInvolvedFiles checkbox value.
        /// </summary>
        public bool Silent 
        {
            get
            {
                return !this.viewModel.OpenInvolvedFiles;
            }

            set
            {
                this.viewModel.OpenInvolvedFiles = !value;
            }
        }

        /// <summary>
        /// Each rule receives the candidate name and returns null to accept it, or a message
        /// explaining why the rename is blocked.
        /// </summary>
        public void AddValidationRule(Func<string, string> validationRule)
        {
            this.viewModel.ValidationRules.Add(validationRule);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            var viewModel = this.DataContext as RenameDialogViewModel;
            if (viewModel != null)
            {
                // Result stays null unless the rename command set it to true, so closing the
                // window any other way copies null.
                this.DialogResult = viewModel.Result;
            }

            base.OnClosing(e);
        }

        private void RenameViewLoaded(object sender, RoutedEventArgs e)
        {
            this.newNameTextBox.Focus();
            this.newNameTextBox.SelectAll();
        }
    }
}
