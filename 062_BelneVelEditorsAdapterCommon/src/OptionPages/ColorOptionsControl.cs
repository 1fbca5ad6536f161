/*
 * Code-behind for the color options view that keeps the page view model's SelectedOption in step
 * with the pointer: hovering over an element whose Tag carries an Option makes that option the
 * selected one.
 */
namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BelneVel.Debugging;

    /// <summary>
    /// Interaction logic for ColorOptionsControl.xaml
    /// </summary>
    public partial class ColorOptionsControl : UserControl
    {
        public ColorOptionsControl()
        {
            this.InitializeComponent();
        }


        private void MouseEntered(object sender, MouseEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                // Elements without an Option in Tag, or a DataContext that is not an
                // OptionsPageViewModel, leave the current selection as it was and the handler
                // simply returns.
                Option option = element.Tag as Option;
                if (option == null)
                {
                    return;
                }

                OptionsPageViewModel viewModel = this.DataContext as OptionsPageViewModel;
                if (viewModel == null)
                {
                    return;
                }
                viewModel.SelectedOption = option;
            }
        }
    }
}
