using System.Windows.Controls;

namespace BelneVel.RoboTeam.Editor
{
	/// <summary>
	/// Represents the visual editor of a cell's kinematic machines; its data context is a
	/// <see cref="Model.KinematicViewModel"/>.
	/// </summary>
	public partial class CellEditor : UserControl
	{
		public CellEditor()
		{
			this.InitializeComponent();
		}
	}
}
