namespace BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection
{
    using System.ComponentModel;
    using System.Windows;
    using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.Enums;
    using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

    /// <summary>
    /// Dialog showing the creation of the dynamic option profile from on-demand packages. Its
    /// data context is an <see cref="IOnDemandProfileCreationViewModel"/>, which decides whether a
    /// button (or the window's X) may close it; the restart button confirms the dialog.
    /// </summary>
    public partial class OnDemandProfileCreationView : Window
    {
        private bool closingByButton;

        public OnDemandProfileCreationView()
        {
            this.InitializeComponent();
        }

        private IOnDemandProfileCreationViewModel ViewModel => this.DataContext as IOnDemandProfileCreationViewModel;

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!this.closingByButton && this.ViewModel != null && !this.ViewModel.DialogShouldClose(OptionProfileCreationButton.XButton))
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        private void RestartButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.CloseBy(OptionProfileCreationButton.RestartButton, true);
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.CloseBy(OptionProfileCreationButton.CloseButton, false);
        }

        private void CloseBy(OptionProfileCreationButton button, bool confirmed)
        {
            if (this.ViewModel != null && !this.ViewModel.DialogShouldClose(button))
            {
                return;
            }

            this.closingByButton = true;
            this.DialogResult = confirmed;
        }
    }
}
