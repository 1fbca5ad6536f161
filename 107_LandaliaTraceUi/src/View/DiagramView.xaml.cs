using System.Windows;
using System.Windows.Controls;

namespace Landalia.Trace.Ui.View
{
	/// <summary>
	/// Interaction logic for DiagramView.xaml
	/// </summary>
	public partial class DiagramView : UserControl
	{
		/// <summary>
		/// This only hosts the PlotViewEx named DiagramControl declared in the XAML.
		/// </summary>
		public DiagramView()
		{
			InitializeComponent();
		}
	}
}
