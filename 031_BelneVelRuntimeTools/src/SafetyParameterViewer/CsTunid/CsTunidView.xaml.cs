/*
 * Code-behind for the CsTunid view; it only loads its XAML.
 */
namespace BelneVel.RuntimeTools.SafetyParameterViewer.CsTunid
{
	public partial class CsTunidView : SafetyParameterViewBase
	{
		public CsTunidView()
		{
			this.InitializeComponent();
		}
	}
}
