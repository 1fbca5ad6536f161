using System.Windows.Controls;

namespace BelneVel.Common.Controls
{
	/// <summary>
	/// A user control that the views take as the base of controls whose named parts are reached from code.
	/// </summary>
	public class ReflectableUserControl : UserControl
	{
	}
}
