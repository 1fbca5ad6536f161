/*
 * Check box whose toggle skips the indeterminate state and runs its Command itself only when the
 * toggle did not come through OnClick.
 */
using System.Windows.Controls;

namespace BelneVel.Controls.CheckBox
{
	public class ThreeStateCheckBox : System.Windows.Controls.CheckBox
	{
		private bool commandHandled = false;

		protected override void OnClick()
		{
			this.commandHandled = true;
			base.OnClick();
		}

		protected override void OnToggle()
		{
			// Toggling goes null to true, true to false and false to true, so a toggle never
			// returns to null.
			if (this.IsChecked.HasValue)
				this.IsChecked = !this.IsChecked.Value;
			else
				this.IsChecked = true;

			// A click sets the flag first because the base click path executes the command itself;
			// without the flag a click would run it twice.
			if (this.Command != null && !this.commandHandled)
				this.Command.Execute(this.CommandParameter);
			this.commandHandled = false;
		}
	}
}
