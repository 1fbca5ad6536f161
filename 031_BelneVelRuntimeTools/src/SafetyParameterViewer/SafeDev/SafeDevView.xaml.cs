namespace BelneVel.RuntimeTools.SafetyParameterViewer.SafeDev
{
	/// <summary>
	/// Interaction logic for SafeDevView.xaml
	/// </summary>
	public partial class SafeDevView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SafeDevView"/> class.
		/// </summary>
		public SafeDevView()
		{
			// Loads the XAML markup; it must run before the view's content is used.
			InitializeComponent();
		}
	}
}
