/*
 * Opens the event logger as a modeless window bound to a new view model for the given container.
 * EnableModelessKeyboardInterop lets the window take keyboard input when it is shown from a
 * Windows Forms host.
 */
using System.Windows;
using System.Windows.Forms.Integration;
using Syritia.Fdt.Container;
using BelneVel.RuntimeTools.FdtContainerEventLogger;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	public partial class FdtContainerEventLoggerView : Window
	{
		public FdtContainerEventLoggerView()
		{
			InitializeComponent();
		}
		public static void Show(ISyritiaFdtContainer fdtContainer)
		{
			FdtContainerEventLoggerView window = new FdtContainerEventLoggerView
			{
				DataContext = new FdtContainerEventLoggerViewModel(fdtContainer)
			};
			ElementHost.EnableModelessKeyboardInterop(window);
			window.Show();
		}
	}
}
