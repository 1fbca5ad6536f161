/*
 * Builds a fixed-size message window in code: wrapping text at most 500 pixels wide above a
 * right-aligned row of buttons. Each change of the data context refills the title, text and
 * buttons from a LandaliaMessageBoxViewModel. A click writes the button's result into that view
 * model and sets DialogResult, which closes the window when it was shown with ShowDialog.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace BelneVel.Controls.MessageBox
{
    /// <summary>
    /// The product's message box window; shows the <see cref="LandaliaMessageBoxViewModel"/> set as data context and
    /// writes the chosen button into its result.
    /// </summary>
    public class LandaliaMessageBoxDialog : Window
    {
        private readonly StackPanel buttons;
        private readonly System.Windows.Controls.TextBlock text;

        public LandaliaMessageBoxDialog()
        {
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.text = new System.Windows.Controls.TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 10), MaxWidth = 500 };
            this.buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(this.text);
            panel.Children.Add(this.buttons);
            this.Content = panel;
            // Setting DataContext is what fills the window; a data context that is not the view
            // model clears the buttons but leaves the old title and text.
            this.DataContextChanged += (sender, e) => this.Show(e.NewValue as LandaliaMessageBoxViewModel);
        }

        /// <summary>
        /// Gets or sets the automation id of the window.
        /// </summary>
        public string AutomationId
        {
            get => AutomationProperties.GetAutomationId(this);
            // Null is stored as an empty string.
            set => AutomationProperties.SetAutomationId(this, value ?? string.Empty);
        }

        private void Show(LandaliaMessageBoxViewModel viewModel)
        {
            this.buttons.Children.Clear();
            if (viewModel == null)
            {
                return;
            }

            this.Title = viewModel.Caption;
            this.text.Text = viewModel.Message;
            // OK and any value not listed get a single OK button; buttons appear left to right in
            // the order they are added.
            switch (viewModel.Buttons)
            {
                case MessageBoxButton.OKCancel:
                    this.AddButton(viewModel, "OK", MessageBoxResult.OK);
                    this.AddButton(viewModel, "Cancel", MessageBoxResult.Cancel);
                    break;
                case MessageBoxButton.YesNo:
                    this.AddButton(viewModel, "Yes", MessageBoxResult.Yes);
                    this.AddButton(viewModel, "No", MessageBoxResult.No);
                    break;
                case MessageBoxButton.YesNoCancel:
                    this.AddButton(viewModel, "Yes", MessageBoxResult.Yes);
                    this.AddButton(viewModel, "No", MessageBoxResult.No);
                    this.AddButton(viewModel, "Cancel", MessageBoxResult.Cancel);
                    break;
                default:
                    this.AddButton(viewModel, "OK", MessageBoxResult.OK);
                    break;
            }
        }

        private void AddButton(LandaliaMessageBoxViewModel viewModel, string caption, MessageBoxResult result)
        {
            // Only the Cancel button is marked IsCancel, so Escape clicks it; a YesNo box has no
            // such button.
            var button = new System.Windows.Controls.Button { Content = caption, MinWidth = 70, Margin = new Thickness(5, 0, 0, 0), IsCancel = result == MessageBoxResult.Cancel };
            button.Click += (sender, e) =>
            {
                // The cast keeps the numeric value, so each MessageResult member used here must
                // have the same number as its MessageBoxResult.
                viewModel.Result = (BelneVel.Editors.Common.Contracts.MessageResult)result;
                // Only OK and Yes give true; No and Cancel give false.
                this.DialogResult = result != MessageBoxResult.Cancel && result != MessageBoxResult.No;
            };
            this.buttons.Children.Add(button);
        }
    }
}
