namespace BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar
{
	using System;

	/// <summary>
	/// Detailed information for an "softkey clicked" event.
	/// </summary>
	public class SoftkeyClickedEventArgs : EventArgs
	{
		private ISoftkey softkey;

		/// <summary>
		/// Initializes a new instance of the <see cref="SoftkeyClickedEventArgs"/> class.
		/// </summary>
		/// <param name="softkey">The softkey which has been clicked</param>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="softkey"/> is null.</exception>
		public SoftkeyClickedEventArgs(ISoftkey softkey)
		{
			// Null is rejected here so handlers can use Softkey without a null check. The property
			// has no setter, so it always stays the clicked key.
			if (softkey == null)
			{
				throw new ArgumentNullException("softkey");
			}

			this.softkey = softkey;
		}

		/// <summary>
		/// Gets the softkey which has been clicked.
		/// </summary>
		public ISoftkey Softkey
		{
			get
			{
				return this.softkey;
			}
		}
	}
}
