using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.Debugging;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    /// <summary>
    /// Interaction logic for XmlOptionsPageControl.xaml
    /// </summary>
    public partial class XmlOptionsPageControl : UserControl
    {
        /// <summary>
        /// Creates a new instance of the <see cref="XmlOptionsPageControl"/> class.
        /// </summary>
        public XmlOptionsPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the MouseEnter event, if the <see cref="sender"/> is not null and a
        /// FrameworkElement, an Option is retrieved from the <see cref="sender"/>s Tag.
        /// If a DataContext is not null and a <see cref="OptionsPageViewModel"/> the selected Option
        /// of this DataContext is set to the retrieved Option.
        /// </summary>
        /// <param name="sender">The element that raised the event</param>
        private void MouseEntered(object sender, MouseEventArgs e)
        {
            // Every row in the XAML puts its Option in Tag, so hovering over a row makes it the
            // view model's SelectedOption.
            FrameworkElement el = sender as FrameworkElement;

            if(el == null)
            {
                return;
            }

            // An element whose Tag holds no Option, or a DataContext that is not an
            // OptionsPageViewModel, is ignored and the selection stays unchanged.
            Option option = el.Tag as Option;

            if(option == null)
            {
                return;
            }

            OptionsPageViewModel viewModel = this.DataContext as OptionsPageViewModel;

            if(viewModel == null)
            {
                return;
            }

            viewModel.SelectedOption = option;
        }
    }
}
