/*
 * Shows an about window whose text comes from the bound view model. The hyperlink's target and
 * visible text both come from one resource string. Clicking the link asks the operating system to
 * open that address, and any failure is logged.
 */
using BelneVel.CoreUtil.Logging;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;

namespace BelneVel.AFApplicationCore.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        
        public AboutBox(AboutBoxViewModel viewModel)
        {
            InitializeComponent();
            var url = Properties.Resources.localUrl;
            // The resource string must parse as a Uri here, because the click handler later reads
            // it back from NavigateUri.
            Hyperlink.NavigateUri = new Uri(url);
            HyperlinkText.Text = url;
            DataContext = viewModel;
        }

        private void HandleLinkClick(object sender, RoutedEventArgs e)
        {
            var link = (Hyperlink)sender;
            try
            {
                Process.Start(new ProcessStartInfo(link.NavigateUri.ToString()));
                // Reached only when Process.Start returned without throwing; after a logged
                // failure the event stays unhandled and keeps routing.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

        }
        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
