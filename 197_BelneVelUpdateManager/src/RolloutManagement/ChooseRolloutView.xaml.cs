/*
 * Dialog bound to the rollout-choosing view model. When the view model raises CloseRequest, the
 * dialog closes with DialogResult true.
 */
namespace BelneVel.UpdateManager.RolloutManagement
{
    using System.Diagnostics.CodeAnalysis;
    using Controls.DialogBase;
    using ViewModels;

    [ExcludeFromCodeCoverage]
    public partial class ChooseRolloutView : DialogBase
    {
        internal ChooseRolloutView(ChooseRolloutViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new System.ArgumentNullException(nameof(viewModel));
            }

            viewModel.CloseRequest += (sender, e) =>
            {
                this.DialogResult = true;
                this.Close();
            };

            // DataContext is set before InitializeComponent so XAML bindings find the view model
            // when first evaluated.
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
