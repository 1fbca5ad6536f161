using System.Windows.Controls;

namespace BelneVel.RoboTeam.Editor
{
	/// <summary>
	/// Represents the visual editor for a RoboTeam.
	/// </summary>
	public partial class RoboTeamEditor : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RoboTeamEditor"/> class
		/// that represents the editor of a specific RoboTeam.
		/// </summary>
		public RoboTeamEditor()
		{
			// The hosting form calls SetKeyboardFocus every time its element host is entered, so
			// the method has to stay public even though it does nothing.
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
