/*
 * Builds the addressed signal connections that the XML generator reads, plus cached views of
 * fieldbus DTMs, bus types, bus addresses and signals. Init stores the services and clears the
 * caches. The first read of Connections then filters the service's connections and turns each into
 * an application endpoint and a fieldbus endpoint; pairs with no fieldbus side get a helper signal
 * in the VIO-USER-BUS bank. Offsets are then assigned and neighbouring connections merged. Each
 * endpoint registers its memory bank in ioProviders while it is built, and ComputeAddresses later
 * walks those banks and marks placed ones fixed. Several lazy properties read Connections or
 * BusAddresses in turn, so the first property touched decides when the heavy work runs.
 */
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Interfaces.Varan;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.Common.XmlGeneration;
using BelneVel.SignalConnection.XmlGeneration.Context;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
    using IConnection = BelneVel.SignalConnection.Common.IConnection;

    /// <summary>
    /// Call Init before any other member: the lazy properties dereference the services and
    /// container that Init stores, and they fail while those are unset.
    /// </summary>
    [CLSCompliant(false)]
    public class Context : IXmlGenerationContext
    {
        /// <summary>
        /// Log compares messages with this type's Equals to suppress duplicates. ISerializable
        /// carries the three values written in GetObjectData across serialization.
        /// </summary>
        [Serializable]
        public class ErrorMessage : IErrorMessage, ISerializable
        {
            /// <summary>
            /// Parameters may be null. Equals and GetHashCode treat a null array like an empty one.
            /// </summary>
            public ErrorMessage(string messageResource, MessageSeverity severity, object[] parameters)
            {
                this.MessageResource = messageResource;
                this.Severity = severity;
                this.Parameters = parameters;
            }

            /// <summary>
            /// Deserialization constructor reached through ISerializable. Its key strings must
            /// match those written in GetObjectData, or the SerializationInfo lookups throw.
            /// </summary>
            public ErrorMessage(SerializationInfo info, StreamingContext context)
            {
                this.MessageResource = info.GetString("MessageResource");
                this.Severity = (MessageSeverity)info.GetValue("Severity", typeof(MessageSeverity));
                this.Parameters = (object[])info.GetValue("Parameters", typeof(object[]));
            }

            public string MessageResource { get; private set; }

            public MessageSeverity Severity { get; private set; }

            public object[] Parameters { get; private set; }

            public override bool Equals(object obj)
            {
                var other = obj as Context.ErrorMessage;
                if (other == null)
                {
                    return false;
                }

                // Messages with a different resource id or severity are unequal, whatever their
                // parameters.
                if (other.MessageResource != this.MessageResource)
                {
                    return false;
                }

                if (other.Severity != this.Severity)
                {
                    return false;
                }

                // A null parameter array counts as length zero, so a message with null parameters
                // equals one with an empty array.
                int parameterCount = this.Parameters == null ? 0 : this.Parameters.Length;
                int otherParameterCount = other.Parameters == null ? 0 : other.Parameters.Length;

                if (parameterCount != otherParameterCount)
                {
                    return false;
                }

                // Parameters are compared position by position with object.Equals. Order matters,
                // so (1, 2) does not equal (2, 1), while two boxed 3s do match.
                for (int i = 0; i < parameterCount; i++)
                {
                    if (!object.Equals(this.Parameters[i], other.Parameters[i]))
                    {
                        return false;
                    }
                }

                return true;
            }

            public override int GetHashCode()
            {
                // Hashes are combined with XOR, which ignores order. This stays consistent with
                // Equals: equal messages hold equal elements, so (1, 2) and (2, 1) hash alike yet
                // remain unequal.
                int result = this.MessageResource.GetHashCode() ^ this.Severity.GetHashCode();
                int parameterCount;
                if (this.Parameters == null)
                {
                    parameterCount = 0;
                }
                else
                {
                    parameterCount = this.Parameters.Length;
                }

                for (int i = 0; i < parameterCount; i++)
                {
                    // Null parameters add nothing to the hash, in line with object.Equals treating
                    // two nulls as equal.
                    if (null != this.Parameters[i])
                    {
                        result ^= this.Parameters[i].GetHashCode();
                    }
                }

                return result;
            }

            /// <summary>
            /// Writes the three values under the keys the deserialization constructor reads back.
            /// Parameters is stored as one array, so its elements must be serializable as well.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("MessageResource", this.MessageResource);
                info.AddValue("Severity", this.Severity);
                info.AddValue("Parameters", this.Parameters);
            }

            /// <summary>
            /// Parameters are left out of the text, so two messages that differ only in parameters
            /// print the same.
            /// </summary>
            public override string ToString()
            {
                return string.Format("MessageResource: {0}, Severity: {1}", this.MessageResource, this.Severity);
            }
        }

        /// <summary>
        /// Groups memory banks under one provider name, for example KRC, MP, RSI, VIODriver or a
        /// bus owner's name. A bank is created the first time it is requested.
        /// </summary>
        private class IoProvider : IIoProvider
        {
            /// <summary>
            /// Banks keyed by name. The GetBank call that creates a bank also sets its initial
            /// Readdressable flag.
            /// </summary>
            private readonly Dictionary<string, IMemoryBank> content;
            /// <summary>
            /// Snapshot of the banks, built on demand by Memory and dropped whenever GetBank adds a
            /// bank.
            /// </summary>
            private ReadOnlyCollection<IMemoryBank> memory;

            public IoProvider(string name)
            {
                this.content = new Dictionary<string, IMemoryBank>();
                this.Name = name;
            }

            public string Name { get; private set; }

            public ReadOnlyCollection<IMemoryBank> Memory
            {
                get
                {
                    // The snapshot wraps a copied List, so a bank added later appears only once
                    // GetBank has cleared the cache and the snapshot is rebuilt.
                    return this.memory ?? (this.memory = new ReadOnlyCollection<IMemoryBank>(new List<IMemoryBank>(this.content.Values)));
                }
            }

            public IMemoryBank GetBank(string name, bool readdressable)
            {
                IMemoryBank result;
                // Asking again for an existing name returns that bank unchanged and ignores the
                // readdressable argument. Requesting KRC $IN with true after it was created with
                // false still yields the fixed bank.
                if (!this.content.TryGetValue(name, out result))
                {
                    result = new MemoryBank(this, name, readdressable);
                    this.content.Add(name, result);
                    // Clears the cached snapshot so the next read of Memory includes the new bank,
                    // for example while ComputeAddresses enumerates providers.
                    this.memory = null;
                }

                return result;
            }

            public override string ToString()
            {
                return string.Format("Name: {0}, Contents: {1}", this.Name, content.Count);
            }
        }

        /// <summary>
        /// A named address space inside an IoProvider. Readdressable starts at the creation flag
        /// and is set to false by the ComputeAddresses helpers once they have placed the bank's
        /// endpoints.
        /// </summary>
        private class MemoryBank : IMemoryBank
        {
            public MemoryBank(IIoProvider owner, string name, bool readdressable)
            {
                this.Owner = owner;
                this.Name = name;
                this.Readdressable = readdressable;
            }

            public bool Readdressable { get; set; }

            public IIoProvider Owner { get; private set; }

            public string Name { get; private set; }

            public override string ToString()
            {
                if (!this.Readdressable)
                {
                    // Prints the owner and bank joined by a backslash, plus a suffix. A fixed KRC
                    // bank named $IN prints as KRC\$IN[Fix].
                    return this.Owner.Name + '\\' + this.Name + "[Fix]";
                }
                else
                {
                    return this.Owner.Name + '\\' + this.Name + "[Readdressable]";
                }
            }
        }

        /// <summary>
        /// One side of a connection: its signals, the bank they live in, their direction and a bit
        /// offset inside that bank. Endpoints in fixed banks compute their offset once in the
        /// constructor. Endpoints in readdressable banks start at offset 0 and receive their offset
        /// from the ComputeAddresses helpers.
        /// </summary>
        private class ConnectionEndPoint : IConnectionEndPoint
        {
            /// <summary>
            /// Bit offset inside MemoryBank. For a movable endpoint it stays 0 until it is written
            /// through Offset.
            /// </summary>
            private int offset;

            /// <summary>
            /// Resolves the service's ConnectedSignal to a ConnectableSignal through the signal
            /// connection service, then takes the common path below.
            /// </summary>
            public ConnectionEndPoint(Context context, ConnectedSignal originalSignal)
                : this(context, context.SignalConnectionService.GetConnectableSignal(originalSignal))
            {
            }

            /// <summary>
            /// Wraps a helper VirtualSignal so it takes the same path. GetMemoryBank places it in
            /// the shared VIO-USER-BUS bank.
            /// </summary>
            public ConnectionEndPoint(Context context, Context.VirtualSignal virtualSignal)
                : this(context, new ConnectableSignal(virtualSignal))
            {
            }

            public ConnectionEndPoint(Context context, ConnectableSignal originalSignal)
            {
                // Creates an endpoint with a single signal. Endpoints with several
                // ConnectableSignals come only from the merging constructor.
                this.OriginalSignals = new ReadOnlyCollection<ConnectableSignal>(
                    new[] 
                    { 
                        originalSignal,
                    });

                // Looking up the bank also creates and registers it and its provider in the
                // context's ioProviders. ComputeAddresses later walks those providers.
                IMemoryBank memoryBank = context.GetMemoryBank(originalSignal);
                this.MemoryBank = memoryBank;
                // Movability is read from the bank once, here. When the bank is later marked
                // fixed, the endpoint stays movable, so its offset can still be written.
                this.Movable = memoryBank.Readdressable;
                this.Direction = originalSignal.IOType;

                // In a fixed bank the offset comes from the signals' real addresses through
                // GetOffset, and the Offset setter refuses any later change.
                if (!this.Movable)
                {
                    // Fix offset
                    IList<IIOSignal> originalSignals = ConnectionHelper.GetOriginalSignals(originalSignal);

                    // Starts at int.MaxValue so that the first Math.Min picks the first signal's
                    // offset.
                    int offset = int.MaxValue;
                    int usedBitWidth = 0;
                    foreach (var singleSignal in originalSignals)
                    {
                        // The endpoint starts at the lowest offset among its signals, and
                        // usedBitWidth sums their widths. Signals at 16 and 24 with 8 bits each
                        // give offset 16 and width 16.
                        offset = Math.Min(context.GetOffset(singleSignal), offset);
                        usedBitWidth += ConnectionHelper.GetBitWidth(singleSignal);
                    }

                    switch (originalSignal.SignalKind)
                    {
                        // A structure must fill one contiguous span. With offset 16 and width 16,
                        // every member must end by bit 32; members at 16 and 32 of 8 bits each end
                        // at 40 and throw.
                        case SignalKind.Structure:
                            int maxOffset = offset + usedBitWidth;
                            foreach (var singleSignal in originalSignals)
                            {
                                if (context.GetOffset(singleSignal) + ConnectionHelper.GetBitWidth(singleSignal) > maxOffset)
                                {
                                    throw new InvalidOperationException();
                                }
                            }

                            break;
                        case SignalKind.Normal:
                            break;
                        case SignalKind.Bit:
                            // A bit split out of a wider signal lies SplitStartBit bits past that
                            // signal's start. Start bit 3 of a signal at offset 8 gives 11.
                            offset += originalSignal.SplitStartBit;
                            break;
                        // Only Structure, Normal and Bit signals can get a fixed offset. Any other
                        // kind in a fixed bank throws.
                        default:
                            throw new InvalidOperationException();
                    }

                    this.offset = offset;
                }
            }

            /// <summary>
            /// Merging constructor used by TryToMerge. The signals of the first endpoint come
            /// before those of the second. The bank and direction are taken from the first
            /// endpoint.
            /// </summary>
            public ConnectionEndPoint(IConnectionEndPoint application, IConnectionEndPoint fieldbus)
            {
                var signals = new List<ConnectableSignal>(application.OriginalSignals);
                signals.AddRange(fieldbus.OriginalSignals);

                this.OriginalSignals = signals;
                this.MemoryBank = application.MemoryBank;
                this.Direction = application.Direction;

                // Both endpoints must lie in the same memory bank object. Merging across banks
                // throws InvalidOperationException.
                if (application.MemoryBank != fieldbus.MemoryBank)
                {
                    throw new InvalidOperationException();
                }

                // Movable is set before Offset because the setter throws on fixed endpoints. The
                // merged endpoint starts at the lower of the two offsets: parts at 12 and 8 give
                // 8.
                this.Movable = true;
                this.Offset = Math.Min(application.Offset, fieldbus.Offset);
            }

            public bool Movable { get; private set; }

            public IMemoryBank MemoryBank { get; private set; }

            /// <summary>
            /// Offset can always be read. It can be written only while the endpoint is movable.
            /// </summary>
            public int Offset
            {
                get
                {
                    return this.offset;
                }

                set
                {
                    // A fixed endpoint keeps the address computed in its constructor; writing to
                    // one throws InvalidOperationException.
                    if (!this.Movable)
                    {
                        throw new InvalidOperationException();
                    }

                    this.offset = value;
                }
            }

            /// <summary>
            /// Typed as IEnumerable: the value is a ReadOnlyCollection for single-signal endpoints
            /// and a List for merged ones.
            /// </summary>
            public IEnumerable<ConnectableSignal> OriginalSignals { get; private set; }

            public IOType Direction { get; private set; }

            /// <summary>
            /// A single-signal endpoint prints its display name; a merged one prints first-last.
            /// Next comes the direction in parentheses, then the address from ConversionHelper
            /// (with an asterisk in front when movable), and finally the bank after an @ sign.
            /// </summary>
            public override string ToString()
            {
                StringBuilder result = new StringBuilder();

                if (OriginalSignals != null)
                {
                    int originalSignals = OriginalSignals.Count();
                    if (originalSignals > 1)
                    {
                        result.AppendFormat("{0}-{1}", OriginalSignals.First().DisplayName, OriginalSignals.Last().DisplayName);
                    }
                    else if (originalSignals == 1)
                    {
                        result.Append(OriginalSignals.First().DisplayName);
                    }
                }

                result.AppendFormat("({0})", Direction);

                if (Movable)
                {
                    result.Append("(*" + ConversionHelper.GetAddressFromBitOffset(this.offset) + ")@");
                }
                else
                {
                    result.Append("(" + ConversionHelper.GetAddressFromBitOffset(this.offset) + ")@");
                }

                result.Append(this.MemoryBank);

                return result.ToString();
            }
        }

        /// <summary>
        /// Pairs an application endpoint with a fieldbus endpoint. Endpoints can be shared between
        /// connections: back links and virtual links reuse the same fieldbus endpoint object.
        /// </summary>
        private class Connection : IConnection
        {
            public Connection(ISignalConnection signalConnection, IConnectionEndPoint application, IConnectionEndPoint fieldbus)
            {
                this.Application = application;
                this.Fieldbus = fieldbus;
                // The width is what the service reports for the fieldbus endpoint's signals. The
                // offset helpers use it to find the next free bit after each connection.
                this.BitLength = signalConnection.GetBitWidth(fieldbus.OriginalSignals);
            }

            public IConnectionEndPoint Application { get; private set; }

            public IConnectionEndPoint Fieldbus { get; private set; }

            public int BitLength { get; private set; }

            public override string ToString()
            {
                return string.Format("{0} bit(s) - '{1}' - '{2}'", this.BitLength, this.Application, this.Fieldbus);
            }
        }

        /// <summary>
        /// Helper signal that stands in for the fieldbus side when two non-fieldbus signals are
        /// linked. CreateVirtualLinks sets DataType, Description, FullName and IOType after
        /// construction, and Name stays null.
        /// </summary>
        private class VirtualSignal : IIOSignal
        {
            public VirtualSignal(int usedBitWidth)
            {
                this.DataType = IecType.Invalid;
                this.Description = null;
                this.FullName = null;
                this.IOType = IOType.Invalid;
                this.Name = null;
                // VirtualSignals compares each fieldbus endpoint's provider name with this
                // constant to find the helper signals.
                this.SignalProviderSystemName = Context.VirtualSignalProviderSystemName;
                this.UsedBitWidth = usedBitWidth;
            }

            public Boolean IsSafeSignal
            {
                get
                {
                    return false;
                }
            }

            public IecType DataType { get; internal set; }

            public string Description { get; internal set; }

            public string FullName { get; internal set; }

            public IOType IOType { get; internal set; }

            public string Name { get; private set; }

            public string SignalProviderSystemName { get; private set; }

            public int UsedBitWidth { get; private set; }
        }

        internal const string VirtualSignalProviderSystemName = "VirtualSignalProvider";

        /// <summary>
        /// Providers keyed by name, filled as a side effect of constructing endpoints. Both Init
        /// overloads clear it, and ComputeAddresses reads the banks it holds.
        /// </summary>
        private readonly Dictionary<string, IoProvider> ioProviders = new Dictionary<string, IoProvider>();
        /// <summary>
        /// Messages added through Log, without exact duplicates. Both Init overloads clear the
        /// list.
        /// </summary>
        private readonly List<IErrorMessage> errorMessages = new List<IErrorMessage>();

        private ISyritiaFdtContainer fdtContainer;

        private ReadOnlyCollection<IConnection> connections;

        /// <summary>
        /// Overwritten on every read of VirtualIoDriverLength, which recomputes the value each
        /// time.
        /// </summary>
        private uint? vioLength;

        /// <summary>
        /// Cache for CommunicationDtms; null means it has not been built yet.
        /// </summary>
        private IDictionary<Fieldbus, ReadOnlyCollection<IDtmProxy>> communicationDtms;

        private ReadOnlyCollection<IIOSignal> virtualSignals;

        private ReadOnlyCollection<IIOSignal> allSignals;

        private IDictionary<string, ReadOnlyCollection<IIOSignal>> signalsByProvider;

        /// <summary>
        /// Cache for BusAddresses. It can also be filled through the internal setter.
        /// </summary>
        private IDictionary<IFdtSignal, IBusAddress> busAddresses;

        private IDictionary<Fieldbus, IBusType> fieldbusses;

        /// <summary>
        /// Set only by the Init overload that takes an IMessageLog2. When it is null, faulty
        /// connections are dropped without a warning.
        /// </summary>
        private IMessageLog2 messageLog;

        public IMpMediator MpMediator { get; private set; }

        /// <summary>
        /// Read by GetStatusFile and may be left null.
        /// </summary>
        public ReadOnlyCollection<IConfigurationBuildResult> StatusFiles { get; set; }

        public ISignalConnection SignalConnectionService { get; internal set; }

        /// <summary>
        /// Returns the live list, not a copy. Log casts every entry to ErrorMessage, so anything
        /// added directly must be of that type.
        /// </summary>
        public List<IErrorMessage> ErrorMessages
        {
            get
            {
                return this.errorMessages;
            }
        }

        public ReadOnlyCollection<IConnection> Connections
        {
            get
            {
                if (this.connections == null)
                {
                    // Each step below removes from remainingConnections the service connections it
                    // handles, so the order sets precedence. Fieldbus-to-fieldbus transfers come
                    // first, then connections with exactly one fieldbus end, then virtual links
                    // for pairs with none. Back links come last because they match against the
                    // connections already collected.
                    var remainingConnections = this.GetAllCrossConnectedSignals();
                    var connectionsToAdd = this.GetTransferApplicationConnections(remainingConnections);
                    connectionsToAdd.AddRange(this.GetFieldbusConnections(remainingConnections));
                    connectionsToAdd.AddRange(this.CreateVirtualLinks(remainingConnections));
                    connectionsToAdd.AddRange(this.CreateBackLinks(remainingConnections, connectionsToAdd));
                    // Anything left could not be classified and aborts the build. Two fieldbus
                    // signals with the same direction that no back link covers are one such case.
                    if (remainingConnections.Count != 0)
                    {
                        throw new InvalidOperationException();
                    }

                    // Addresses are assigned before merging because the merging constructor takes
                    // the lower of the two final offsets.
                    this.ComputeAddresses(connectionsToAdd);
                    this.MergeSignals(connectionsToAdd);
                    // The result is cached until the next Init.
                    this.connections = new ReadOnlyCollection<IConnection>(connectionsToAdd);
                }

                return this.connections;
            }
        }

        public IEnumerable<IConnection> VirtualMpConnections
        {
            get
            {
                // Connections whose fieldbus side is the VIO-USER-BUS bank and whose application
                // bank name starts with MP-, such as MP-Virtual or a segment group bank. Reading
                // this builds Connections if needed.
                return this.Connections.Where(c => (c.Fieldbus.MemoryBank.Name == "VIO-USER-BUS" && c.Application.MemoryBank.Name.StartsWith("MP-")));
            }
        }

        public IEnumerable<IConnection> VirtualRsiConnections
        {
            get
            {
                // Same filter for the RSI side. It matches the owning provider's name rather than
                // the bank's name.
                return this.Connections.Where(c => (c.Fieldbus.MemoryBank.Name == "VIO-USER-BUS" && c.Application.MemoryBank.Owner.Name == "RSI"));
            }
        }

        public uint VirtualIoDriverLength
        {
            get
            {
                this.vioLength = 0;
                // Recomputed on every read from both kinds of VIO connection.
                IEnumerable<IConnection> vioConnections = Enumerable.Concat(this.VirtualMpConnections, this.VirtualRsiConnections);
                long maxBit = 0;
                foreach (var vioConnection in vioConnections)
                {
                    // End bit of each VIO fieldbus endpoint: offset 10 with a width of 3 ends at
                    // 13.
                    long currentBit = (uint)vioConnection.Fieldbus.Offset + this.SignalConnectionService.GetBitWidth(vioConnection.Fieldbus.OriginalSignals);
                    maxBit = (currentBit > maxBit) ? currentBit : maxBit;
                }

                // Rounds the highest end bit up to a whole byte: 13 becomes 16, which shifts down
                // to 2 bytes. With no VIO connections the result is 0.
                if ((maxBit % 8) != 0)
                {
                    maxBit += 8 - maxBit % 8;
                }

                this.vioLength = Convert.ToUInt32(maxBit >> 3);

                return this.vioLength.Value;
            }
        }

        public uint VirtualIoDriverAdditionalOffset { get; set; }

        public IDictionary<Fieldbus, ReadOnlyCollection<IDtmProxy>> CommunicationDtms
        {
            get
            {
                if (this.communicationDtms == null)
                {
                    // A missing project is only logged; the DTM lookups below still run against
                    // the container.
                    if (this.fdtContainer.Project == null)
                    {
                        Log("XmlGeneration.FdtContainerNoProject", MessageSeverity.Error);
                    }

                    // Each DTM that fails to initialize gets its own error entry, unless Log
                    // already holds an identical one.
                    foreach (var dtmProxy in ConnectionHelper.GetDtmsThatCannotInitialize(this.fdtContainer))
                    {
                        Log("XmlGeneration.FailedToInitializeDtm", MessageSeverity.Error, dtmProxy.Name);
                    }

                    var dictionary = new Dictionary<Fieldbus, IList<IDtmProxy>>();
                    // Each communication DTM is filed under its own fieldbus. Gateway and
                    // qualifying device DTMs found anywhere beneath it are then filed under the
                    // fieldbus derived from them.
                    foreach (var communicationDtm in ConnectionHelper.GetCommunicationDtms(this.fdtContainer))
                    {
                        var fieldbus = ConnectionHelper.GetFieldbus(communicationDtm);
                        AddDtm(dictionary, fieldbus, communicationDtm);
                        AddGatewayDtms(fieldbus, dictionary, communicationDtm);
                    }

                    // Each list is wrapped in a ReadOnlyCollection so callers cannot change the
                    // cached lists.
                    this.communicationDtms = new Dictionary<Fieldbus, ReadOnlyCollection<IDtmProxy>>();
                    foreach (var key in dictionary.Keys)
                    {
                        this.communicationDtms.Add(key, new ReadOnlyCollection<IDtmProxy>(dictionary[key]));
                    }
                }

                // Returns a new dictionary on every call, so callers can add or remove keys
                // without touching the cache. The read-only lists inside are shared.
                return new Dictionary<Fieldbus, ReadOnlyCollection<IDtmProxy>>(this.communicationDtms);
            }
        }

        public IDeviceController DeviceController { get; internal set; }

        public ReadOnlyCollection<IIOSignal> VirtualSignals
        {
            get
            {
                // Locks the context while building, so concurrent first reads through this
                // property build the list only once.
                lock (this)
                {
                    if (this.virtualSignals == null)
                    {
                        var virtualSignals = new List<IIOSignal>();

                        foreach (IConnection connection in this.Connections)
                        {
                            IConnectionEndPoint fieldbus = connection.Fieldbus;
                            // Only connections whose fieldbus side is a helper signal count. Their
                            // original signals are flattened into the list.
                            if (ConnectionHelper.GetSignalProviderSystemName(fieldbus) != VirtualSignalProviderSystemName)
                            {
                                continue;
                            }

                            foreach (var connectableSignal in fieldbus.OriginalSignals)
                            {
                                foreach (var signal in ConnectionHelper.GetOriginalSignals(connectableSignal))
                                {
                                    virtualSignals.Add(signal);
                                }
                            }
                        }

                        this.virtualSignals = new ReadOnlyCollection<IIOSignal>(virtualSignals);
                    }

                    return this.virtualSignals;
                }
            }
        }

        public ReadOnlyCollection<IIOSignal> AllSignals
        {
            get
            {
                if (this.allSignals == null)
                {
                    var signals = new List<IIOSignal>();
                    // Gets the provider list from the generation service's signal connection
                    // service, cast to ISignalConnectionService. The cast throws if that service
                    // is of a different type.
                    var connection = (ISignalConnectionService)this.XmlGenerationService.SignalConnectionService;

                    foreach (var allProvider in connection.SignalProviders)
                    {
                        foreach (var treeItem in allProvider.TreeItems)
                        {
                            // The TreeItems of the first level only contain user added groups, e.i. these do not hold any signals - so we need this recursion!
                            RecursivelyAdd(allProvider, treeItem, signals);
                        }
                    }

                    // Helper signals are appended last. Reading VirtualSignals builds Connections,
                    // so AllSignals and SignalsByProvider depend on the whole connection build.
                    signals.AddRange(this.VirtualSignals);
                    this.allSignals = new ReadOnlyCollection<IIOSignal>(signals);
                }

                return this.allSignals;
            }
        }

        public IDictionary<string, ReadOnlyCollection<IIOSignal>> SignalsByProvider
        {
            get
            {
                if (this.signalsByProvider == null)
                {
                    // Groups AllSignals by SignalProviderSystemName and keeps each provider's
                    // signals in AllSignals order. Helper signals end up under
                    // VirtualSignalProvider.
                    IDictionary<string, IList<IIOSignal>> result = new Dictionary<string, IList<IIOSignal>>();
                    foreach (IIOSignal signal in this.AllSignals)
                    {
                        string providerName = signal.SignalProviderSystemName;
                        IList<IIOSignal> portion;
                        if (result.ContainsKey(providerName))
                        {
                            portion = result[providerName];
                        }
                        else
                        {
                            portion = new List<IIOSignal>();
                            result.Add(providerName, portion);
                        }

                        portion.Add(signal);
                    }

                    this.signalsByProvider = new Dictionary<string, ReadOnlyCollection<IIOSignal>>();

                    foreach (var key in result.Keys)
                    {
                        this.signalsByProvider.Add(key, new ReadOnlyCollection<IIOSignal>(result[key]));
                    }
                }

                return this.signalsByProvider;
            }
        }

        public IXmlGenerationService XmlGenerationService { get; private set; }

        public IDictionary<Fieldbus, IBusType> Fieldbusses
        {
            get
            {
                if (this.fieldbusses == null)
                {
                    this.fieldbusses = new Dictionary<Fieldbus, IBusType>();

                    // Built from CommunicationDtms, so the first read here also runs the DTM scan
                    // and its logging.
                    var communicationDtmsDictionary = this.CommunicationDtms;
                    foreach (var fieldbus in communicationDtmsDictionary.Keys)
                    {
                        // Each DTM on an unknown protocol is reported as an error and gets no bus
                        // type.
                        if (fieldbus == Fieldbus.Unknown)
                        {
                            foreach (var dtmProxy in communicationDtmsDictionary[Fieldbus.Unknown])
                            {
                                Log("XmlGeneration.UnknownBusProtocol", MessageSeverity.Error, dtmProxy.Name);
                            }

                            continue;
                        }
 
                        var busType = new BusType(this, fieldbus);
                        this.fieldbusses.Add(fieldbus, busType);
                    }
                }

                return this.fieldbusses;
            }
        }

        public IDictionary<IFdtSignal, IBusAddress> BusAddresses
        {
            get
            {
                if (this.busAddresses == null)
                {
                    this.busAddresses = new Dictionary<IFdtSignal, IBusAddress>();
                    // For every instance of every known bus type, collects addresses from a
                    // provider chosen by the device controller and the bus type's fieldbus.
                    foreach (IBusType busType in this.Fieldbusses.Values)
                    {
                        IBusAddressProvider addressProvider = XmlGenerationService.GetBusAddressProvider(this.DeviceController, busType.Fieldbus);

                        foreach (var busInstance in busType.Instances)
                        {
                            foreach (var addressKeyValuePair in addressProvider.GetAddresses(XmlGenerationService, busInstance))
                            {
                                // Dictionary.Add throws ArgumentException if two address providers
                                // report the same signal.
                                this.busAddresses.Add(addressKeyValuePair);
                            }
                        }
                    }
                }

                return this.busAddresses;
            }

            // Lets internal code supply the addresses directly instead of computing them from the
            // bus types.
            internal set
            {
                this.busAddresses = value;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a signal with no bus address. Reading BusAddresses may
        /// build the whole address table first.
        /// </summary>
        public IBusAddress GetAddress(IFdtSignal signal)
        {
            return this.BusAddresses[signal];
        }

        /// <summary>
        /// Returns the first status file whose name matches exactly. Returns null when none matches
        /// or when StatusFiles is unset.
        /// </summary>
        public IConfigurationBuildResult GetStatusFile(string fileName)
        {
            if (this.StatusFiles != null)
            {
                return this.StatusFiles.FirstOrDefault(statusFile => (statusFile.FileName == fileName));
            }

            return null;
        }

        /// <summary>
        /// Add a message with the given severity. Multiple equal messages will be combined to one message.
        /// </summary>
        /// <param name="messageResource">unique message id in messages resource file</param>
        /// <param name="severity">message severity</param>
        /// <param name="parameters">optional parameters for string in resources</param>
        public void Log(string messageResource, MessageSeverity severity, params object[] parameters)
        {
            // Duplicate detection is a linear scan with ErrorMessage.Equals. Logging the same
            // resource, severity and parameters twice keeps only the first entry, while a
            // different parameter value adds a new one.
            ErrorMessage message = new ErrorMessage(messageResource, severity, parameters);
            foreach (var tempMessage in this.errorMessages)
            {
                if (((ErrorMessage)tempMessage).Equals(message))
                {
                    return;
                }
            }

            errorMessages.Add(message);
        }

        /// <summary>
        /// Variant without a message log: messageLog becomes null, so GetAllCrossConnectedSignals
        /// drops faulty connections silently. The mediator argument is not checked and may be null.
        /// </summary>
        public void Init(
            IDeviceController deviceController,
            ISignalConnection signalConnection,
            ISyritiaFdtContainer fdtContainer, 
            IMpMediator multipProgMediator, 
            IXmlGenerationService xmlGeneration)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (signalConnection == null)
            {
                throw new ArgumentNullException("signalConnection");
            }

            if (fdtContainer == null)
            {
                throw new ArgumentNullException("fdtContainer");
            }

            if (xmlGeneration == null)
            {
                throw new ArgumentNullException("xmlGeneration");
            }

            // The lazy properties use whichever services the most recent Init stored.
            this.DeviceController = deviceController;
            this.XmlGenerationService = xmlGeneration;
            this.SignalConnectionService = signalConnection;
            this.MpMediator = multipProgMediator;
            this.fdtContainer = fdtContainer;
            this.messageLog = null;

            this.errorMessages.Clear();

            // Clearing these caches and the providers makes the next read of Connections and the
            // other lazy properties rebuild from the new services.
            this.fieldbusses = null;
            this.connections = null;
            this.communicationDtms = null;
            this.allSignals = null;
            this.signalsByProvider = null;
            this.virtualSignals = null;
            this.ioProviders.Clear();
        }

        /// <summary>
        /// Same as the other overload, but it requires a message log, which
        /// GetAllCrossConnectedSignals uses to warn about faulty connections.
        /// </summary>
        public void Init(
            IDeviceController deviceController,
            ISignalConnection signalConnection, 
            ISyritiaFdtContainer fdtContainer, 
            IMpMediator multipProgMediator, 
            IXmlGenerationService xmlGeneration, 
            IMessageLog2 messageLog2)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (signalConnection == null)
            {
                throw new ArgumentNullException("signalConnection");
            }

            if (fdtContainer == null)
            {
                throw new ArgumentNullException("fdtContainer");
            }

            if (xmlGeneration == null)
            {
                throw new ArgumentNullException("xmlGeneration");
            }

            if (messageLog2 == null)
            {
                throw new ArgumentNullException("messageLog2");
            }

            this.DeviceController = deviceController;
            this.XmlGenerationService = xmlGeneration;
            this.SignalConnectionService = signalConnection;
            this.MpMediator = multipProgMediator;
            this.fdtContainer = fdtContainer;
            this.messageLog = messageLog2;

            this.errorMessages.Clear();

            this.fieldbusses = null;
            this.connections = null;
            this.communicationDtms = null;
            this.allSignals = null;
            this.signalsByProvider = null;
            this.virtualSignals = null;
            this.ioProviders.Clear();
        }

        /// <summary>
        /// Returns the FDT adapter's signals whose ParentDtm is this very DTM object. The list is
        /// empty when that provider has no signals. Reading SignalsByProvider can trigger the full
        /// connection build.
        /// </summary>
        public ICollection<IFdtSignal> GetSignalsForDtm(IDtmProxy dtm)
        {
            List<IFdtSignal> results = new List<IFdtSignal>();

            if (SignalsByProvider.ContainsKey("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"))
            {
                // Cast<IFdtSignal> requires every signal under the FDT adapter key to implement
                // IFdtSignal; otherwise enumeration throws.
                results.AddRange(SignalsByProvider["Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"].Cast<IFdtSignal>().Where(
                    (signal) => { return (signal.ParentDtm == dtm); }));
            }

            return results;
        }

        public IMemoryBank GetMemoryBank(ConnectableSignal originalSignal)
        {
            // The bank is chosen from the runtime type of the first original signal only, so that
            // signal places the whole endpoint. Types are tested in the order KRC, FDT, MP, RSI,
            // helper; anything else throws.
            IIOSignal firstOriginalSignal = ConnectionHelper.GetOriginalSignals(originalSignal)[0];

            IKrcSignal krcSignal = firstOriginalSignal as IKrcSignal;
            if (krcSignal != null)
            {
                return this.GetMemoryBank(krcSignal);
            }

            IFdtSignal fdtSignal = firstOriginalSignal as IFdtSignal;
            if (fdtSignal != null)
            {
                return this.GetMemoryBank(fdtSignal);
            }

            IMpVariable mpVariable = firstOriginalSignal as IMpVariable;
            if (mpVariable != null)
            {
                return this.GetMemoryBank(mpVariable);
            }

            IRsiIoSignal rsiSignal = firstOriginalSignal as IRsiIoSignal;
            if (rsiSignal != null)
            {
                return this.GetMemoryBank(rsiSignal);
            }

            VirtualSignal virtualSignal = firstOriginalSignal as VirtualSignal;
            if (virtualSignal != null)
            {
                // All helper signals share one readdressable bank, VIO-USER-BUS under the
                // VIODriver provider.
                return this.GetMemoryBank("VIODriver", "VIO-USER-BUS", true);
            }

            throw new InvalidOperationException();
        }

        public int GetOffset(IIOSignal signal)
        {
            // Returns a bit offset inside the bank that GetMemoryBank picks for the same signal
            // type.
            IFdtSignal fdtSignal = signal as IFdtSignal;
            if (fdtSignal != null)
            {
                // FDT signals use the memory offset from their bus address, cast to int.
                return (int)this.BusAddresses[fdtSignal].MemoryOffset;
            }

            // A KRC signal that is neither analog nor digital falls through to the MP and RSI
            // checks and then throws.
            IIndexedKrcSignal indexedKrcSignal = signal as IIndexedKrcSignal;
            if (indexedKrcSignal is IAnalogKrcSignal)
            {
                // Analog index 3 gives (3 - 1) * 256 = 512.
                return (indexedKrcSignal.Index - 1) * 256;
            }
            else if (indexedKrcSignal is IDigitalKrcSignal)
            {
                // Digital index n maps to bit n - 1, so index 1 is bit 0.
                return indexedKrcSignal.Index - 1;
            }

            IMpVariable mpVariable = signal as IMpVariable;
            if (mpVariable != null)
            {
                // MP offsets count from the start of the variable's segment: bit offset 130 with
                // start byte 16 gives 130 - 128 = 2.
                IMpIOConfiguration mpIOConfiguration = mpVariable.GetSegment();
                if (mpIOConfiguration == null)
                {
                    // Without a segment -1 is returned; fixed MP variables without a segment are
                    // placed in the MP-Invalid bank.
                    return -1;
                }

                return mpVariable.BitOffset - (mpIOConfiguration.StartByte * 8);
            }

            IRsiIoSignal rsiIoSignal = signal as IRsiIoSignal;
            if (rsiIoSignal != null)
            {
                // RSI signals use their index directly as the offset.
                return rsiIoSignal.SignalIndex;
            }

            // Helper signals and any other type throw ArgumentException.
            throw new ArgumentException();
        }

        /// <summary>
        /// Depth-first walk: a node's own signals are added before those of its sub-items, so the
        /// list follows tree order.
        /// </summary>
        private static void RecursivelyAdd(ISignalProvider provider, ITreeItem treeItem, List<IIOSignal> signals)
        {
            // Note: There migth be signals in the branch nodes given by the GetIOSignals implementation of ISignalProvider.
            signals.AddRange(provider.GetIOSignals(treeItem));

            foreach (var item in treeItem.SubItems)
            {
                RecursivelyAdd(provider, item, signals);
            }
        }

        /// <summary>
        /// Appends the DTM to the list for its fieldbus and creates that list on first use.
        /// </summary>
        private static void AddDtm(IDictionary<Fieldbus, IList<IDtmProxy>> result, Fieldbus fieldbus, IDtmProxy dtmProxy)
        {
            IList<IDtmProxy> dtms;
            if (result.ContainsKey(fieldbus))
            {
                dtms = result[fieldbus];
            }
            else
            {
                dtms = new List<IDtmProxy>();
                result.Add(fieldbus, dtms);
            }

            dtms.Add(dtmProxy);
        }

        /// <summary>
        /// Places the application endpoints of a readdressable application-side bank, using the
        /// fixed fieldbus offsets as a template. Each signal keeps its bit position within the
        /// byte, while empty bytes between fieldbus signals are dropped. The bank is then marked
        /// fixed.
        /// </summary>
        private static void ComputeAddressesWithFixedFieldbus(IMemoryBank bank, List<IConnection> connections)
        {
            // for connections from FDT to application
            List<string> fieldbusses = new List<string>();
            // Fieldbus bank names in order of first appearance; the banks are packed one after
            // another in this order.
            foreach (IConnection connection in connections)
            {
                if (!fieldbusses.Contains(connection.Fieldbus.MemoryBank.Name))
                {
                    fieldbusses.Add(connection.Fieldbus.MemoryBank.Name);
                }
            }

            if (fieldbusses.Count != 0)
            {
                // Walk over all IO types
                foreach (IOType ioType in Enum.GetValues(typeof(IOType)))
                {
                    // Each direction is packed on its own and starts again at bit 0, because
                    // offset is reset for every IOType.
                    List<IConnection> doneConnections = connections.FindAll(tempConnection => tempConnection.Fieldbus.Direction == ioType);

                    if (doneConnections.Count == 0)
                    {
                        continue;
                    }

                    int offset = -1;
                    foreach (string fieldbus in fieldbusses)
                    {
                        List<IConnection> trigger = doneConnections.FindAll(tempConnection => tempConnection.Fieldbus.MemoryBank.Name == fieldbus);
                        if (trigger.Count == 0)
                        {
                            continue;
                        }

                        // Sorted by fieldbus offset so the application bits follow fieldbus order.
                        trigger.Sort(
                            (connection1, connection2) =>
                                {
                                    return connection1.Fieldbus.Offset.CompareTo(connection2.Fieldbus.Offset);
                                });

                        // Rounds up to the next byte before a new fieldbus bank. For the initial
                        // -1, C# gives -1 % 8 == -1 and -1 >> 3 == -1, so the result is (-1 + 1)
                        // << 3 = 0.
                        if (offset % 8 != 0)
                        {
                            offset = (offset >> 3) + 1 << 3;
                        }

                        int oldTriggerOffset = 0;
                        foreach (IConnection triggerItem in trigger)
                        {
                            // A signal stays in the current byte when that byte is fresh or when
                            // the previous fieldbus signal ended in the byte this one starts in;
                            // otherwise it moves on one byte. Fieldbus bits 3 and 5 land on
                            // application bits 3 and 5, and fieldbus bit 17 then jumps to the next
                            // byte at 8 + 1 = 9.
                            if (offset % 8 == 0 || oldTriggerOffset >> 3 == triggerItem.Fieldbus.Offset >> 3)
                            {
                                // Fill the 8 bit
                                ((ConnectionEndPoint)triggerItem.Application).Offset = (offset >> 3 << 3) + triggerItem.Fieldbus.Offset % 8;
                            }
                            else
                            {
                                // Continue in the next byte at the bit position of the trigger signal
                                ((ConnectionEndPoint)triggerItem.Application).Offset = (((offset >> 3) + 1) << 3) + triggerItem.Fieldbus.Offset % 8;
                            }

                            // Records the next free application bit and the fieldbus end bit,
                            // which the next iteration's same-byte test compares.
                            offset = triggerItem.Application.Offset + triggerItem.BitLength;
                            oldTriggerOffset = triggerItem.Fieldbus.Offset + triggerItem.BitLength;
                        }
                    }
                }
            }

            // Marks the bank fixed once its endpoints have addresses.
            bank.Readdressable = false;
        }

        /// <summary>
        /// Mirror of the fixed-fieldbus case. It places the fieldbus endpoints of a readdressable
        /// fieldbus-side bank, and each application signal keeps its bit position within the byte.
        /// </summary>
        private static void ComputeAddressesWithFixedApplication(IMemoryBank bank, List<IConnection> connections)
        {
            // for connections from application to FDT
            List<string> applicationBanks = new List<string>();
            foreach (IConnection connection in connections)
            {
                if (!applicationBanks.Contains(connection.Application.MemoryBank.Name))
                {
                    applicationBanks.Add(connection.Application.MemoryBank.Name);
                }
            }

            // Unlike the fixed-fieldbus case, offset carries on across application banks and
            // directions. All groups therefore follow one another in this bank, each starting on a
            // fresh byte.
            int offset = -1;

            foreach (string application in applicationBanks)
            {
                // Connections of one application bank, sorted by application offset so that the
                // fieldbus side follows the same order.
                List<IConnection> trigger = connections.FindAll(tempConnection => tempConnection.Application.MemoryBank.Name == application);

                trigger.Sort(
                    (connection1, connection2) =>
                        {
                            return connection1.Application.Offset.CompareTo(connection2.Application.Offset);
                        });

                if (trigger.Count == 0)
                {
                    continue;
                }

                foreach (IOType ioType in Enum.GetValues(typeof(IOType)))
                {
                    // Within one application bank the directions are packed one after another, in
                    // the order the IOType values are declared.
                    List<IConnection> doneConnections = trigger.FindAll(tempConnection => tempConnection.Fieldbus.Direction == ioType);
                    if (doneConnections.Count == 0)
                    {
                        continue;
                    }

                    if (offset % 8 != 0)
                    {
                        offset = (offset >> 3) + 1 << 3;
                    }

                    int oldTriggerOffset = 0;
                    foreach (IConnection triggerItem in doneConnections)
                    {
                        // Same-byte test as in the fixed-fieldbus case, applied to application
                        // offsets. Application bits 2 and 6 of one byte become bits 2 and 6 of one
                        // fieldbus byte.
                        if (offset % 8 == 0 || oldTriggerOffset >> 3 == triggerItem.Application.Offset >> 3)
                        {
                            // Fill up the 8 bit
                            ((ConnectionEndPoint)triggerItem.Fieldbus).Offset = (offset >> 3 << 3) + triggerItem.Application.Offset % 8;
                        }
                        else
                        {
                            // Continue in the next byte at the bit position of the trigger signal
                            ((ConnectionEndPoint)triggerItem.Fieldbus).Offset = (((offset >> 3) + 1) << 3) + triggerItem.Application.Offset % 8;
                        }

                        offset = triggerItem.Fieldbus.Offset + triggerItem.BitLength;
                        oldTriggerOffset = triggerItem.Application.Offset + triggerItem.BitLength;
                    }
                }
            }

            bank.Readdressable = false;
        }

        private static void ComputeAddressesForVirtualIoDriver(IMemoryBank vioBank, List<IConnection> vioConnections)
        {
            List<IConnection> connections;
            
            // If any application side is still readdressable, only connections with fixed
            // application banks are placed here. Otherwise every connection whose application
            // provider is not KRC is placed.
            if (vioConnections.Any(c => c.Application.MemoryBank.Readdressable))
            {
                connections = vioConnections.FindAll(c => !c.Application.MemoryBank.Readdressable);
            }
            else
            {
                connections = vioConnections.FindAll(c => c.Application.MemoryBank.Owner.Name != "KRC");
            }

            // Also places RSI connections whose first fieldbus signal has a description containing
            // the MP adapter's name. CreateVirtualLinks writes descriptions of that form, naming
            // both linked providers.
            List<IConnection> rsiTouch = vioConnections.FindAll(
                c =>
                    {
                        ConnectableSignal firstSignal = c.Fieldbus.OriginalSignals.FirstOrDefault();
                        return
                            (firstSignal != null) &&
                            (ConnectionHelper.GetSignalProviderSystemName(c.Application) == "BelneVel.RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider" &&
                            c.Fieldbus.OriginalSignals != null &&
                            firstSignal.OriginalSignal.Description.Contains("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter"));
                    });
            connections = connections.Concat(rsiTouch).ToList();

            // One running offset serves all groups; -1 rounds to 0 at the first group.
            int offset = -1;

            // Simple algorithm to assign offsets in VIO banks for the MP using the following strategy:
            // Addresses will be assigned "as pretty as possible", e.i. if the offset for a new group does
            // not allow to write to a byte without conflicts, the group will be placed in a byte that is free.
            // So we trade of efficient use of bits for efficient use of bytes.

            // Order the connections by their application offset
            foreach (var connectionGroup in
                        from c in connections
                        group c by c.Application.MemoryBank.Name into gi
                        select gi)
            {
                // Groups follow the order in which their application bank first appears; within a
                // group, signals are ordered by application offset.
                List<IConnection> connectList = connectionGroup.ToList();
                connectList.Sort(
                    (c1, c2) =>
                        {
                            return c1.Application.Offset.CompareTo(c2.Application.Offset);
                        });

                // Each direction within an application bank starts on a fresh byte, so inputs and
                // outputs never share a byte.
                foreach (var ioTypeGroup in
                            from c in connectList
                            group c by c.Fieldbus.Direction into gh
                            select gh)
                {
                    // Assign offsets
                    if (offset % 8 != 0)
                    {
                        // if there is any connection that must not split bytes we need to take the next byte instead to avoid a gap
                        offset = (offset >> 3) + 1 << 3;
                    }

                    foreach (var connection in ioTypeGroup)
                    {
                        // Single bits pack tightly, but wider signals never straddle a byte
                        // boundary. From offset 0, two 1-bit signals take bits 0 and 1, and a
                        // following 8-bit signal moves from 2 to 8, leaving offset 16.
                        if (connection.BitLength > 1 && offset % 8 != 0)
                        {
                            // enforce NO splitting
                            offset = (offset >> 3) + 1 << 3;
                        }

                        ((ConnectionEndPoint)connection.Fieldbus).Offset = offset;
                        offset = connection.Fieldbus.Offset + connection.BitLength;
                    }
                }
            }

            // Marks the bank fixed. Then each placed offset is copied to the first VIO connection
            // whose fieldbus system name matches; the endpoint stays movable, so that write is
            // still allowed.
            vioBank.Readdressable = false;

            // Update all full connections to ensure that the RSI/MP side has the same address
            foreach (IConnection connection in connections)
            {
                ((ConnectionEndPoint)vioConnections.Find(s => ConnectionHelper.GetSystemName(s.Fieldbus) == ConnectionHelper.GetSystemName(connection.Fieldbus)).Fieldbus).Offset = connection.Fieldbus.Offset;
            }
        }

        private IMemoryBank GetMemoryBank(IKrcSignal krcSignal)
        {
            // KRC banks are fixed and split by kind and direction: analog signals go to $ANIN or
            // $ANOUT, digital signals to $IN or $OUT. Any other direction or kind throws.
            IAnalogKrcSignal krcAnalogSignal = krcSignal as IAnalogKrcSignal;
            if (krcAnalogSignal != null)
            {
                switch (krcSignal.IOType)
                {
                    case IOType.Input:
                        return this.GetMemoryBank("KRC", "$ANIN", false);
                    case IOType.Output:
                        return this.GetMemoryBank("KRC", "$ANOUT", false);
                    default:
                        throw new InvalidOperationException();
                }
            }

            IDigitalKrcSignal krcDigitalSignal = krcSignal as IDigitalKrcSignal;
            if (krcDigitalSignal != null)
            {
                switch (krcSignal.IOType)
                {
                    case IOType.Input:
                        return this.GetMemoryBank("KRC", "$IN", false);
                    case IOType.Output:
                        return this.GetMemoryBank("KRC", "$OUT", false);
                    default:
                        throw new InvalidOperationException();
                }
            }

            throw new InvalidOperationException();
        }

        private IMemoryBank GetMemoryBank(IFdtSignal dtmSignal)
        {
            // FDT banks are named after the bus instance and its owner taken from BusAddresses.
            // Reading it builds the address table and throws for a signal without an address.
            IBusInstance busInstance = this.BusAddresses[dtmSignal].Owner;

            return this.GetMemoryBank(busInstance.Owner.Name, busInstance.Name, false);
        }

        private IMemoryBank GetMemoryBank(IMpVariable mpVariable)
        {
            // MP variables that are not fixed share the readdressable MP-Virtual bank. Fixed ones
            // use a fixed bank per segment group, or MP-Invalid when they have no segment.
            if (!mpVariable.IsFixed)
            {
                return this.GetMemoryBank("MP", "MP-Virtual", true);
            }

            IMpIOConfiguration mpIoc = mpVariable.GetSegment();
            if (mpIoc == null)
            {
                return this.GetMemoryBank("MP", "MP-Invalid", false);
            }

            return this.GetMemoryBank("MP", "MP-" + mpIoc.GroupName, false);
        }

        private IMemoryBank GetMemoryBank(IRsiIoSignal rsiSignal)
        {
            // RSI banks are readdressable and split by direction; any other direction throws.
            switch (rsiSignal.IOType)
            {
                case IOType.Input:
                    return this.GetMemoryBank("RSI", "$RSIin", true);
                case IOType.Output:
                    return this.GetMemoryBank("RSI", "$RSIout", true);
                default:
                    throw new InvalidOperationException();
            }
        }

        private IMemoryBank GetMemoryBank(string providerName, string bankName, bool readdressable)
        {
            IoProvider provider;
            // Creates the provider and the bank on first use. The readdressable flag only matters
            // for the call that creates the bank.
            if (!this.ioProviders.TryGetValue(providerName, out provider))
            {
                provider = new IoProvider(providerName);
                this.ioProviders.Add(providerName, provider);
            }

            return provider.GetBank(bankName, readdressable);
        }

        private IConnection CreateBackLinkIfPossible(IEnumerable<IConnection> fieldbusConnections, ConnectedSignal target)
        {
            // Searches the connections already built for one whose application side is the target
            // signal, matched by provider name and system name. Returns null when none matches.
            foreach (var fieldbusConnection in fieldbusConnections)
            {
                if (ConnectionHelper.GetSignalProviderSystemName(fieldbusConnection.Application) != target.SignalProviderSystemName)
                {
                    continue;
                }

                if (ConnectionHelper.GetSystemName(fieldbusConnection.Application) != target.SignalSystemName)
                {
                    continue;
                }

                // The new connection shares the existing fieldbus endpoint object, so an offset
                // assigned to it later applies to both connections.
                return new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, target), fieldbusConnection.Fieldbus);
            }

            return null;
        }

        internal List<IConnection> GetTransferApplicationConnections(IList<Syritia.SignalConnection.IConnection> remainingConnections)
        {
            var transfer = new List<IConnection>();

            // Handles connections where both ends are fieldbus signals, one an input and the other
            // an output. The input end becomes the application endpoint and the output end the
            // fieldbus endpoint, whichever way the connection points. Iterating backwards lets
            // RemoveAt shift only entries already visited.
            for (int i = remainingConnections.Count - 1; i >= 0; i--)
            {
                Syritia.SignalConnection.IConnection connection = remainingConnections[i];

                // Pairs with a non-fieldbus end are left for the later steps.
                if (!this.SignalConnectionService.IsFieldbusSignal(connection.From) ||
                    !this.SignalConnectionService.IsFieldbusSignal(connection.To))
                {
                    continue;
                }

                IOType fromIoType = this.SignalConnectionService.GetIoType(connection.From);
                IOType toIoType = this.SignalConnectionService.GetIoType(connection.To);

                // Any other direction pair, such as input to input, stays in the list for the
                // later steps.
                if (fromIoType == IOType.Input && toIoType == IOType.Output)
                {
                    transfer.Add(new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.From), new ConnectionEndPoint(this, connection.To)));
                    remainingConnections.RemoveAt(i);
                }
                else if (fromIoType == IOType.Output && toIoType == IOType.Input)
                {
                    transfer.Add(new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.To), new ConnectionEndPoint(this, connection.From)));
                    remainingConnections.RemoveAt(i);
                }
            }

            return transfer;
        }

        private IEnumerable<IConnection> GetFieldbusConnections(IList<Syritia.SignalConnection.IConnection> remainingConnections)
        {
            var result = new List<IConnection>();
            // Takes connections with exactly one fieldbus end, and the other end becomes the
            // application endpoint whatever the connection's direction. Connections with two
            // fieldbus ends or none stay in the list.
            for (int i = remainingConnections.Count - 1; i >= 0; i--)
            {
                Syritia.SignalConnection.IConnection connection = remainingConnections[i];
                bool fromFieldbus = this.SignalConnectionService.IsFieldbusSignal(connection.From);
                bool toFieldbus = this.SignalConnectionService.IsFieldbusSignal(connection.To);
                if (fromFieldbus && !toFieldbus)
                {
                    result.Add(new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.To), new ConnectionEndPoint(this, connection.From)));
                    remainingConnections.RemoveAt(i);
                }
                else if (!fromFieldbus && toFieldbus)
                {
                    result.Add(new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.From), new ConnectionEndPoint(this, connection.To)));
                    remainingConnections.RemoveAt(i);
                }
            }

            return result;
        }

        private IEnumerable<IConnection> CreateBackLinks(IList<Syritia.SignalConnection.IConnection> remainingConnections, IList<IConnection> fieldbusConnections)
        {
            var result = new List<IConnection>();

            // For each leftover connection, tries its From end and then its To end as a back link
            // onto the connections already collected. Leftovers that match neither stay and make
            // Connections throw.
            for (int i = remainingConnections.Count - 1; i >= 0; i--)
            {
                Syritia.SignalConnection.IConnection connection = remainingConnections[i];
                IConnection backLink = this.CreateBackLinkIfPossible(fieldbusConnections, connection.From);
                if (backLink == null)
                {
                    backLink = this.CreateBackLinkIfPossible(fieldbusConnections, connection.To);
                }

                if (backLink != null)
                {
                    remainingConnections.RemoveAt(i);
                    result.Add(backLink);
                }
            }

            return result;
        }

        private static Boolean IsBelneVelAdapter(ConnectedSignal signal)
        {
            string providerName = signal.SignalProviderSystemName;
            // Only connections whose two ends both come from these five providers reach the XML
            // build.
            if (providerName == "KrcIoAdapter" ||
                providerName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter" ||
                providerName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter" ||
                providerName == "KrcVariablesAdapter" || 
                providerName == "BelneVel.RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider")
            {
                return true;
            }

            return false;
        }

        internal IList<Syritia.SignalConnection.IConnection> GetAllCrossConnectedSignals()
        {
            // Works on a copy, so the removals below never change the service's collection.
            // Iterating backwards keeps the indices of unvisited entries valid.
            List<Syritia.SignalConnection.IConnection> connections = new List<Syritia.SignalConnection.IConnection>(this.SignalConnectionService.Connections.AllConnections);

            for (int i = connections.Count - 1; i >= 0; i--)
            {
                Syritia.SignalConnection.IConnection connection = connections[i];

                // Faulty connections are dropped in every case. A warning naming both signals and
                // both providers is logged only when a message log was given to Init.
                if (connection.Error)
                {
                    if (this.messageLog != null)
                    {
                        messageLog.LocalizableMessage(
                            "ConnectionInvalid@SignalConnectionResources",
                            null,
                            null,
                            new Uri("SyritiaMsgHelp://SignalConnection#0010"),
                            MessageSeverity.Warning,
                            connection.From.DisplayName,
                            connection.To.DisplayName,
                            this.SignalConnectionService.GetSignalProvider(connection.From.SignalProviderSystemName).DisplayName,
                            this.SignalConnectionService.GetSignalProvider(connection.To.SignalProviderSystemName).DisplayName);
                    }

                    connections.RemoveAt(i);
                    continue;
                }

                if (!IsBelneVelAdapter(connection.From) || !IsBelneVelAdapter(connection.To))
                {
                    // keep only connections between the known adapters
                    connections.RemoveAt(i);
                    continue;
                }

                if (connection.From.SignalProviderSystemName == "KrcVariablesAdapter" || 
                    connection.To.SignalProviderSystemName == "KrcVariablesAdapter")
                {
                    // currently not analyzing krc variable connections for the xml
                    connections.RemoveAt(i);
                    continue;
                }

                if (connection.From.SignalProviderSystemName == "KrcIoAdapter" && 
                    connection.To.SignalProviderSystemName == "KrcIoAdapter")
                {
                    // it is possible to map controller inputs, but actually it has no information and we never map the inputs on the io driver
                    connections.RemoveAt(i);
                    continue;
                }
            }

            return connections;
        }

        private IEnumerable<IConnection> CreateVirtualLinks(IList<Syritia.SignalConnection.IConnection> remainingConnections)
        {
            // Links two non-fieldbus signals through a new helper signal in the VIO-USER-BUS bank.
            // Both ends become application endpoints of connections whose fieldbus side is one
            // shared helper endpoint.
            var virtualConnections = new List<IConnection>();

            for (int i = remainingConnections.Count - 1; i >= 0; i--)
            {
                Syritia.SignalConnection.IConnection connection = remainingConnections[i];
                if (this.SignalConnectionService.IsFieldbusSignal(connection.From) ||
                    this.SignalConnectionService.IsFieldbusSignal(connection.To))
                {
                    continue;
                }

                ConnectableSignal originalSignal = this.SignalConnectionService.GetConnectableSignal(connection.From);

                // The helper takes the From signal's width and data type. Its FullName joins both
                // system names with a double underscore, so A and B give A__B.
                var virtualBit = new VirtualSignal(this.SignalConnectionService.GetBitWidth(connection.From));
                virtualBit.DataType = originalSignal.DataType;
                virtualBit.Description = "Helper signal to connect " + connection.From.SignalProviderSystemName + " and " + connection.To.SignalProviderSystemName;
                virtualBit.FullName = connection.From.SignalSystemName + "__" + connection.To.SignalSystemName;
                // These two connections are built only to read each side's bank and direction;
                // they are not returned.
                var fromVirtualConnection = new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.From), new ConnectionEndPoint(this, virtualBit));
                var toVirtualConnection = new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.To), new ConnectionEndPoint(this, virtualBit));

                IOType ioType;
                // The direction is taken from To when From's bank is readdressable, otherwise from
                // From. The helper gets the opposite direction, so an Input side gives an Output
                // helper.
                if (((MemoryBank)fromVirtualConnection.Application.MemoryBank).Readdressable)
                {
                    ioType = toVirtualConnection.Application.Direction;
                }
                else
                {
                    ioType = fromVirtualConnection.Application.Direction;
                }

                switch (ioType)
                {
                    case IOType.Input:
                        virtualBit.IOType = IOType.Output;
                        break;
                    case IOType.Output:
                        virtualBit.IOType = IOType.Input;
                        break;
                    // Directions other than Input and Output are copied unchanged.
                    default:
                        virtualBit.IOType = ioType;
                        break;
                }

                // Built after IOType is set because the endpoint constructor copies its Direction
                // from the signal. Both connections share this one endpoint, so a single offset
                // places both.
                var virtualBitEndPoint = new ConnectionEndPoint(this, virtualBit);

                virtualConnections.Add(new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.From), virtualBitEndPoint));
                virtualConnections.Add(new Connection(this.SignalConnectionService, new ConnectionEndPoint(this, connection.To), virtualBitEndPoint));

                remainingConnections.RemoveAt(i);
            }
            
            return virtualConnections;
        }

        private void ComputeAddresses(IList<IConnection> connectionsToCompute)
        {
            // ##############
            // # enumerate all memory banks for which writing is possible
            // ##############
            // note: we *have* to address the memory banks in the correct order. First all banks
            //   with fixed addresses in application, then the banks with fixed addresses in the
            //   fieldbus, at last we optimize the readdressable regions (VIO driver)

            var connectionsByMemoryBanks = new Dictionary<MemoryBank, List<IConnection>>();

            // Collects only the banks that are still readdressable, each with every connection
            // touching it on either side.
            foreach (IoProvider provider in this.ioProviders.Values)
            {
                foreach (MemoryBank bank in provider.Memory)
                {
                    if (!bank.Readdressable)
                    {
                        continue;
                    }

                    List<IConnection> bankConnections = new List<IConnection>();
                    foreach (var connection in connectionsToCompute)
                    {
                        if ((connection.Application.MemoryBank == bank) || (connection.Fieldbus.MemoryBank == bank))
                        {
                            bankConnections.Add(connection);
                        }
                    }

                    connectionsByMemoryBanks.Add(bank, bankConnections);
                }
            }

            // ##############
            // # determine readdressable reagions
            // ##############

            // we must start with the VIO driver, otherwise we may discard potential optimization possibilities 
            //   by interleaving non-readdressable banks
            foreach (var keyValuePair in connectionsByMemoryBanks)
            {
                // Only the VIO-USER-BUS bank is handled in this loop.
                if (keyValuePair.Key.Name != "VIO-USER-BUS")
                {
                    continue;
                }

                ComputeAddressesForVirtualIoDriver(keyValuePair.Key, keyValuePair.Value);
                connectionsByMemoryBanks.Remove(keyValuePair.Key);
                // The break must follow the Remove: continuing to enumerate a Dictionary after
                // changing it throws InvalidOperationException.
                break;
            }

            // check if there are still non-readdressable banks
            while (true)
            {
                // Note: it does not make much sense at this point in time to fully generalize the algorithm 
                //   to regions of mixed options (some readdressable, some not) as this will not allow us to
                //   address the outputs as VIO offsets anyway.
                //   We need to do this on a per-memory bank basis as readdressing can be interleaved
                var processed = new List<MemoryBank>();
                foreach (var kvp in connectionsByMemoryBanks)
                {
                    // getApplicationAddresses stays true when the bank's list is empty or the bank
                    // is no longer readdressable; the bank is then skipped.
                    Boolean getApplicationAddresses = true;
                    Boolean foundApplication = false;
                    Boolean foundFieldbus = false;
                    foreach (var connection in kvp.Value)
                    {
                        // The first connection that touches a still readdressable bank ends the
                        // scan and records which side the bank is on.
                        if (connection.Application.MemoryBank == kvp.Key)
                        {
                            foundApplication = true;
                            if (!connection.Application.MemoryBank.Readdressable)
                            {
                                continue;
                            }

                            getApplicationAddresses = false;
                            break;
                        }

                        if (connection.Fieldbus.MemoryBank == kvp.Key)
                        {
                            foundFieldbus = true;
                            if (connection.Fieldbus.MemoryBank.Readdressable)
                            {
                                getApplicationAddresses = false;
                                break;
                            }
                        }
                    }

                    // all ios can be readdressed to identical addresses
                    if (getApplicationAddresses)
                    {
                        continue;
                    }

                    // Bank on the fieldbus side: the fieldbus offsets are derived from the fixed
                    // application offsets.
                    if (foundFieldbus)
                    {
                        // we have found the origin memory bank
                        ComputeAddressesWithFixedApplication(kvp.Key, kvp.Value);
                    }

                    // Bank on the application side: the application offsets are derived from the
                    // fixed fieldbus offsets.
                    if (foundApplication)
                    {
                        // we have found the user memory bank
                        ComputeAddressesWithFixedFieldbus(kvp.Key, kvp.Value);
                    }
                }

                // The loop ends after a pass that records no processed banks.
                if (processed.Count == 0)
                {
                    break;
                }

                foreach (MemoryBank memoryBank in processed)
                {
                    connectionsByMemoryBanks.Remove(memoryBank);
                }
            }
        }

        private void MergeSignals(IList<IConnection> connectionsToMerge)
        {
            // ##############
            // # merge smaller regions
            // ##############

            for (int i = connectionsToMerge.Count - 1; i >= 1; i--)
            {
                IConnection current = connectionsToMerge[i];
                string currentProvider = ConnectionHelper.GetSignalProviderSystemName(current.Application);

                for (int j = i - 1; j >= 0; j--)
                {
                    IConnection other = connectionsToMerge[j];
                    string otherProvider = ConnectionHelper.GetSignalProviderSystemName(other.Application);

                    if (currentProvider != otherProvider)
                    {
                        continue;
                    }

                    // Both argument orders are tried, because TryToMerge hands its arguments to
                    // Follows in a fixed order.
                    IConnection mergedConnection = this.TryToMerge(current, other) ?? this.TryToMerge(other, current);
                    if (mergedConnection != null)
                    {
                        connectionsToMerge[j] = mergedConnection;
                        // Writing j before removing i keeps the earlier indices valid, and the
                        // break moves on to the next i.
                        connectionsToMerge.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        private IConnection TryToMerge(IConnection a, IConnection b)
        {
            // Merges only when the service's Follows check passes for both the application pair
            // and the fieldbus pair. The result lists b's signals before a's, takes the lower
            // offset on each side, and recomputes BitLength from the merged fieldbus signals.
            if (!this.SignalConnectionService.Follows(a.Application, b.Application))
            {
                return null;
            }

            if (!this.SignalConnectionService.Follows(a.Fieldbus, b.Fieldbus))
            {
                return null;
            }

            return new Connection(this.SignalConnectionService, new ConnectionEndPoint(b.Application, a.Application), new ConnectionEndPoint(b.Fieldbus, a.Fieldbus));
        }

        /// <summary>
        /// Recursivly add gateway dtms to result list. Gateway dtm has to be in parent dtm tree. 
        /// </summary>
        /// <param name="parentFieldbus">Parent fieldbus</param>
        /// <param name="result">Result list</param>
        /// <param name="rootDtm">Dtm root node</param>
        private void AddGatewayDtms(Fieldbus parentFieldbus, IDictionary<Fieldbus, IList<IDtmProxy>> result, IDtmProxy rootDtm)
        {
            // Children are visited before the DTM itself is classified, and parentFieldbus stays
            // the root's fieldbus at every depth.
            foreach (IDtmProxy dtm in rootDtm.DtmChildren)
            {
                this.AddGatewayDtms(parentFieldbus, result, dtm);

                if (dtm.DtmType == DtmType.Gateway)
                {
                    Fieldbus fieldbusFromGateway = this.XmlGenerationService.GetGatewayFieldbus(parentFieldbus, dtm);

                    // Cannot use Fieldbus.Unknown in AddDtm method.
                    if (fieldbusFromGateway != Fieldbus.Unknown)
                    {
                        AddDtm(result, fieldbusFromGateway, dtm);
                    }
                }

                DeviceDtmRole dtmRole;
                // A DTM that is both a gateway and an allowed device is filed once for each role.
                if (IsAllowedDeviceDtm(dtm, out dtmRole))
                {
                    Fieldbus fieldbusFromDevice = this.XmlGenerationService.GetDeviceFieldbus(parentFieldbus, dtm, dtmRole);

                    if (fieldbusFromDevice == Fieldbus.Unknown)
                    {
                        // Cannot use Fieldbus.Unknown in AddDtm method.
                        continue;
                    }

                    AddDtm(result, fieldbusFromDevice, dtm);
                } 
            }
        }

        /// <summary>
        /// Any Varan device qualifies. EtherCAT EL6692 devices qualify in either role, and EL6695
        /// devices qualify only when IsLandaliaDevice is false, reported in the EL6692 roles.
        /// </summary>
        private static bool IsAllowedDeviceDtm(IDtmProxy dtm, out DeviceDtmRole dtmRole)
        {
            // The out value stays NoSpeciallyUsedDtm for Varan devices and for every false result.
            dtmRole = DeviceDtmRole.NoSpeciallyUsedDtm;

            object encapsulatedObjectRaw = dtm.EncapsulatedObject;

            if (encapsulatedObjectRaw is IVaranConfig)
            {
                return true;
            }

            IEtherCatDeviceConfig etherCatDeviceConfig = encapsulatedObjectRaw as IEtherCatDeviceConfig;
            if (etherCatDeviceConfig != null)
            {
                // The checks run in a fixed order, so a device that reports several roles gets the
                // first one that matches.
                if (etherCatDeviceConfig.IsEL6692Primary())
                {
                    dtmRole = DeviceDtmRole.EL6692Primary;
                    return true;
                }
                if (etherCatDeviceConfig.IsEL6692Secondary())
                {
                    dtmRole = DeviceDtmRole.EL6692Secondary;
                    return true;
                }
                if (etherCatDeviceConfig.IsEL6695Primary() && !etherCatDeviceConfig.IsLandaliaDevice)
                {
                    dtmRole = DeviceDtmRole.EL6692Primary;
                    return true;
                }
                if (etherCatDeviceConfig.IsEL6695Secondary() && !etherCatDeviceConfig.IsLandaliaDevice)
                {
                    dtmRole = DeviceDtmRole.EL6692Secondary;
                    return true;
                }
            }

            return false;
        }
    }
}
