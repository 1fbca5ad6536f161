/*
 * Code-behind for the multi-file installer dialog. It applies the application-wide window style
 * and theme background when those resources exist, and it refuses to close while the view model
 * reports that closing is not allowed.
 */
namespace BelneVel.BrisaLio.OptionPackages.Views
{
    using System.ComponentModel;
    using System.Windows;
    using ViewModels;
    using BelneVel.Controls.DialogBase;

    /// <summary>
    /// Interaction logic for MultiFileInstallerView.xaml
    /// </summary>
    public partial class MultiFileInstallerView : DialogBase
    {
        public MultiFileInstallerView()
        {
            this.InitializeComponent();
            // With no current Application, or no resource under that key, the lookup gives null
            // and the dialog keeps its default style.
            var windowStyleTemplate = Application.Current?.TryFindResource("VcWindowStyle");
            if (windowStyleTemplate is Style)
            {
                this.Style = (Style)windowStyleTemplate;
            }

            var themeBgBrush = Application.Current?.TryFindResource("ThemeBgBrush");
            // When the theme brush exists, the list takes it as its background, and an
            // AlternationCount of 0 turns off alternating row styling.
            if (themeBgBrush is System.Windows.Media.Brush)
            {
                this.simpleListBox.Background = (System.Windows.Media.Brush)themeBgBrush;
                this.simpleListBox.AlternationCount = 0;
            }
        }

        /// <summary>
        /// If the DataContext is not a MultiFileInstallerViewModel, closing goes ahead without any
        /// check.
        /// </summary>
        private void DialogOnClosing(object sender, CancelEventArgs e)
        {
            var mfiVm = this.DataContext as MultiFileInstallerViewModel;

            if (mfiVm != null && !mfiVm.CanClose())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Window.Close raises the Closing event, so closing through this button is also subject to
        /// the view model's CanClose veto.
        /// </summary>
        private void ButtonCloseOnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
