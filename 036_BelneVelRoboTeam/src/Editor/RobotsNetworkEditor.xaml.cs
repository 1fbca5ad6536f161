using System.Windows.Controls;

namespace BelneVel.RoboTeam.Editor
{
	/// <summary>
	/// Represents the visual editor for a robots network.
	/// </summary>
	public partial class RobotsNetworkEditor : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RobotsNetworkEditor"/>
		/// class that represents the editor of a specific robots network.
		/// </summary>
		public RobotsNetworkEditor()
		{
			// SetKeyboardFocus runs each time the hosting element host is entered, so the method
			// has to stay public even though it does nothing.
			this.InitializeComponent();
		}

		/// <summary>
		/// Sets the keyboard focus inside the control to its internal panel.
		/// </summary>
		public void SetKeyboardFocus()
		{
			// Currently there is no functionality within the robot system
			// visual editor that requires a keyboard focus to be set when
			// the editor is entered. Thus nothing has to be done here.
		}
	}
}
