/*
 * Opens the ENI viewer as a modeless window bound to a new EniViewerViewModel. Keyboard interop is
 * enabled so the WPF window receives keyboard input when it is opened from a Windows Forms host.
 * ResetZoom returns zoomSlider to 1.0.
 */
using System.Windows;

namespace BelneVel.RuntimeTools.EniViewer
{
	public partial class EniViewerWindow : Window
	{
		public EniViewerWindow()
		{
			this.InitializeComponent();
		}

		public static void Show(string filename, string title)
		{
			var window = new EniViewerWindow { DataContext = new EniViewerViewModel(filename, title) };
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(window);
            window.Show();
		}

		public static void Show(string filename)
		{
			var window = new EniViewerWindow { DataContext = new EniViewerViewModel(filename) };
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(window);
            window.Show();
        }

		private void ResetZoom(object sender, RoutedEventArgs e)
		{
			this.zoomSlider.Value = 1.0;
		}
	}
}
