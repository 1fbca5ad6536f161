using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
	/// <summary>
	/// Event args class for Event DeviceSignals.
	/// </summary>
	public class DeviceSignalsChangedEventArgs : EventArgs
	{
		#region Fields & properties
		/// <summary>
		/// Never null, so handlers can enumerate without checking.
		/// </summary>
		private readonly IEnumerable<IDeviceSignalValue> values;

		/// <summary>
		/// Gets a list of signal values assigned to the signal values changed event.
		/// </summary>
		public IEnumerable<IDeviceSignalValue> Values
		{
			get { return values; }
		}
		#endregion // Fields & properties

		#region Constructors & destructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceSignalsChangedEventArgs"/> class.
		/// </summary>
		/// <param name="_values">The signal values.</param>
		public DeviceSignalsChangedEventArgs(IEnumerable<IDeviceSignalValue> _values)
		{
			// A null argument becomes an empty array, so Values always yields a sequence, possibly
			// empty.
			values = _values ?? new IDeviceSignalValue[0];
		}
		#endregion // Contructors & destructors
	}
}
