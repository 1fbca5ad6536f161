using System.Windows.Controls;


namespace UX.LanviTix.ProcessLayer.Visualization3D.Views
{
	/// <summary>
	/// Interaction logic for ProcessVisuView.xaml
	/// </summary>
	public partial class ProcessVisuView : UserControl
	{
		public ProcessVisuView()
		{
			InitializeComponent();
		}
	}
}
