/*
 * Footer with OK, Close and copy-to-clipboard buttons for the informations window. OK raises
 * EClose(true) to the host window, while Close shuts down the whole application without raising
 * EClose.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelneVel.PriviVik.Resources;

namespace BelneVel.PriviVik.UserControls
{
	/// <summary>
	/// Interaction logic for DialogFooterControl.xaml
	/// </summary>
	public partial class DialogFooterControl
	{
		public DialogFooterControl()
		{
			InitializeComponent();
			double buttonCopyClipboardWidth;
			// The width comes from a resource string parsed with the current culture; if it
			// doesn't parse, 130 is used.
			if (!double.TryParse(PriviVik.Resources.Resources.CopyClipboardButtonWidth, out buttonCopyClipboardWidth))
			{
				buttonCopyClipboardWidth = 130.0;
			}
			buttonCopyClipboard.Width = buttonCopyClipboardWidth;
		}

		public event Action<bool> EClose;

		private void CloseButtonClick(object sender, RoutedEventArgs e)
		{
			System.Windows.Application.Current.Shutdown();
		}

		private void OkButtonClick(object sender, RoutedEventArgs e)
		{
			if (EClose != null)
			{
				EClose(true);
			}
		}
	}
}
