/*
 * Carries a discovery state and an optional frequency, both set by the constructor and left
 * writable through public setters.
 */
namespace BelneVel.KRCModel.Robot.IOControl
{
	using System;

	public class DiscoveryStateChangedEventArgs : EventArgs
	{
		public int? Frequency
		{
			get;
			set;
		}

		public DiscoveryState CurrentState
		{
			get;
			set;
		}

		public DiscoveryStateChangedEventArgs(DiscoveryState state, int? frequency)
		{
			CurrentState = state;
			Frequency = frequency;
		}

		/// <summary>
		/// The enum is nested, so code outside this class names it
		/// DiscoveryStateChangedEventArgs.DiscoveryState.
		/// </summary>
		public enum DiscoveryState
		{
			/// <summary>
			/// Unbekannt.
			/// </summary>
			Unknown,
			/// <summary>
			/// Blinken.
			/// </summary>
			Blink,
			/// <summary>
			/// Stop Blinken.
			/// </summary>
			StopBlinking,
		}
	}
}
