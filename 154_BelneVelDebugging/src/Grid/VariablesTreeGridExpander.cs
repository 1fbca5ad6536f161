namespace BelneVel.Debugging.Grid
{
	using System.Windows;
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// The variables tree grid expander which expands on click.
	/// </summary>
	public class VariablesTreeGridExpander : ToggleButton
	{
		/// <summary>
		/// Initializes static members of the <see cref="VariablesTreeGridExpander"/> class.
		/// </summary>
		static VariablesTreeGridExpander()
		{
			// Uses its own default style key, so the theme can style the expander separately from
			// ToggleButton.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(VariablesTreeGridExpander), new FrameworkPropertyMetadata(typeof(VariablesTreeGridExpander)));
		}
	}
}
