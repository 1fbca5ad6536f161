using System;
using System.Collections.Generic;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.Obsolete
{
	/// <summary>
	///     Creates extensions to consume the Proconos signal connection
	/// </summary>
	[Obsolete("This extensions for ISignalConnectionService are obsolete. Use ISignalConnection instead. This service offest the same methods as members")]
	public static class ObsoleteExtensions
	{
		/// <summary>
		///     Determines whether the second signal 'b' follows the first signal 'a'.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="a">The first signal of the tuple.</param>
		/// <param name="b">The second signal of the tuple 'a.</param>
		/// <returns>
		///     <value>true</value>
		///     if this instance is follows the specified tuple; otherwise <value>false</value>
		///     .
		/// </returns>
		public static bool Follows(this ISignalConnectionService signalConnection, IConnectionEndPoint a, IConnectionEndPoint b)
		{
			// Two end points are adjacent only if they share memory bank, direction and segment,
			// and a starts exactly where b ends.
			if (a.MemoryBank != b.MemoryBank)
			{
				return false;
			}
			if (a.Direction != b.Direction)
			{
				return false;
			}
			if (signalConnection.GetSegmentId(a.OriginalSignals) != signalConnection.GetSegmentId(b.OriginalSignals))
			{
				return false;
			}
			// Example: if b is at offset 16 and is 8 bits wide, a follows b only at offset 24.
			return a.Offset == (b.Offset + signalConnection.GetBitWidth(b.OriginalSignals));
		}

		/// <summary>
		///     Gets the bit length of the passed signal.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal to get the bit widths.</param>
		/// <returns>The bit width of the signal.</returns>
		/// <remarks>Only signals with a fix width are supported, e.g INTEGER. Unconstrained Signals like Strings are not supported.</remarks>
		public static int GetBitWidth(this ISignalConnectionService signalConnection, ConnectableSignal signal)
		{
			// Widths are summed from the signal kind; an unsupported kind throws
			// ArgumentException.
			switch (signal.SignalKind)
			{
				// Concatenated are not supported, so iterate over sub-signals
				case SignalKind.Concatenated:
					{
						// A concatenated signal's width is the sum of its parts, for example 8
						// plus 16 gives 24.
						int bitWidth = 0;
						foreach (var s in signal.OriginalSignals)
						{
							bitWidth += s.GetBitWidth();
						}
						return bitWidth;
					}
				case SignalKind.Original:
					{
						return signal.OriginalSignal.GetBitWidth();
					}
				case SignalKind.Virtual:
					{
						// Take care: This is a VIRTUAL signal, not a VARIABLE signal.
						// This is wrong modeled in the ConnectableSignal, because his covers Original or VIRTUAL
						return signal.DataType.GetBitWidth();
					}
				default:
					{
						throw new ArgumentException();
					}
			}
		}

		/// <summary>
		///     Gets the bit length of the passed signal.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal to get the bit widths.</param>
		/// <returns>The bit width of the signal.</returns>
		/// <remarks>Only signals with a fix width are supported, e.g INTEGER. Unconstrained Signals like Strings are not supported.</remarks>
		public static int GetBitWidth(this ISignalConnectionService signalConnection, ConnectedSignal signal)
		{
			var connectableSignal = signalConnection.GetConnectableSignal(signal);
			// Throws if the connected signal is null; the lookup result is passed on without a
			// null check.
			return signalConnection.GetBitWidth(connectableSignal);
		}

		/// <summary>
		///     Gets the bit length of the passed signal.
		/// </summary>
		/// <param name="signalConnectionService">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="originalSignals">The original signals to get the bit widths.</param>
		/// <returns>The bit width of the concatenated original signals.</returns>
		/// <remarks>Only signals with a fix width are supported, e.g INTEGER. Unconstrained Signals like Strings are not supported.</remarks>
		public static int GetBitWidth(this ISignalConnectionService signalConnectionService, IEnumerable<ConnectableSignal> originalSignals)
		{
			// An empty sequence gives 0.
			int bitWidth = 0;
			foreach (var s in originalSignals)
			{
				bitWidth += s.GetBitWidth();
			}
			return bitWidth;
		}

		/// <summary>
		///     Gets the associated counter partners of the given signal.
		/// </summary>
		/// <param name="service">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal to get the associated counter partners.</param>
		/// <returns>The associated counter partners.</returns>
		public static IList<ConnectableSignal> GetConnectedSignals(this ISignalConnectionService service, ConnectableSignal signal)
		{
			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}
			var result = new List<ConnectableSignal>();
			// Each connection is reported from the side that is not the given signal, so the
			// result holds the partner signals.
			var connections = service.Connections.GetConnections(signal);
			foreach (var connection in connections)
			{
				var fromSignal = service.GetConnectableSignal(connection.From);
				var toSignal = service.GetConnectableSignal(connection.To);
				// Connections whose end point cannot be resolved are skipped, not reported.
				if (fromSignal == null || toSignal == null)
				{
					continue;
				}
				// Sides are told apart by SystemName; a signal connected to itself adds its own To
				// side.
				if (fromSignal.SystemName == signal.SystemName)
				{
					result.Add(toSignal);
				}
				else
				{
					result.Add(fromSignal);
				}
			}
			return result;
		}

		/// <summary>
		///     Determines whether the two signals are the same.
		/// </summary>
		/// <param name="service">The <see cref="ISignalConnectionService" /></param>
		/// <param name="signal1">The first signal.</param>
		/// <param name="signal2">The second signal.</param>
		/// <returns>
		///     <value>true</value>
		///     if the specified signals are the same; otherwise <value>false</value>
		///     .
		/// </returns>
		public static bool AreSameSignals(this ISignalConnectionService service, ConnectedSignal signal1, ConnectableSignal signal2)
		{
			if (service == null)
			{
				throw new ArgumentNullException("service");
			}
			if (signal1 == null)
			{
				throw new ArgumentNullException("signal1");
			}
			if (signal2 == null)
			{
				throw new ArgumentNullException("signal2");
			}
			var connectableSignal = service.GetConnectableSignal(signal1);
			// Equality is by the original signal's full name, so it holds only when both sides
			// have a single original signal.
			return connectableSignal.OriginalSignal.FullName == signal2.OriginalSignal.FullName;
		}

		/// <summary>
		///     Determines whether the given signal is a field-bus signal.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" /></param>
		/// <param name="signal">The signal.</param>
		/// <returns>
		///     <value>true</value>
		///     if the specified signal is a field-bus signal; otherwise <value>false</value>
		///     .
		/// </returns>
		public static bool IsFieldbusSignal(this ISignalConnectionService signalConnection, ConnectedSignal signal)
		{
			var connectableSignal = signalConnection.GetConnectableSignal(signal);
			// For a concatenated signal only the first part decides; a signal with no parts
			// throws.
			var originalSignal = connectableSignal.OriginalSignal ?? connectableSignal.OriginalSignals[0];
			return originalSignal is IFieldbusSignal;
		}

		/// <summary>
		///     Determines whether the given signal is a field-bus signal.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal.</param>
		/// <returns><value>true</value> if the specified signal is a field-bus signal; otherwise <value>false</value> .</returns>
		public static bool IsFieldbusSignal(this ISignalConnectionService signalConnection, ConnectableSignal signal)
		{
			var originalSignal = signal.OriginalSignal ?? signal.OriginalSignals[0];
			return originalSignal is IFieldbusSignal;
		}

		/// <summary>
		///     Determines whether this signal connected to other signals.
		/// </summary>
		/// <param name="connectionService">The connection service.</param>
		/// <param name="signal">The signal.</param>
		/// <returns>
		///     <value>true</value>
		///     is this instance is connected to other signals; otherwise <value>false</value>
		///     .
		/// </returns>
		public static bool IsConnected(this ISignalConnectionService connectionService, ConnectableSignal signal)
		{
			// Builds the full partner list just to test it for emptiness.
			var connectedSignals = connectionService.GetConnectedSignals(signal);
			return connectedSignals.Count != 0;
		}

		/// <summary>
		///     Determines whether the specified signal is an PROCONOS signal.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal.</param>
		/// <returns>
		///     <value>true</value>
		///     if the specified signal is a PROCONOS signal; otherwise <value>false</value>
		///     .
		/// </returns>
		public static bool IsProconosSignal(this ISignalConnectionService signalConnection, ConnectedSignal signal)
		{
			var connectableSignal = signalConnection.GetConnectableSignal(signal);
			return connectableSignal.IsProconosSignal();
		}

		/// <summary>
		///     Determines whether the specified signal is an KRC variable signal.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal.</param>
		/// <returns>
		///     <value>true</value>
		///     if the specified signal is a KRC variable signal; otherwise <value>false</value>.
		/// </returns>
		public static bool IsKrcVariablesSignal(this ISignalConnectionService signalConnection, ConnectedSignal signal)
		{
			var connectableSignal = signalConnection.GetConnectableSignal(signal);
			return connectableSignal.IsKrcVariablesSignal();
		}

		/// <summary>
		///     Gets the IOType of the original signal.
		/// </summary>
		/// <param name="signalConnection">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal of which the IOType should be returned.</param>
		/// <returns>The IOType of the given signal.</returns>
		/// <remarks>
		///     This method is only useful if the given signal has this information. Consider a concatenated conntable
		///     signal, you don't know which type of signal is returned.
		/// </remarks>
		public static IOType GetIoType(this ISignalConnectionService signalConnection, ConnectedSignal signal)
		{
			var connectableSignal = signalConnection.GetConnectableSignal(signal);
			// For a concatenated signal the type of the first part is returned, which need not
			// match the other parts.
			var originalSignal = connectableSignal.OriginalSignal ?? connectableSignal.OriginalSignals[0];
			return originalSignal.IOType;
		}

		/// <summary>
		///     Gets the segment identifier for the given signal.
		/// </summary>
		/// <param name="signalConnectionService">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="originalSignals">The original signals.</param>
		/// <returns>
		///     The segment identifier for the given signal.
		/// </returns>
		public static int GetSegmentId(this ISignalConnectionService signalConnectionService, IEnumerable<ConnectableSignal> originalSignals)
		{
			// Returns 0 both when there is no original signal and when the first one is not an MP
			// variable, so 0 does not tell "segment 0" apart from "no segment".
			var firstOriginalSignal = ConnectionHelper.GetFirstOriginalSignal(originalSignals);
			if (firstOriginalSignal == null)
			{
				return 0;
			}
			var firstMpVariable = ConnectionHelper.GetOriginalSignals(firstOriginalSignal)[0] as IMpVariable;
			if (firstMpVariable == null)
			{
				return 0;
			}
			return firstMpVariable.SegmentId;
		}

		/// <summary>
		///     Gets the original signals of the given signal.
		/// </summary>
		/// <param name="service">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal.</param>
		/// <returns>The original signals. If the signal is an original signal itself, only this one will be returned.</returns>
		public static IList<IIOSignal> GetOriginalSignals(this ISignalConnectionService service, ConnectedSignal signal)
		{
			var connectableSignal = service.GetConnectableSignal(signal);
			return ConnectionHelper.GetOriginalSignals(connectableSignal);
		}

		/// <summary>
		///     Gets the FDT-Adapter of the signal connection service
		/// </summary>
		/// <param name="service">
		///     The <see cref="ISignalConnectionService" />
		/// </param>
		/// <returns>
		///     the <see cref="ISignalProvider" /> or null
		/// </returns>
		public static ISignalProvider GetFdtAdapter(this ISignalConnectionService service)
		{
			// The provider is looked up by this fully qualified type name; renaming that class
			// breaks the lookup.
			return service.GetSignalProvider("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter");
		}

		/// <summary>
		///     Determines whether the two signals are the same.
		/// </summary>
		/// <param name="service">The <see cref="ISignalConnectionService" /></param>
		/// <param name="signal1">The first signal.</param>
		/// <param name="signal2">The second signal.</param>
		/// <returns>
		///     <value>true</value>
		///     if the specified signals are the same; otherwise <value>false</value>
		///     .
		/// </returns>
		public static bool AreSameSignals(this ISignalConnectionService service, ConnectableSignal signal1, ConnectedSignal signal2)
		{
			if (service == null)
			{
				throw new ArgumentNullException("service");
			}
			if (signal1 == null)
			{
				throw new ArgumentNullException("signal1");
			}
			if (signal2 == null)
			{
				throw new ArgumentNullException("signal2");
			}
			var connectableSignal = service.GetConnectableSignal(signal2);
			return connectableSignal.OriginalSignal.FullName == signal1.OriginalSignal.FullName;
		}

		/// <summary>
		///     Gets the (original) signal for the given connected signal.
		/// </summary>
		/// <param name="service">The <see cref="ISignalConnectionService" />.</param>
		/// <param name="signal">The signal for describing the signal.</param>
		/// <returns>the (original) signal for the given connected signal.</returns>
		public static ConnectableSignal GetConnectableSignal(this ISignalConnectionService service, ConnectedSignal signal)
		{
			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}
			// Resolves by signal and provider system names together, so the same signal name under
			// another provider is a different signal.
			return service.GetConnectableSignal(signal.SignalSystemName, signal.SignalProviderSystemName);
		}
	}
}
