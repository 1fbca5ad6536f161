/*
 * Code-behind for the fonts options view: hovering over a tagged element selects its Option in the
 * page view model, and the two number pickers get their display formats once they have loaded.
 */
namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BelneVel.Debugging;

    /// <summary>
    /// Interaction logic for FontsOptionsControl.xaml
    /// </summary>
    public partial class FontsOptionsControl : UserControl
    {
        public FontsOptionsControl()
        {
            this.InitializeComponent();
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

        private void FontSizePickerLoaded(object sender, RoutedEventArgs e)
        {
            // A new NumberFormatInfo uses culture-independent settings such as "." as the decimal
            // separator, with one decimal digit here so a size such as 10.5 can be shown.
            this.fontSizePicker.NumberFormatInfo = new NumberFormatInfo() { NumberDecimalDigits = 1 };
        }

        private void IndentSizePickerLoaded(object sender, RoutedEventArgs e)
        {
            // Zero decimal digits, so the indent size is formatted as a whole number.
            this.indentSizePicker.NumberFormatInfo = new NumberFormatInfo() { NumberDecimalDigits = 0 };
        }
    }
}
