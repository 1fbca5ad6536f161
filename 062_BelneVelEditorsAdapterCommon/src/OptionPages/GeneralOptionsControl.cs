/*
 * Code-behind for the general options view that sends two kinds of input to the same place: a
 * change of list box selection and the pointer entering a tagged element both set the view model's
 * SelectedOption to the Option found in the element's Tag.
 */
namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BelneVel.Debugging;

    /// <summary>
    /// Interaction logic for GeneralOptionsControl.xaml
    /// </summary>
    public partial class GeneralOptionsControl : System.Windows.Controls.UserControl
    {
        public GeneralOptionsControl()
        {
            this.InitializeComponent();
        }


        private void SelectedOptionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox == null)
            {
                return;
            }

            // The selected value itself must be a Control carrying an Option in its Tag; when the
            // selection is cleared SelectedValue is null, so the handler returns and
            // SelectedOption keeps its previous option.
            Control item = listBox.SelectedValue as Control;
            if (item == null)
            {
                return;
            }
            Option option = item.Tag as Option;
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

        private void MouseEntered(object sender, MouseEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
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
