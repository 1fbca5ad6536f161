using System;

namespace LanviTix.Properties.Behaviors.AutoCompletion
{
	/// <summary>
	/// Event args used in autocomplete behavior
	/// </summary>
	internal class AutoCompletionClosedEventArgs : EventArgs
	{
		public AutoCompletionClosedEventArgs(bool cancelled)
		{
			Cancelled = cancelled;
		}

		public bool Cancelled { get; set; }

		/// <summary>
		/// Produces, for example, "Cancelled: True".
		/// </summary>
		public override string ToString()
		{
			return $"Cancelled: {Cancelled}";
		}
	}
}
