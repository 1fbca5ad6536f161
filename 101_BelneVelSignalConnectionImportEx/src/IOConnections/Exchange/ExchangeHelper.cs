/*
 * Gathers and compares I/O signals for the import/export exchange, and holds no state: each method
 * works only from its arguments. Provider and tree-item signals are collected by a breadth-first
 * walk with a queue, and some results are keyed into dictionaries by provider and display path.
 * Fieldbus signals are compared by bit offset, width, name, IO type and type. Many methods reason
 * over half-open bit ranges [offset, offset + width) to find signals that user-defined or
 * byte-swapped signals overlap, hide or cross. The range methods that use yield run their argument
 * checks only when enumeration starts, not when called.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using SC = Syritia.SignalConnection;

	using Syritia.SignalConnection;
	using BelneVel.Atoms.Device;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.Common.Enums;
	using BelneVel.SignalConnection.Common.KrcSpecific;
	using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

	public class ExchangeHelper : IExchangeHelper
	{
		/// <summary>
		/// Outer key is the last dot-separated part of the provider SystemName, e.g. "A.B.Io" gives
		/// "Io", so two providers ending alike leave only the later one's dictionary. Inner keys
		/// come from GetSignalPath, and a repeated key keeps the last signal seen.
		/// </summary>
		public IDictionary<string, IDictionary<string, ConnectableSignal>> CreateSignalsDictionary(ISignalConnectionService connectionService)
		{
			var result = new Dictionary<string, IDictionary<string, ConnectableSignal>>();

			//traverse all signal provider and put all connectable signal in to an dictionary
			foreach (SC::ISignalProvider provider in connectionService.SignalProviders)
			{
				var signalDictionary = new Dictionary<string, ConnectableSignal>();
				//use last part of the full name as the provider key
				string providerKey = provider.SystemName.Split('.').Last();

				//traverse all tree items of the provider
				var queue = new Queue<SC::ITreeItem>(provider.TreeItems);

				// Breadth-first walk: each dequeued item's signals are handled before its
				// sub-items, which are queued behind the items already waiting.
				while (queue.Count != 0)
				{
					SC::ITreeItem treeItem = queue.Dequeue();

					foreach (SC::IIOSignal signal in provider.GetIOSignals(treeItem))
					{
						//convert to connectableSignal
						var connectableSignal = connectionService.GetConnectableSignalsFromOriginalSignals(new SC::IIOSignal[] { signal }).FirstOrDefault();

						if (connectableSignal != null)
						{
							string displayPath = provider.GetDisplayPath(signal);

							//construct key
							string key = GetSignalPath(displayPath, connectableSignal.DisplayName);

							//cache signal
							signalDictionary[key] = connectableSignal;
						}
					}

					//go through from recursively
					foreach (SC::ITreeItem subItem in treeItem.SubItems)
					{
						queue.Enqueue(subItem);
					}
				}
				result[providerKey] = signalDictionary;
			}
			return result;
		}

		/// <summary>
		/// An unknown provider name gives an empty list rather than an exception; otherwise signals
		/// come in breadth-first tree order.
		/// </summary>
		public IList<SC::IIOSignal> GetSignalsByProvider(ISignalConnectionService connectionService, string providerName)
		{
			var result = new List<SC::IIOSignal>();

			//iterate over item and add signal
			SC::ISignalProvider provider = connectionService.GetSignalProvider(providerName);

			if (provider != null)
			{
				var queue = new Queue<SC::ITreeItem>(provider.TreeItems);

				while (queue.Count != 0)
				{
					SC::ITreeItem treeItem = queue.Dequeue();

					result.AddRange(provider.GetIOSignals(treeItem));

					//go through from recursively
					foreach (SC::ITreeItem subItem in treeItem.SubItems)
					{
						queue.Enqueue(subItem);
					}
				}
			}

			return result;
		}

		public string GetSignalPath(ConnectedSignal signal)
		{
			return this.GetSignalPath(signal.DisplayPath, signal.DisplayName);
		}

		/// <summary>
		/// A nonzero offset uses the signal's own Name. Otherwise it uses the second '/'-separated
		/// part of the original's FullName, e.g. "Dev/Sig/x" gives "Sig", and a FullName without
		/// '/' makes the index throw.
		/// </summary>
		public string GetSignalName(IUserDefinedFdtSignal signal)
		{
			if (signal.Offset != 0)
			{
				return signal.Name;
			}
			else
			{
				return signal.OriginalSignal.FullName.Split('/')[1];
			}
		}

		/// <summary>
		/// Follows the same Offset test as GetSignalName, so the lookup type tells which of the two
		/// name sources it returned.
		/// </summary>
		public NameLookupType GetNameLookupType(IUserDefinedFdtSignal signal)
		{
			if (signal.Offset != 0)
			{
				return NameLookupType.Offset;
			}
			else
			{
				return NameLookupType.Original;
			}
		}

		/// <summary>
		/// A process channel proxy always counts as its original. A user-defined signal counts only
		/// with zero offset and matching data type, bit width and name. Any other signal type
		/// throws.
		/// </summary>
		public bool EqualsOriginalSignal(Common.KrcSpecific.IFdtSignal signal)
		{
			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			if (signal is Common.KrcSpecific.ILandaliaProcessChannelProxy)
			{
				return true;
			}

			Common.KrcSpecific.IUserDefinedFdtSignal userDefinedSignal = signal as Common.KrcSpecific.IUserDefinedFdtSignal;

			if (userDefinedSignal != null)
			{
				return userDefinedSignal.OriginalSignal.DataType == userDefinedSignal.DataType &&
					userDefinedSignal.Offset == 0 &&
					userDefinedSignal.OriginalSignal.GetBitWidth() == userDefinedSignal.GetBitWidth() &&
					userDefinedSignal.OriginalSignal.Name == userDefinedSignal.Name;
			}

			throw new System.InvalidOperationException("signal type of " + signal.GetType()?.ToString() + " is not supported");
		}

		/// <summary>
		/// Checks run in order and the first mismatch returns false. Data types are compared
		/// through GetFdtSignalType, so two types with the same fdt signal type count as equal.
		/// Neither argument is checked for null.
		/// </summary>
		public bool Equals(IFdtSignal signal1, IFdtSignal signal2)
		{
			if (signal1.Address.TotalBitOffset != signal2.Address.TotalBitOffset)
			{
				return false;
			}

			if (signal1.GetBitWidth() != signal2.GetBitWidth())
			{
				return false;
			}

			if (signal1.Name != signal2.Name)
			{
				return false;
			}

			if (signal1.IOType != signal2.IOType)
			{
				return false;
			}

			if (signal1.DataType.GetFdtSignalType() != signal2.DataType.GetFdtSignalType())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Replaces the last segment of displayPath with displayName and keeps whichever separator
		/// comes last. Example: "Bus/Dev/Old" with "New" becomes "Bus/Dev" + '/' + "New". Mixed
		/// "a\b/c" cuts at the later '/', giving "a\b/New". A blank path returns displayName alone.
		/// </summary>
		public string GetSignalPath(string displayPath, string displayName)
		{
			if (string.IsNullOrWhiteSpace(displayPath))
			{
				return displayName;
			}

			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}", displayPath.Remove(Math.Max(displayPath.LastIndexOf('/'), displayPath.LastIndexOf('\\'))), displayPath.LastIndexOf('/') > displayPath.LastIndexOf('\\') ? '/' : '\\', displayName);
		}

		/// <summary>
		/// Same breadth-first walk as the other collectors, keeping only signals that are
		/// IAnalogKrcSignal.
		/// </summary>
		public IList<IAnalogKrcSignal> GetAnalogKrcSignals(IKrcIoAdapter krcIoAdapter)
		{
			var result = new List<IAnalogKrcSignal>();
			var queue = new Queue<SC::ITreeItem>(krcIoAdapter.TreeItems);

			while (queue.Count != 0)
			{
				SC::ITreeItem treeItem = queue.Dequeue();

				foreach (SC::IIOSignal signal in krcIoAdapter.GetIOSignals(treeItem))
				{
					IAnalogKrcSignal analogSignal = signal as IAnalogKrcSignal;
					if (analogSignal != null)
					{
						result.Add(analogSignal);
					}
				}

				//go through from recursively
				foreach (SC::ITreeItem subItem in treeItem.SubItems)
				{
					queue.Enqueue(subItem);
				}
			}

			return result;
		}

		/// <summary>
		/// True when the signal sits at either end of any connection, matched by provider system
		/// name and by FullName against SignalSystemName.
		/// </summary>
		public bool SignalIsConnected(SC::IIOSignal signal, ISignalConnectionService connectionService)
		{
			return connectionService.Connections.AllConnections.Any(c => (c.From.SignalProviderSystemName == signal.SignalProviderSystemName && c.From.SignalSystemName == signal.FullName) || (c.To.SignalProviderSystemName == signal.SignalProviderSystemName && c.To.SignalSystemName == signal.FullName));
		}

		/// <summary>
		/// Direction-sensitive: fromSignal must be the connection's From end and toSignal its To
		/// end.
		/// </summary>
		public bool IsConnected(SC::IConnection connection, ConnectableSignal fromSignal, ConnectableSignal toSignal)
		{
			return connection.From.SignalProviderSystemName == fromSignal.SignalProviderSystemName &&
				connection.From.SignalSystemName == fromSignal.SystemName &&
				connection.To.SignalProviderSystemName == toSignal.SignalProviderSystemName &&
				connection.To.SignalSystemName == toSignal.SystemName;
		}

		/// <summary>
		/// Tries both directions through IsConnected, so a connection is found whichever way it was
		/// made; the first match in AllConnections wins, and null means none.
		/// </summary>
		public SC::IConnection GetConnection(ConnectableSignal fromSignal, ConnectableSignal toSignal, ISignalConnectionService connectionService)
		{
			foreach (SC::IConnection con in connectionService.Connections.AllConnections)
			{
				if (this.IsConnected(con, fromSignal, toSignal) || this.IsConnected(con, toSignal, fromSignal))
				{
					return con;
				}
			}

			return null;
		}

		/// <summary>
		/// Controller types starting with "V", in any case, use the ANAIN/ANA naming; all others
		/// use the bracketed system variable form. Index 3 as input gives "ANAIN3" or "$ANIN[3]".
		/// Any IOType other than Input or Output throws.
		/// </summary>
		public string GetAnalogSignalName(IDeviceController controller, int index, IOType ioType)
		{
			if (controller.ControllerType.StartsWith("V", StringComparison.InvariantCultureIgnoreCase)) 
			{
				switch (ioType)
				{
					case IOType.Input: return string.Format(System.Globalization.CultureInfo.InvariantCulture, "ANAIN{0}", index);
					case IOType.Output: return string.Format(System.Globalization.CultureInfo.InvariantCulture, "ANA{0}", index);
					default: throw new System.ArgumentException("IOType " + ioType.ToString() + " is not supported!");
				}
			}
			else 
			{
				switch (ioType) 
				{
					case IOType.Input: return string.Format(System.Globalization.CultureInfo.InvariantCulture, "$ANIN[{0}]", index);
					case IOType.Output: return string.Format(System.Globalization.CultureInfo.InvariantCulture, "$ANOUT[{0}]", index);
					default: throw new System.ArgumentException("IOType " + ioType.ToString() + " is not supported!");
				}
			}

		}

		/// <summary>
		/// Groups entries by Device, keeping their input order within each group.
		/// </summary>
		public IDictionary<string, IList<UserDefinedFieldbusSignalData>> CreateUserDefinedFieldbusSignalsDictionary(IList<UserDefinedFieldbusSignalData> userDefinedFieldbusSignals)
		{
			if (userDefinedFieldbusSignals == null)
			{
				throw new System.ArgumentNullException("userDefinedFieldbusSignals");
			}

			var userDefinedFieldbusSignalDictionary = new Dictionary<string, IList<UserDefinedFieldbusSignalData>>();

			foreach (UserDefinedFieldbusSignalData data in userDefinedFieldbusSignals)
			{
				if (!userDefinedFieldbusSignalDictionary.ContainsKey(data.Device))
				{
					userDefinedFieldbusSignalDictionary[data.Device] = new List<UserDefinedFieldbusSignalData>();
				}

				userDefinedFieldbusSignalDictionary[data.Device].Add(data);
			}

			return userDefinedFieldbusSignalDictionary;
		}

		/// <summary>
		/// Same Device grouping as the user-defined dictionary, for swapped entries.
		/// </summary>
		public IDictionary<string, IList<SwappedFieldbusSignalData>> CreateSwappedFieldbusSignalDictionary(IEnumerable<SwappedFieldbusSignalData> swappedFieldbusSignals)
		{
			if (swappedFieldbusSignals == null)
			{
				throw new System.ArgumentNullException("swappedFieldbusSignals");
			}

			var swappedFieldbusSignalDictionary = new Dictionary<string, IList<SwappedFieldbusSignalData>>();

			foreach (SwappedFieldbusSignalData data in swappedFieldbusSignals)
			{
				if (!swappedFieldbusSignalDictionary.ContainsKey(data.Device))
				{
					swappedFieldbusSignalDictionary[data.Device] = new List<SwappedFieldbusSignalData>();
				}

				swappedFieldbusSignalDictionary[data.Device].Add(data);
			}

			return swappedFieldbusSignalDictionary;
		}

		/// <summary>
		/// Yields each tree-item signal of the same IO type that overlaps the user-defined signal.
		/// An entry that is not an IFdtSignal stops enumeration with InvalidOperationException.
		/// </summary>
		public IEnumerable<IFdtSignal> GetHiddenSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal)
		{
			if (fdtTreeItem == null)
			{
				throw new System.ArgumentNullException("fdtTreeItem");
			}

			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			foreach (SC::IIOSignal fdtSignal in fdtTreeItem.Signals)
			{
				Common.KrcSpecific.IFdtSignal fieldbusSignal = fdtSignal as Common.KrcSpecific.IFdtSignal;
				if (fieldbusSignal == null)
				{
					throw new System.InvalidOperationException("fdtSignal is null!");
				}

				if (fieldbusSignal.IOType == signal.IOType)
				{
					if (ConnectionHelper.Overlaps(fieldbusSignal, signal))
					{
						yield return fieldbusSignal;
					}
				}
			}
		}

		/// <summary>
		/// The user signal's range here is its swapped area, SwappedBytes * 8 bits (the shift by 3)
		/// from its offset. Offset 16 with 2 swapped bytes gives [16, 32), which is tested against
		/// each signal's [offset, offset + width). Zero swapped bytes throws once enumeration
		/// begins.
		/// </summary>
		public IEnumerable<IFdtSignal> GetFromSwappedSignalHiddenSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal)
		{
			if (fdtTreeItem == null)
			{
				throw new System.ArgumentNullException("fdtTreeItem");
			}

			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			if (signal.SwappedBytes == 0)
			{
				throw new System.InvalidOperationException("swapped bytes of signal is 0!");
			}

			long min1 = signal.Address.TotalBitOffset;
			long max1 = signal.Address.TotalBitOffset + (signal.SwappedBytes << 3);

			foreach (SC::IIOSignal fdtSignal in fdtTreeItem.Signals)
			{
				Common.KrcSpecific.IFdtSignal fieldbusSignal = fdtSignal as Common.KrcSpecific.IFdtSignal;
				if (fieldbusSignal == null)
				{
					throw new System.InvalidOperationException("fdtSignal is null!");
				}

				if (fieldbusSignal.IOType == signal.IOType)
				{
					long min2 = fieldbusSignal.Address.TotalBitOffset;
					long max2 = fieldbusSignal.Address.TotalBitOffset + fieldbusSignal.GetBitWidth();

					if (ConnectionHelper.Overlaps(min1, max1, min2, max2))
					{
						yield return fieldbusSignal;
					}
				}
			}
		}

		/// <summary>
		/// Only other user-defined signals with nonzero SwappedBytes and the same IO type are
		/// tested, both sides using their swapped ranges. A signal with no swapped bytes yields
		/// nothing instead of throwing.
		/// </summary>
		public IEnumerable<IUserDefinedFdtSignal> GetOverlappingSwappedSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal)
		{
			if (fdtTreeItem == null)
			{
				throw new System.ArgumentNullException("fdtTreeItem");
			}

			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			if (signal.SwappedBytes == 0)
			{
				yield break;
			}

			long min1 = signal.Address.TotalBitOffset;
			long max1 = signal.Address.TotalBitOffset + (signal.SwappedBytes << 3);

			foreach (IUserDefinedFdtSignal fdtSignal in fdtTreeItem.UserDefinedSignals)
			{
				if (fdtSignal.SwappedBytes != 0)
				{
					if (fdtSignal.IOType == signal.IOType)
					{
						long min2 = fdtSignal.Address.TotalBitOffset;
						long max2 = fdtSignal.Address.TotalBitOffset + (fdtSignal.SwappedBytes << 3);

						if (ConnectionHelper.Overlaps(min1, max1, min2, max2))
						{
							yield return fdtSignal;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sorts a copy by offset and needs the first piece to start at or before the signal, the
		/// last to end at or after it, and every neighbour to end exactly where the next starts.
		/// For signal [8, 24), pieces [8, 16) and [16, 24) give true; [8, 16) and [17, 24) give
		/// false. An empty set gives true.
		/// </summary>
		public bool IsCompleteHiddenOrNot(IEnumerable<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> signals, IFdtSignal signal)
		{
			if (signals == null)
			{
				throw new System.ArgumentNullException("signals");
			}

			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			var signalList = signals.ToList();
			if (signalList.Count == 0)
			{
				return true;
			}
			signalList.Sort((x, y) => x.Key.Address.TotalBitOffset.CompareTo(y.Key.Address.TotalBitOffset));

			if (signalList[0].Key.Address.TotalBitOffset > signal.Address.TotalBitOffset)
			{
				return false;
			}

			var maxSignal = signalList[signalList.Count - 1];

			if (maxSignal.Key.Address.TotalBitOffset + maxSignal.Key.GetBitWidth() < signal.Address.TotalBitOffset + signal.GetBitWidth())
			{
				return false;
			}

			for (int i = 0; i < signalList.Count - 1; i++)
			{
				if (signalList[i].Key.Address.TotalBitOffset + signalList[i].Key.GetBitWidth() != signalList[i + 1].Key.Address.TotalBitOffset)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Filters the pairs to those whose key has the same IO type and overlaps the signal; the
		/// pairs are returned unchanged.
		/// </summary>
		public IEnumerable<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> GetSignalsThatHideSignal(IEnumerable<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals, IFdtSignal signal)
		{
			if (userDefinedSignals == null)
			{
				throw new System.ArgumentNullException("userDefinedSignals");
			}

			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			foreach (var pair in userDefinedSignals)
			{
				if (pair.Key.IOType == signal.IOType)
				{
					if (ConnectionHelper.Overlaps(pair.Key, signal))
					{
						yield return pair;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first signal of the IO type whose range holds the bit. A signal at 8 with
		/// width 8 holds bits 8 to 15 but not 16. Null means no signal covers it.
		/// </summary>
		public IFdtSignal GetSignalByAddress(IFdtTreeItem fdtTreeItem, long totalBitOffset, IOType ioType)
		{
			if (fdtTreeItem == null)
			{
				throw new System.ArgumentNullException("fdtTreeItem");
			}

			foreach (SC::IIOSignal fdtSignal in fdtTreeItem.Signals)
			{
				Common.KrcSpecific.IFdtSignal fieldbusSignal = fdtSignal as Common.KrcSpecific.IFdtSignal;
				if (fieldbusSignal == null)
				{
					throw new System.InvalidOperationException("fdtSignal is null!");
				}

				if (fieldbusSignal.IOType == ioType)
				{
					if (fieldbusSignal.Address.TotalBitOffset <= totalBitOffset && totalBitOffset < fieldbusSignal.Address.TotalBitOffset + fieldbusSignal.GetBitWidth())
					{
						return fieldbusSignal;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Yields same-IO-type swapped signals whose swapped range ends strictly inside or starts
		/// strictly inside the user signal's range. For user [8, 24): swapped [0, 16) is yielded;
		/// [8, 24) and [0, 32) are not, since neither edge falls strictly inside.
		/// </summary>
		public IEnumerable<IFdtSignal> GetCrossedSwappedFdtSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal)
		{
			if (fdtTreeItem == null)
			{
				throw new System.ArgumentNullException("fdtTreeItem");
			}

			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			long min1 = signal.Address.TotalBitOffset;
			long max1 = signal.Address.TotalBitOffset + signal.GetBitWidth();

			foreach (SC::IIOSignal fdtSignal in fdtTreeItem.Signals)
			{
				Common.KrcSpecific.IFdtSignal fieldbusSignal = fdtSignal as Common.KrcSpecific.IFdtSignal;
				if (fieldbusSignal == null)
				{
					throw new System.InvalidOperationException("fdtSignal is null!");
				}

				if (fieldbusSignal.IOType == signal.IOType && fieldbusSignal.SwappedBytes != 0)
				{
					long min2 = fieldbusSignal.Address.TotalBitOffset;
					long max2 = fieldbusSignal.Address.TotalBitOffset + (fieldbusSignal.SwappedBytes << 3);

					if ((min1 < max2 && max2 < max1) || (min2 > min1 && min2 < max1))
					{
						yield return fieldbusSignal;
					}
				}
			}
		}

		/// <summary>
		/// Works on a copy of the tree item's signals and removes every one that overlaps a
		/// same-IO-type user-defined signal. The loop runs backwards so RemoveAt does not shift
		/// unvisited entries. Unlike the iterators, this runs at once, and Cast throws for any
		/// non-IFdtSignal entry.
		/// </summary>
		public IEnumerable<IFdtSignal> GetUnhiddenSignals(IFdtTreeItem fdtTreeItem, IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals)
		{
			var signalList = fdtTreeItem.Signals.Cast<IFdtSignal>().ToList();
			foreach (var pair in userDefinedSignals)
			{
				var userDefinedSignal = pair.Key;
				for (int j = signalList.Count - 1; j >= 0; j--)
				{
					var signal = signalList[j];
					if (signal.IOType == userDefinedSignal.IOType && ConnectionHelper.Overlaps(signal, userDefinedSignal))
					{
						signalList.RemoveAt(j);
					}
				}
			}

			return signalList;
		}

		/// <summary>
		/// Uses string ==, an ordinal, case-sensitive match; an empty sequence makes any name free.
		/// </summary>
		public bool IsNameFree(IEnumerable<IFdtSignal> signals, string name)
		{
			foreach (IFdtSignal signal in signals)
			{
				if (signal.Name == name)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the proxy itself if that same instance is in the tree item. Otherwise it returns
		/// a user-defined signal built on the proxy that starts at the same bit offset. The first
		/// match in Signals order wins, and null means none.
		/// </summary>
		public IFdtSignal GetFdtSignal(IFdtTreeItem fdtTreeItem, ILandaliaProcessChannelProxy signal)
		{
			if (fdtTreeItem == null)
			{
				throw new System.ArgumentNullException("fdtTreeItem");
			}

			if (signal == null)
			{
				throw new System.ArgumentNullException("signal");
			}

			foreach (SC::IIOSignal fdtSignal in fdtTreeItem.Signals)
			{
				Common.KrcSpecific.ILandaliaProcessChannelProxy processChannelProxy = fdtSignal as Common.KrcSpecific.ILandaliaProcessChannelProxy;
				if (processChannelProxy != null)
				{
					if (object.ReferenceEquals(processChannelProxy, signal))
					{
						return signal;
					}
				}

				Common.KrcSpecific.IUserDefinedFdtSignal userDefinedSignal = fdtSignal as Common.KrcSpecific.IUserDefinedFdtSignal;
				if (userDefinedSignal != null)
				{
					if (userDefinedSignal.OriginalSignal == signal && userDefinedSignal.Address.TotalBitOffset == signal.Address.TotalBitOffset)
					{
						return userDefinedSignal;
					}
				}
			}

			return null;
		}
	}
}
