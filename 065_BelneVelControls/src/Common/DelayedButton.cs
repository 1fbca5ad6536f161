using System;

namespace BelneVel.Common.Controls
{
	/// <summary>
	/// A button that ignores a click arriving within <see cref="Delay"/> of the one before,
	/// so a double click adds or removes an entry only once.
	/// </summary>
	public class DelayedButton : System.Windows.Controls.Button
	{
		private DateTime lastClick = DateTime.MinValue;

		/// <summary>
		/// Gets or sets the time during which a further click is ignored.
		/// </summary>
		public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(500);

		protected override void OnClick()
		{
			DateTime now = DateTime.Now;
			if (now - this.lastClick < this.Delay)
			{
				return;
			}

			this.lastClick = now;
			base.OnClick();
		}
	}
}
