/*
 * Code-behind of the import dialog. It needs a non-null view model, makes it the data context, and
 * turns the view model's close request into the dialog's result followed by closing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using BelneVel.Controls.DialogBase;
using BelneVel.UpdateManager.FileImporter.ViewModel;

namespace BelneVel.UpdateManager.FileImporter.View
{
    /// <summary>
    /// Interaction logic for ImportFileDialog.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ImportFileDialog : DialogBase
    {
        public ImportFileDialog([NotNull] ImportFileDialogViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // The view model's close request ends the dialog with its answer.
            viewModel.CloseRequest += (sender, accepted) =>
                                      {
                                          // The accepted flag becomes the DialogResult before the
                                          // window closes, so a caller of ShowDialog receives the
                                          // view model's true or false answer.
                                          DialogResult = accepted;
                                          Close();
                                      };
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
