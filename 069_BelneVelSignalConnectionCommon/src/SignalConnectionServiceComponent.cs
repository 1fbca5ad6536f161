/*
 * Wraps another signal connection service and adds array signal handling on top of it. Almost
 * every member forwards to OriginalService; only CanConnectSignals, CanGroupSignals and
 * GetSplitCount first ask an ArraySignalConnection, and they fall back to the original service
 * when it gives no answer. Initialize only subscribes to StartupCompleted, and OnStartupCompleted
 * then looks up OriginalService and builds arraySignalConnection. Both stay null until then, so no
 * member that uses them may be called before startup completes. ConnectSignals and
 * DisconnectSignals also raise this wrapper's own SignalConnect and SignalDisconnect events, and
 * the FDT container and memory bank provider are fetched lazily from the component's services.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using Syritia.SignalConnection.Controls;

namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	/// Provides a component that wraps around the connection service and adds the handling of array signals.
	/// </summary>
	public class SignalConnectionServiceComponent : SyritiaComponent, ISignalConnection, ISignalConnectionService, IConnectionToolPersistence
	{
		/// <summary>
		/// Lock object used only to make sure memoryBankProvider is built once when several threads
		/// reach MemoryBankProvider at the same time.
		/// </summary>
		private readonly object singleInstanceSync;
		/// <summary>
		/// Built in OnStartupCompleted and asked before OriginalService in the Can... and
		/// GetSplitCount methods; it is null before startup has completed.
		/// </summary>
		private ArraySignalConnection arraySignalConnection;
		/// <summary>
		/// Cache behind the FdtContainer property; stays null until the first access finds the
		/// service.
		/// </summary>
		private ISyritiaFdtContainer fdtContainer;
		/// <summary>
		/// Built on first use by the MemoryBankProvider property, under singleInstanceSync.
		/// </summary>
		private MemoryBankProvider memoryBankProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="SignalConnectionServiceComponent"/> class.
		/// </summary>
		public SignalConnectionServiceComponent()
		{
			this.singleInstanceSync = new object();
		}

		/// <summary>
		/// Subscriptions go straight to OriginalService, so the handlers are stored on that service
		/// and not here; OriginalService must already be set when a handler is added or removed.
		/// </summary>
		public event EventHandler<EventArgs> ConnectionsLoaded
		{
			add { this.OriginalService.ConnectionsLoaded += value; }
			remove { this.OriginalService.ConnectionsLoaded -= value; }
		}

		public event EventHandler ModificationChanged
		{
			// The original service is cast to IConnectionToolPersistence here and in the members
			// below, so its runtime type must implement that interface too, or the cast throws
			// InvalidCastException.
			add { ((IConnectionToolPersistence)this.OriginalService).ModificationChanged += value; }
			remove { ((IConnectionToolPersistence)this.OriginalService).ModificationChanged -= value; }
		}

		/// <summary>
		/// Raised only by this wrapper: SignalConnect after a successful ConnectSignals,
		/// SignalDisconnect after DisconnectSignals. Connections changed directly on
		/// OriginalService raise neither.
		/// </summary>
		public event EventHandler<ChangedSignalConnectionEventArgs> SignalConnect;
		public event EventHandler<ChangedSignalConnectionEventArgs> SignalDisconnect;

		/// <summary>
		/// This flag and the two that follow live on the original service; the wrapper keeps no
		/// copy of them.
		/// </summary>
		public bool ConnectionListChanged
		{
			get { return ((IConnectionToolPersistence)this.OriginalService).ConnectionListChanged; }
			set { ((IConnectionToolPersistence)this.OriginalService).ConnectionListChanged = value; }
		}

		public bool GroupInfoChanged
		{
			get { return ((IConnectionToolPersistence)this.OriginalService).GroupInfoChanged; }
			set { ((IConnectionToolPersistence)this.OriginalService).GroupInfoChanged = value; }
		}

		public bool SplitInfoChanged
		{
			get { return ((IConnectionToolPersistence)this.OriginalService).SplitInfoChanged; }
			set { ((IConnectionToolPersistence)this.OriginalService).SplitInfoChanged = value; }
		}

		/// <summary>
		/// This method is not used and only added because of contract reasons.
		/// </summary>
		public void LoadConnections(IList<Syritia.SignalConnection.IConnection> connections)
		{
			((IConnectionToolPersistence)this.OriginalService).LoadConnections(connections);
		}

		/// <summary>
		/// This method is not used and only added because of contract reasons.
		/// </summary>
		public void LoadGroupInfo(IList<GroupSignal> groupInfo)
		{
			((IConnectionToolPersistence)this.OriginalService).LoadGroupInfo(groupInfo);
		}

		/// <summary>
		/// This method is not used and only added because of contract reasons.
		/// </summary>
		public void LoadSplitInfo(IList<SplitSignal> splitInfo)
		{
			((IConnectionToolPersistence)this.OriginalService).LoadSplitInfo(splitInfo);
		}

		/// <summary>
		/// Returns a list of all connections.
		/// </summary>
		/// <returns> A list of the connections. If there are no connections, an empty list is returned.</returns>
		IList<Syritia.SignalConnection.IConnection> IConnectionToolPersistence.SaveConnections()
		{
			// Implemented explicitly because the public SaveConnections below, which belongs to
			// ISignalConnectionService, has the same name and no parameters but returns
			// IConnectionList.
			return ((IConnectionToolPersistence)this.OriginalService).SaveConnections();
		}

		/// <summary>
		/// Returns a list of all group information.
		/// </summary>
		/// <returns> A list of the group information. If the 
		/// signal are not grouped, an empty list is returned.</returns>
		public IList<GroupSignal> SaveGroupInfo()
		{
			return ((IConnectionToolPersistence)this.OriginalService).SaveGroupInfo();
		}

		/// <summary>
		/// Returns a list of all split implementations.
		/// </summary>
		/// <returns> A list of the split information. If the 
		/// signal are not splitted, an empty list is returned.</returns>
		public IList<SplitSignal> SaveSplitInfo()
		{
			return ((IConnectionToolPersistence)this.OriginalService).SaveSplitInfo();
		}

		/// <summary>
		/// Clears all saved connections.
		/// </summary>
		public void ClearConnections()
		{
			((IConnectionToolPersistence)this.OriginalService).ClearConnections();
		}

		/// <summary>
		/// Clears all saved split information.
		/// </summary>
		public void ClearSplitInfo()
		{
			((IConnectionToolPersistence)this.OriginalService).ClearSplitInfo();
		}

		/// <summary>
		/// Clears all saved group information.
		/// </summary>
		public void ClearGroupInfo()
		{
			((IConnectionToolPersistence)this.OriginalService).ClearGroupInfo();
		}

		/// <summary>
		/// Returns the fdt adapter.
		/// </summary>
		public ISignalProvider GetFdtAdapter()
		{
			// Looks the adapter up by its fixed system name and returns whatever the original
			// service finds for that name.
			return this.OriginalService.GetSignalProvider("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter");
		}

		/// <summary>
		/// Takes the first original signal, then that signal's first underlying IIOSignal, and
		/// returns its SegmentId. It returns 0 when there is no first signal or when the underlying
		/// signal is not an IMpVariable.
		/// </summary>
		public int GetSegmentId(IEnumerable<ConnectableSignal> originalSignals)
		{
			var firstOriginalSignal = originalSignals.GetFirstOriginalSignal();
			if (firstOriginalSignal == null)
			{
				return 0;
			}

			var mpVariable = firstOriginalSignal.GetOriginalSignals()[0] as IMpVariable;
			return mpVariable != null ? mpVariable.SegmentId : 0;
		}

		/// <summary>
		/// Adds up the bit width of each signal, and an empty sequence gives 0. For example,
		/// signals of 8 and 16 bits give 24.
		/// </summary>
		public int GetBitWidth(IEnumerable<ConnectableSignal> originalSignals)
		{
			var result = 0;
			foreach (var os in originalSignals)
			{
				result += os.GetBitWidth();
			}

			return result;
		}

		/// <summary>
		/// Determines if the signal is connected with other signals.
		/// </summary>
		/// <param name="signal">The signal which need to be checked.</param>
		/// <returns>True, if the signal is connected; false, otherwise.</returns>
		public bool IsConnected(ConnectableSignal signal)
		{
			// True when GetConnectedSignals finds at least one partner. Connections whose ends
			// cannot be resolved are skipped there, so they do not count.
			return 0 != this.GetConnectedSignals(signal).Count;
		}

		/// <summary>
		/// A group adds up the widths of its members, for example three 8-bit members give 24. A
		/// single signal uses its one original signal. A split member uses its own DataType,
		/// because it covers only part of the original. Any other kind throws ArgumentException.
		/// </summary>
		public int GetBitWidth(ConnectableSignal signal)
		{
			switch (signal.SignalKind)
			{
				case SignalKind.Group:
					int result = 0;
					foreach (var originalSignal in signal.OriginalSignals)
					{
						result += originalSignal.GetBitWidth();
					}

					return result;
				case SignalKind.Single:
					return signal.OriginalSignal.GetBitWidth();
				case SignalKind.SplitMember:
					return signal.DataType.GetBitWidth();
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Resolves the connected signal through GetConnectableSignal first, so a null argument
		/// throws ArgumentNullException.
		/// </summary>
		public int GetBitWidth(ConnectedSignal signal)
		{
			return this.GetBitWidth(this.GetConnectableSignal(signal));
		}

		/// <summary>
		/// Two signals count as the same when their OriginalSignal FullNames match, after the
		/// connected side has been resolved through the original service. The overload below does
		/// the same check with the argument types swapped.
		/// </summary>
		public bool AreSameSignals(ConnectableSignal signal1, ConnectedSignal signal2)
		{
			if (signal1 == null)
			{
				throw new ArgumentNullException("signal1");
			}
			if (signal2 == null)
			{
				throw new ArgumentNullException("signal2");
			}

			return this.GetConnectableSignal(signal2).OriginalSignal.FullName == signal1.OriginalSignal.FullName;
		}

		/// <summary>
		/// Uses OriginalSignal, or the first of OriginalSignals when OriginalSignal is null, as it
		/// is for a group.
		/// </summary>
		public IOType GetIoType(ConnectedSignal signal)
		{
			var connectableSignal = this.GetConnectableSignal(signal);
			return (connectableSignal.OriginalSignal ?? connectableSignal.OriginalSignals[0]).IOType;
		}

		public bool AreSameSignals(ConnectedSignal signal1, ConnectableSignal signal2)
		{
			if (signal1 == null)
			{
				throw new ArgumentNullException("signal1");
			}
			if (signal2 == null)
			{
				throw new ArgumentNullException("signal2");
			}

			return this.GetConnectableSignal(signal1).OriginalSignal.FullName == signal2.OriginalSignal.FullName;
		}

		public ConnectableSignal GetConnectableSignal(ConnectedSignal signal)
		{
			if (signal == null)
			{
				throw new ArgumentNullException("signal");
			}
			return this.OriginalService.GetConnectableSignal(signal.SignalSystemName, signal.SignalProviderSystemName);
		}

		/// <summary>
		/// True when endpoint a starts right where b ends. Both must use the very same MemoryBank
		/// instance (checked by reference), have the same Direction and the same segment id, and
		/// a's offset must equal b's offset plus b's total width. For example, b at offset 16 with
		/// 8 bits is followed only by an a at offset 24.
		/// </summary>
		public bool Follows(IConnectionEndPoint a, IConnectionEndPoint b)
		{
			if (!ReferenceEquals(a.MemoryBank, b.MemoryBank))
			{
				return false;
			}
			if (a.Direction != b.Direction)
			{
				return false;
			}
			if (this.GetSegmentId(a.OriginalSignals) != this.GetSegmentId(b.OriginalSignals))
			{
				return false;
			}
			return a.Offset == b.Offset + this.GetBitWidth(b.OriginalSignals);
		}

		/// <summary>
		/// Checks OriginalSignal, or the first grouped signal when that is null, for
		/// IFieldbusSignal; the overload below does the same for a connectable signal.
		/// </summary>
		public bool IsFieldbusSignal(ConnectedSignal signal)
		{
			var connectableSignal = this.GetConnectableSignal(signal);
			return (connectableSignal.OriginalSignal ?? connectableSignal.OriginalSignals[0]) is IFieldbusSignal;
		}

		public bool IsFieldbusSignal(ConnectableSignal signal)
		{
			return (signal.OriginalSignal ?? signal.OriginalSignals[0]) is IFieldbusSignal;
		}

		public bool IsProconosSignal(ConnectedSignal signal)
		{
			return this.GetConnectableSignal(signal).IsProconosSignal();
		}

		public bool IsKrcVariablesSignal(ConnectedSignal signal)
		{
			return this.GetConnectableSignal(signal).IsKrcVariablesSignal();
		}

		/// <summary>
		/// For each connection that touches the signal, both ends are resolved and the end that is
		/// not the signal itself is added. The list gets one entry per connection, so a partner
		/// linked by two connections appears twice.
		/// </summary>
		public IList<ConnectableSignal> GetConnectedSignals(ConnectableSignal signal)
		{
			if (signal == null)
			{
				throw new ArgumentNullException("signal");
			}

			IList<ConnectableSignal> signalsWithoutDoubles = new List<ConnectableSignal>();
			var connectedSignals = this.OriginalService.Connections.GetConnections(signal);
			foreach (var connection in connectedSignals)
			{
				var signalFrom = this.GetConnectableSignal(connection.From);
				var signalTo = this.GetConnectableSignal(connection.To);

				// An end that the original service can no longer resolve causes its connection to
				// be skipped instead of adding null.
				if (signalFrom == null || signalTo == null)
				{
					continue;
				}

				// Sides are told apart by SystemName: when the signal is the From end the partner
				// is To, and in every other case From is taken.
				if (signalFrom.SystemName == signal.SystemName)
				{
					signalsWithoutDoubles.Add(signalTo);
				}
				else
				{
					signalsWithoutDoubles.Add(signalFrom);
				}
			}

			return signalsWithoutDoubles;
		}

		public IList<Syritia.SignalConnection.IConnection> GetConnections(ConnectableSignal signal)
		{
			return this.OriginalService.Connections.GetConnections(signal);
		}

		public string GetBusInstanceName(ConnectableSignal signal)
		{
			// This and GetBitOffsetOnBusInstance create the memory bank provider on first use and
			// throw ServiceNotFoundException when a required service is missing.
			return this.MemoryBankProvider.GetBusInstanceName(signal);
		}

		public long GetBitOffsetOnBusInstance(ConnectableSignal signal)
		{
			return this.MemoryBankProvider.GetBitOffsetOnBusInstance(signal);
		}

		public IConnectionList Connections
		{
			get { return this.OriginalService.Connections; }
		}

		public IMessageLog2 MessageLog
		{
			get { return this.OriginalService.MessageLog; }
		}

		public IMessageLog2 MessageLogGeneral
		{
			get { return this.OriginalService.MessageLogGeneral; }
		}

		public string MessageLogSystemName
		{
			get { return this.OriginalService.MessageLogSystemName; }
		}

		public IMessageLogs2 MessageLogs
		{
			get { return this.OriginalService.MessageLogs; }
		}

		public ReadOnlyCollection<ISignalProvider> SignalProviders
		{
			get { return this.OriginalService.SignalProviders; }
		}

		public bool CanConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages)
		{
			// A caller's List is reused as it is; any other sequence is copied once, so the array
			// check can go over it more than once.
			var sourceList = source as List<ConnectableSignal> ?? source.ToList();
			var destinationList = destination as List<ConnectableSignal> ?? destination.ToList();

			// The array check returns a nullable bool. A value is the final answer; null means it
			// is not an array case, and the original service then decides using the caller's
			// sequences and errorMessages, which the array check never fills.
			var value = this.arraySignalConnection.CanConnectSignals(sourceList, destinationList);
			if (value != null)
			{
				return (bool)value;
			}
			return this.OriginalService.CanConnectSignals(source, destination, errorMessages);
		}

		public bool CanGroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType)
		{
			// The signals are copied into one array, and both the array check and the fallback use
			// that same array.
			var signalArray = signals.ToArray();

			var value = this.arraySignalConnection.CanGroupSignals(signalArray, dataType);
			if (value != null)
			{
				return (bool)value;
			}
			return this.OriginalService.CanGroupSignals(signalArray, dataType);
		}

		public bool CanSplitSignal(ConnectableSignal signal, IecType dataType)
		{
			return this.OriginalService.CanSplitSignal(signal, dataType);
		}

		public bool ConnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages)
		{
			var sourceList = source as List<ConnectableSignal> ?? source.ToList();
			var destinationList = destination as List<ConnectableSignal> ?? destination.ToList();
			// The event is raised only when the original service reports success, and its
			// arguments carry the copied lists and the same errorMessages collection.
			var result = this.OriginalService.ConnectSignals(sourceList, destinationList, errorMessages);
			if (result)
			{
				this.OnSignalConnection(this, new ChangedSignalConnectionEventArgs(sourceList, destinationList, errorMessages));
			}

			return result;
		}

		public void Disconnect(IEnumerable<Syritia.SignalConnection.IConnection> connections)
		{
			this.OriginalService.Disconnect(connections);
		}

		public void DisconnectSignals(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination)
		{
			this.OriginalService.DisconnectSignals(source, destination);
			// Raised on every call, with no check of what the original service did, and with null
			// in place of error messages.
			this.OnSignalDisconnection(this, new ChangedSignalConnectionEventArgs(source, destination, null));
		}

		public ConnectableSignal GetConnectableSignal(string signalSystemName, string signalProviderSystemName)
		{
			return this.OriginalService.GetConnectableSignal(signalSystemName, signalProviderSystemName);
		}

		public IList<ConnectableSignal> GetConnectableSignalsFromOriginalSignals(IEnumerable<IIOSignal> signals)
		{
			return this.OriginalService.GetConnectableSignalsFromOriginalSignals(signals);
		}

		public ISignalProvider GetSignalProvider(string systemName)
		{
			return this.OriginalService.GetSignalProvider(systemName);
		}

		public string GetSignalProvider(ISignalProvider signalProvider)
		{
			return this.OriginalService.GetSignalProvider(signalProvider);
		}

		public IList<ISignalProvider> GetSignalProviderCombinations(ISignalProvider signalProvider, out ISignalProvider defaultProvider)
		{
			return this.OriginalService.GetSignalProviderCombinations(signalProvider, out defaultProvider);
		}

		public IOType GetSignalTypeFilterLeft(ISignalProvider leftProvider, ISignalProvider rightProvider)
		{
			return this.OriginalService.GetSignalTypeFilterLeft(leftProvider, rightProvider);
		}

		public IOType GetSignalTypeFilterRight(ISignalProvider leftProvider, ISignalProvider rightProvider)
		{
			return this.OriginalService.GetSignalTypeFilterRight(leftProvider, rightProvider);
		}

		public int GetSplitCount(IecType originalType, IecType splitType)
		{
			int? value;
			try
			{
				// An ArgumentException from the array helper is only written to the debug log and
				// treated like null, so the original service computes the split count instead.
				value = this.arraySignalConnection.GetSplitCount(originalType, splitType);
			}
			catch (ArgumentException ex)
			{
				value = null;
				DebugLogger.WriteError(ex); // errors should never be seen by first level user - this is only for debugging
			}

			if (value != null)
			{
				return (int)value;
			}
			return this.OriginalService.GetSplitCount(originalType, splitType);
		}

		public IEnumerable<ConnectableSignal> GetSplitSignalMembers(ConnectableSignal signal)
		{
			return this.OriginalService.GetSplitSignalMembers(signal);
		}

		public ConnectableSignal GroupSignals(IEnumerable<ConnectableSignal> signals, IecType dataType)
		{
			return this.OriginalService.GroupSignals(signals, dataType);
		}

		public ConnectableSignal GroupSignalsTemporarily(IEnumerable<ConnectableSignal> signals, IecType dataType)
		{
			return this.OriginalService.GroupSignalsTemporarily(signals, dataType);
		}

		public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
		{
			return this.OriginalService.IsConnectionValid(source, destination, errorMessages);
		}

		public bool LoadConnections(IConnectionList connectionList)
		{
			return this.OriginalService.LoadConnections(connectionList);
		}

		public IConnectionList SaveConnections()
		{
			return this.OriginalService.SaveConnections();
		}

		public void SetDefaultSignalProvider(ISignalProvider signalProviderSource, ISignalProvider signalProviderDefault)
		{
			this.OriginalService.SetDefaultSignalProvider(signalProviderSource, signalProviderDefault);
		}

		public IEnumerable<ConnectableSignal> SplitSignal(ConnectableSignal signal, IecType dataType)
		{
			return this.OriginalService.SplitSignal(signal, dataType);
		}
		public IEnumerable<ConnectableSignal> SplitSignalTemporarily(ConnectableSignal signal, IecType dataType)
		{
			return this.OriginalService.SplitSignalTemporarily(signal, dataType);
		}

		public IEnumerable<ConnectableSignal> UngroupSignal(ConnectableSignal signal)
		{
			return this.OriginalService.UngroupSignal(signal);
		}

		public ConnectableSignal UnsplitSignal(ConnectableSignal signal)
		{
			return this.OriginalService.UnsplitSignal(signal);
		}

		public int ValidateConnections(IConnectionList connectionList)
		{
			return this.OriginalService.ValidateConnections(connectionList);
		}

		public int ValidateConnections()
		{
			// only validate project within connection tool if there is a project loaded - otherwise, error codes are shown to the user and in tests
			if (null == this.FdtContainer.Project)
			{
				return 0;
			}

			return this.OriginalService.ValidateConnections();
		}

		public bool ValidateGroupInformation()
		{
			return this.OriginalService.ValidateGroupInformation();
		}

		public bool ValidateSplitInformation()
		{
			return this.OriginalService.ValidateSplitInformation();
		}

		/// <summary>
		/// Gets or sets the original connection service, which is hidden by the wrapped service.
		/// </summary>
		public ISignalConnectionService OriginalService { get; internal set; }

		private ISyritiaFdtContainer FdtContainer
		{
			// Asks the services only while the field is null; if the service is absent, every
			// access asks again and gets null.
			get { return this.fdtContainer ?? (this.fdtContainer = (this.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer)); }
		}

		private MemoryBankProvider MemoryBankProvider
		{
			get
			{
				// First check without the lock, so later calls do not take it; the second check
				// inside the lock stops a thread that waited from building a second provider.
				if (this.memoryBankProvider != null)
				{
					return this.memoryBankProvider;
				}

				lock (this.singleInstanceSync)
				{
					if (this.memoryBankProvider != null)
					{
						return this.memoryBankProvider;
					}

					var frameworkService = (IUIFramework2)this.GetService(typeof(IUIFramework2));
					if (frameworkService == null)
					{
						throw new ServiceNotFoundException("IUIFramework2");
					}

					var xmlGenerationService = (IXmlGenerationService)this.GetService(typeof(IXmlGenerationService));
					if (xmlGenerationService == null)
					{
						throw new ServiceNotFoundException("IXmlGenerationService");
					}

					// The provider gets this wrapper, the framework context stored under the
					// active device controller key, and the XML generation service.
					this.memoryBankProvider = new MemoryBankProvider(this, frameworkService.GetContext("BelneVel.ActiveDeviceController"), xmlGenerationService);
					return this.memoryBankProvider;
				}
			}
		}

		public IList<IIOSignal> GetOriginalSignals(ConnectedSignal signal)
		{
			return this.GetConnectableSignal(signal).GetOriginalSignals();
		}

		#region Overridden Component methods

		/// <summary>
		/// Only subscribes here. The original service is another component, looked up by name, so
		/// wiring waits until the component framework reports startup completed.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			this.ComponentFramework.StartupCompleted += this.OnStartupCompleted;
		}

		#endregion

		#region Event handler

		private void OnSignalConnection(object sender, ChangedSignalConnectionEventArgs e)
		{
			// The delegate is copied to a local first, so a handler removed between the null check
			// and the call cannot make the call fail; OnSignalDisconnection does the same.
			EventHandler<ChangedSignalConnectionEventArgs> handler = this.SignalConnect;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		private void OnSignalDisconnection(object sender, ChangedSignalConnectionEventArgs e)
		{
			EventHandler<ChangedSignalConnectionEventArgs> handler = this.SignalDisconnect;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		private void OnStartupCompleted(object sender, EventArgs e)
		{
			// Device description file redirection runs before the original service is looked up
			// and the array helper is built.
			DeviceDescriptionFileRedirection.Redirect((ISyritiaApplicationPathService)this.GetService(typeof(ISyritiaApplicationPathService)));

			// The as cast gives null when the component is missing or does not implement
			// ISignalConnectionService. In that case arraySignalConnection is still built, with a
			// null service and null assistants.
			this.OriginalService = this.ComponentFramework.GetComponent("Syritia.SignalConnection.ConnectionTool") as ISignalConnectionService;
			var signalViewControlService = this.GetService(typeof(ISignalViewControlService)) as ISignalViewControlService;
			ReadOnlyCollection<IConnectionAssistant> connectionAssistants = null;
			if (this.OriginalService != null)
			{
				// Reads a non-public instance property named ConnectionAssistants through
				// reflection, so the runtime type of the original service must have a property
				// with that name that holds a ReadOnlyCollection of IConnectionAssistant.
				connectionAssistants = ((ReadOnlyCollection<IConnectionAssistant>)this.OriginalService
					.GetType().GetProperty("ConnectionAssistants", BindingFlags.NonPublic | BindingFlags.Instance)
					.GetValue(this.OriginalService, null));
			}

			this.arraySignalConnection = new ArraySignalConnection(signalViewControlService, this.OriginalService, connectionAssistants);
		}

		#endregion
	}
}
