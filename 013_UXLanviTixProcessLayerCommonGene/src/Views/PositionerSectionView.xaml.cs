/*
 * Code-behind that only loads the XAML-defined positioner section view.
 */
using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.Common.General.Views
{
	public partial class PositionerSectionView
	{
		public PositionerSectionView()
		{
			InitializeComponent();
		}
	}
}
