/*
 * Code-behind for the telnet view. Double-clicking a command in the history list with the left
 * button runs it again through the view model's ExecuteCommand. With the middle button, the
 * command's text is copied into commandTextBox, which gets focus for editing.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public partial class TelnetClientView : UserControl
    {
        public TelnetClientView()
        {
            this.InitializeComponent();
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var listBox = sender as ListBox;

            if (listBox == null)
            {
                return;
            }

            var item = listBox.SelectedItem as ExecutedCommand;

            if (item == null)
            {
                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Relies on DataContext being the TelnetClientViewModel that the component assigns
                // when it opens the view.
                var viewModel = (TelnetClientViewModel)DataContext;
                viewModel.ExecuteCommand.Execute(item.Command);
            }
            else if (e.MiddleButton == MouseButtonState.Pressed)
            {
                this.commandTextBox.Text = item.Command;
                this.commandTextBox.Focus();
            }
        }
    }
}
