/*
 * Hosts the add-controller dialog: the view model's CloseRequest, raised by its add command, ends
 * the dialog with a true DialogResult, and closing the window lets the view model dispose its
 * address info service.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using BelneVel.Controls.DialogBase;

namespace BelneVel.UpdateManager.AddDialog
{
    /// <summary>
    /// Interaction logic for AddControllerView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AddControllerView : DialogBase
    {
        public AddControllerView([NotNull] AddControllerViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }
            // Runs on every close, including closes not made through the add command.
            Closed += viewModel.OnClosed;
            viewModel.CloseRequest += (sender, e) =>
                                      {
                                          DialogResult = true;
                                          Close();
                                      };
            DataContext = viewModel;
            InitializeComponent();
        }
  
    }
}
