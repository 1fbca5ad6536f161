namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlCrcImg
{
	/// <summary>
	/// Interaction logic for SctlCrcImgView.xaml
	/// </summary>
	public partial class SctlCrcImgView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SctlCrcImgView"/> class.
		/// </summary>
		public SctlCrcImgView()
		{
			// Loads the XAML markup; it must run before the view's content is used.
			InitializeComponent();
		}
	}
}
