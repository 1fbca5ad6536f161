namespace BelneVel.BrisaLio.CredentialsProvider
{
    using System.Windows;

    /// <summary>
    /// Dialog asking for a user name and password; its data context is a
    /// <see cref="UserNamePasswordViewModel"/>, which gets a copy of the typed password.
    /// </summary>
    public partial class UserNamePasswordWindow : Window
    {
        public UserNamePasswordWindow()
        {
            this.InitializeComponent();
            this.Loaded += (sender, e) => this.userNameTextBox.Focus();
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is UserNamePasswordViewModel viewModel)
            {
                viewModel.Password?.Dispose();
                viewModel.Password = this.passwordBox.SecurePassword.Copy();
            }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
