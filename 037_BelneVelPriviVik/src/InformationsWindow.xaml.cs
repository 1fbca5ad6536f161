/*
 * The window closes when the footer raises EClose, taking its DialogResult from the event's flag.
 */
using System.Windows;
using BelneVel.PriviVik.UserControls;

namespace BelneVel.PriviVik
{
	/// <summary>
	/// Interaction logic for InformationsWindow.xaml
	/// </summary>
	public partial class InformationsWindow
	{
		public InformationsWindow()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates footerControl.
			footerControl.EClose += FooterControlEClose;
		}
		
		private void FooterControlEClose(bool dialogResult)
		{
			DialogResult = dialogResult;
			Close();
		}
	}
}
