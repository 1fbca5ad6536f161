/*
 * Code-behind for the CsScid view; it only loads its XAML.
 */
namespace BelneVel.RuntimeTools.SafetyParameterViewer.CsScid
{
	public partial class CsScidView : SafetyParameterViewBase
	{
		public CsScidView()
		{
			this.InitializeComponent();
		}
	}
}
