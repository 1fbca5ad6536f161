using System.Windows.Controls;

namespace BelneVel.SafetyConfig.CommonWpf
{
	/// <summary>
	/// Text box in which a parameter value is edited; derived boxes add their own input rules.
	/// </summary>
	public class ValueTextBox : TextBox
	{
	}
}
