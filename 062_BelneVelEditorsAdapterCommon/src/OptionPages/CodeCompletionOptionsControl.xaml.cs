/*
 * Code-behind for the code completion options view: hovering over an element tagged with an Option
 * makes that option the selected one in the page's view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.Editors.Common;
using BelneVel.Debugging;


namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    /// <summary>
    /// Interaction logic for CodeCompletionOptionsControl.xaml
    /// </summary>
    public partial class CodeCompletionOptionsControl : UserControl
    {
        public CodeCompletionOptionsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing if the sender is not a FrameworkElement, if its Tag is not an Option, or if
        /// the DataContext is not an OptionsPageViewModel.
        /// </summary>
        void MouseEntered(object sender, MouseEventArgs e)
        {
            var elem = sender as FrameworkElement;
            if (elem == null)
                return;
            var option = elem.Tag as Option;
            if (option == null)
                return;
            var viewModel = DataContext as OptionsPageViewModel;
            if (viewModel == null)
                return;
            viewModel.SelectedOption = option;
        }
    }
}
