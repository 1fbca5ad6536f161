/*
 * Decides whether pairs of signals may be connected when one side is an Mp variable, in two
 * stages. The CanConnect overloads give a quick yes or no from data type, existing connections,
 * signal provider and I/O direction. The ConnectionAllowed overloads add rules for fixed Mp
 * variables (address, bus instance, bit offsets) and for editable ones (Multiprog installed) and
 * report failures as resource-keyed error messages. Both stages let a pair pass when neither side
 * is an Mp signal, and otherwise pass the Mp side first whichever end it is on. The segment rules
 * compare against the connections present in the signal service at call time, so results change as
 * connections are added.
 */
using Syritia.SignalConnection;
using BelneVel.SignalConnection.KrcIoAdapter.Assistants;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter;
using System.Collections.Generic;
using System.Linq;


namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using IConnection = Syritia.SignalConnection.IConnection;

    /// <summary>
    /// Holds no state of its own besides the three injected services; every check reads current
    /// connections from the signal service.
    /// </summary>
    public class MpConnectionsCheck
    {
        public MpConnectionsCheck(IMpMediator mpMediator, ISignalConnection signalService, IConnectionLogic connectionLogic)
        {
            this.mpMediator = mpMediator;
            this.signalService = signalService;
            this.connectionLogic = connectionLogic;
        }

        /// <summary>
        /// Pairs sources[i] with destinations[i], so destinations needs at least as many entries as
        /// sources. Returns true for an empty list and stops at the first pair that fails.
        /// </summary>
        public bool CanConnect(IList<ConnectableSignal> sources, IList<ConnectableSignal> destinations)
        {
            return !sources.Where((t, i) => !CanConnect(t, destinations[i])).Any();
        }

        /// <summary>
        /// A pair with no Proconos signal is unrestricted. If both ends are Proconos signals, the
        /// source is treated as the Mp variable.
        /// </summary>
        public bool CanConnect(ConnectableSignal source, ConnectableSignal destination)
        {
            if (!ConnectionHelper.IsProconosSignal(source) && !ConnectionHelper.IsProconosSignal(destination))
            {
                return true;
            }

            if (ConnectionHelper.IsProconosSignal(source))
            {
                return CanConnectMpVariable(source, destination);
            }

            return CanConnectMpVariable(destination, source);
        }

        /// <summary>
        /// Stops at the first rejected pair and hands back that pair's messages. When every pair
        /// passes, or the list is empty, the messages are null.
        /// </summary>
        public bool ConnectionAllowed(IList<ConnectableSignal> sources, IList<ConnectableSignal> destinations,
            out IList<IErrorMessage> errorMessages)
        {
            for (int i = 0; i < sources.Count; i++)
            {
                ConnectableSignal source = sources[i];
                ConnectableSignal destination = destinations[i];
                if (!ConnectionAllowed(source, destination, out errorMessages))
                {
                    return false;
                }
            }

            errorMessages = null;
            return true;
        }

        /// <summary>
        /// The Mp test here uses the wrapped original signal's type (IMpVariable), whereas
        /// CanConnect uses ConnectionHelper.IsProconosSignal. Success always yields null messages.
        /// </summary>
        public bool ConnectionAllowed(ConnectableSignal source, ConnectableSignal destination, out IList<IErrorMessage> errorMessages)
        {
            var sourceSignal = new Signal(source);
            var destinationSignal = new Signal(destination);
            if (!sourceSignal.IsMpSignal && !destinationSignal.IsMpSignal)
            {
                errorMessages = null;
                return true;
            }

            if (sourceSignal.IsMpSignal)
            {
                return ConnectionForMpVariableAllowed(sourceSignal, destinationSignal, out errorMessages);
            }

            return ConnectionForMpVariableAllowed(destinationSignal, sourceSignal, out errorMessages);
        }

        private bool IsMpInstalled
        {
            get { return mpMediator.IsMultiprogInstalled; }
        }

        /// <summary>
        /// Wraps a connectable signal and resolves its original IIOSignal once, at construction.
        /// The typed accessors use 'as', so they return null when the original has another type.
        /// </summary>
        private class Signal
        {
            private readonly ConnectableSignal connectableSignal;
            private readonly IIOSignal originalSignal;

            public Signal(ConnectableSignal connectableSignal)
            {
                this.connectableSignal = connectableSignal;
                originalSignal = connectableSignal.GetOriginalSignal<IIOSignal>();
            }

            public ConnectableSignal ConnectableSignal
            {
                get { return connectableSignal; }
            }

            /// <summary>
            /// Null unless the original is an IMpVariable; callers that pass a Signal as the Mp
            /// side dereference this without a check, so they must only pass Mp signals.
            /// </summary>
            public IMpVariable OriginalMpSignal
            {
                get { return originalSignal as IMpVariable; }
            }

            public IFdtSignal OriginalFdtSignal
            {
                get { return originalSignal as IFdtSignal; }
            }

            public bool IsMpSignal
            {
                get { return originalSignal is IMpVariable; }
            }

            public bool IsFdtSignal
            {
                get { return originalSignal is IFdtSignal; }
            }

            public bool IsKrcVariable
            {
                get { return originalSignal is IKrcVariable; }
            }

            public string Name
            {
                get
                {
                    return connectableSignal.DisplayName;
                }
            }
        }

        /// <summary>
        /// One existing connection, arranged so the Mp end is in MpSignal whichever direction the
        /// connection runs.
        /// </summary>
        private class MpConnection
        {
            private readonly Signal mpSignal;
            private readonly Signal otherSignal;

            private MpConnection(Signal mpSignal, Signal otherSignal)
            {
                this.mpSignal = mpSignal;
                this.otherSignal = otherSignal;
            }

            public Signal MpSignal
            {
                get { return mpSignal; }
            }

            public Signal OtherSignal
            {
                get { return otherSignal; }
            }

            /// <summary>
            /// The From end is checked first, so a connection with Proconos signals at both ends
            /// takes From as the Mp side. If neither end qualifies, MpSignal is null and
            /// OtherSignal is the From end; callers skip such entries.
            /// </summary>
            public static MpConnection Create(ISignalConnection signalService, IConnection connection)
            {
                var fromSignal = signalService.GetConnectableSignal(connection.From);
                var toSignal = signalService.GetConnectableSignal(connection.To);
                if (ConnectionHelper.IsProconosSignal(fromSignal))
                {
                    return new MpConnection(new Signal(fromSignal), new Signal(toSignal));
                }

                if (ConnectionHelper.IsProconosSignal(toSignal))
                {
                    return new MpConnection(new Signal(toSignal), new Signal(fromSignal));
                }

                return new MpConnection(null, new Signal(fromSignal));
            }
        }

        /// <summary>
        /// Builds a one-element list holding an Error-severity message; args fill the placeholders
        /// of the resource text.
        /// </summary>
        private static IList<IErrorMessage> CreateErrorMessage(string resourceKey, params object[] args)
        {
            return new List<IErrorMessage>(1)
            {
                new ConnectionErrorMessage(Syritia.Components.MessageSeverity.Error, resourceKey, args)
            };
        }

        /// <summary>
        /// Produces e.g. "Name (address)". The offset is narrowed to int before conversion.
        /// </summary>
        private static string GetNameWithAddress(string name, long busOffset)
        {
            return string.Format("{0} ({1})", name, ConversionHelper.GetAddressFromBitOffset((int)busOffset));
        }

        /// <summary>
        /// The data types must be equal, and an Mp variable that already has any connection is
        /// refused, so each Mp variable gets at most one connection through this check. The rest
        /// depends on which provider the other signal comes from; unknown providers are refused.
        /// </summary>
        private bool CanConnectMpVariable(ConnectableSignal mpVariable, ConnectableSignal otherSignal)
        {
            if (mpVariable.DataType != otherSignal.DataType)
            {
                return false;
            }

            if (signalService.IsConnected(mpVariable))
            {
                return false;
            }

            switch (otherSignal.SignalProviderSystemName)
            {
                case "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter":
                    return CanConnectMpFdt(mpVariable, otherSignal);

                case "KrcIoAdapter":
                    return CanConnectMpKrc(mpVariable, otherSignal);

                case "KrcVariablesAdapter":
                    return KrcVariablesMpVariablesAssistant.CanConnect(signalService, mpVariable, otherSignal);

                case "BelneVel.RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider":
                    return CanConnectMpRsi(mpVariable, otherSignal);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Refuses safe fieldbus outputs and Fdt outputs that are already connected. The two
        /// direction checks refuse opposite directions, so an Mp output pairs with an Fdt output
        /// and an input with an input.
        /// </summary>
        private bool CanConnectMpFdt(ConnectableSignal mpVariable, ConnectableSignal fdtSignal)
        {
            if (connectionLogic.IsSafeFieldbusOutputSignal(fdtSignal))
            {
                return false;
            }

            if (fdtSignal.IOType == IOType.Output && signalService.IsConnected(fdtSignal))
            {
                return false;
            }

            if (mpVariable.IOType == IOType.Output && fdtSignal.IOType == IOType.Input)
            {
                return false;
            }

            if (mpVariable.IOType == IOType.Input && fdtSignal.IOType == IOType.Output)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only analog or digital Krc I/O signals qualify, and a Krc input may have only one
        /// connection. Unlike the Fdt rule, the direction checks refuse equal directions, so an Mp
        /// output pairs with a Krc input.
        /// </summary>
        private bool CanConnectMpKrc(ConnectableSignal mpVariable, ConnectableSignal krcSignal)
        {
            if (!ConnectionHelper.IsAnalogKrcIOSignal(krcSignal) && !ConnectionHelper.IsDigitalKrcIOSignal(krcSignal))
            {
                return false;
            }

            if (krcSignal.IOType == IOType.Input && signalService.IsConnected(krcSignal))
            {
                return false;
            }

            if (mpVariable.IOType == IOType.Output && krcSignal.IOType == IOType.Output)
            {
                return false;
            }

            if (mpVariable.IOType == IOType.Input && krcSignal.IOType == IOType.Input)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any existing connection on the Rsi signal refuses it. Directions must differ, as for
        /// Krc.
        /// </summary>
        private bool CanConnectMpRsi(ConnectableSignal mpVariable, ConnectableSignal rsiSignal)
        {
            if (signalService.IsConnected(rsiSignal))
                return false;

            if (mpVariable.IOType == IOType.Output && rsiSignal.IOType == IOType.Output)
                return false;

            if (mpVariable.IOType == IOType.Input && rsiSignal.IOType == IOType.Input)
                return false;

            return true;
        }

        /// <summary>
        /// Fixed Mp variables get the address and segment rules; editable ones only need Multiprog
        /// to be installed. The default case refuses with null messages, so a caller can get false
        /// without any error text.
        /// </summary>
        private bool ConnectionForMpVariableAllowed(Signal mpSignal, Signal otherSignal,
            out IList<IErrorMessage> errorMessages)
        {
            switch (otherSignal.ConnectableSignal.SignalProviderSystemName)
            {
                case "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter":
                    // The other end is not checked for an Mp variable here, because
                    // ConnectionAllowed has already put the Mp side first.
                    if (mpSignal.OriginalMpSignal.IsFixed)
                    {
                        return ConnectionAllowedForFixMpToFdt(mpSignal, otherSignal, out errorMessages);
                    }

                    return ConnectionAllowedForEditableMp(out errorMessages);

                case "KrcIoAdapter":
                    if (mpSignal.OriginalMpSignal.IsFixed)
                    {
                        return ConnectionAllowedForFixMpToKrc(mpSignal, otherSignal, out errorMessages);
                    }

                    return ConnectionAllowedForEditableMp(out errorMessages);

                // A fixed Mp variable may be connected to a Krc variable without further checks.
                case "KrcVariablesAdapter":
                    if (mpSignal.OriginalMpSignal.IsFixed)
                    {
                        errorMessages = null;
                        return true;
                    }

                    return ConnectionAllowedForEditableMpToVariable(mpSignal, out errorMessages);

                case "BelneVel.RsiIoAdapter.SignalProvider.RsiIoAdapterSignalProvider":
                    if (mpSignal.OriginalMpSignal.IsFixed)
                    {
                        return HasValidMpAddress(mpSignal, out errorMessages);
                    }

                    return ConnectionAllowedForEditableMp(out errorMessages);

                default:
                    errorMessages = null;
                    return false;
            }
        }

        /// <summary>
        /// Runs address, bus-instance and continuity checks in that order. Each sets the messages,
        /// so the last check that passes leaves them null.
        /// </summary>
        private bool ConnectionAllowedForFixMpToKrc(Signal mpSignal, Signal otherSignal, out IList<IErrorMessage> errorMessages)
        {
            if (!HasValidMpAddress(mpSignal, out errorMessages))
            {
                return false;
            }

            if (ConnectionsToDifferentBusInstances(mpSignal, otherSignal, out errorMessages))
            {
                return false;
            }

            if (ConnectionsToKrcNotContinuously(mpSignal, otherSignal, out errorMessages))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A fixed Mp variable must keep the same offset layout on both buses as the rest of its
        /// segment. The reference is the segment connection with the lowest Fdt address.
        /// </summary>
        private bool ConnectionAllowedForFixMpToFdt(Signal mpSignal, Signal otherSignal, out IList<IErrorMessage> errorMessages)
        {
            if (!HasValidMpAddress(mpSignal, out errorMessages))
            {
                return false;
            }

            if (ConnectionsToDifferentBusInstances(mpSignal, otherSignal, out errorMessages))
            {
                return false;
            }

            // Both offsets come from the signal service's bus-instance view, not from the
            // variables' own fields.
            var mpOffset = signalService.GetBitOffsetOnBusInstance(mpSignal.ConnectableSignal);
            var fdtOffset = signalService.GetBitOffsetOnBusInstance(otherSignal.ConnectableSignal);

            MpConnection firstFdtConnectionWithSameMpSegment = GetFirstFdtConnectionWithSameMpSegmentFor(mpSignal);
            if (firstFdtConnectionWithSameMpSegment != null)
            {
                var firstMpOffset = signalService.GetBitOffsetOnBusInstance(firstFdtConnectionWithSameMpSegment.MpSignal.ConnectableSignal);
                var firstFdtOffset = signalService.GetBitOffsetOnBusInstance(firstFdtConnectionWithSameMpSegment.OtherSignal.ConnectableSignal);

                // Relative offsets must match. Example: reference Mp 16 with Fdt 40, candidate Mp
                // 20 with Fdt 44: 4 equals 4, so it passes; with Fdt 46 the gap is 6 and the pair
                // is refused.
                if ((mpOffset - firstMpOffset) != (fdtOffset - firstFdtOffset))
                {
                    errorMessages = CreateErrorMessage("Multiprog.SegmentBusOffsetDiffers",
                                                       firstFdtConnectionWithSameMpSegment.MpSignal.Name,                    // 1 in resource
                                                       mpSignal.Name,                                                        // 2
                                                       firstFdtConnectionWithSameMpSegment.OtherSignal.Name,                 // 3
                                                       GetNameWithAddress(firstFdtConnectionWithSameMpSegment.MpSignal.Name, // 4
                                                                          firstMpOffset),
                                                       GetNameWithAddress(mpSignal.Name, mpOffset),                          // 5
                                                       GetNameWithAddress(firstFdtConnectionWithSameMpSegment.OtherSignal.Name,   // 6
                                                                          firstFdtOffset),
                                                       GetNameWithAddress(otherSignal.Name, fdtOffset));                          // 7
                    return false;
                }
            }

            // Despite the names, these are bit positions within a byte. Example: 13 and 29 both
            // give 5 and pass; 13 and 30 give 5 and 6 and fail.
            var mpByteOffset = mpOffset % 8;
            var fdtByteOffset = fdtOffset % 8;
            if (mpByteOffset != fdtByteOffset)
            {
                errorMessages = CreateErrorMessage("Multiprog.SegmentBitOffsetDiffers",
                                                   GetNameWithAddress(mpSignal.Name, mpOffset),
                                                   GetNameWithAddress(otherSignal.Name, fdtOffset));
                return false;
            }

            // The Mp offset may not exceed the Fdt offset. Example: Mp 21 with Fdt 13 passes the
            // bit-position test and is refused here.
            if (mpOffset > fdtOffset)
            {
                errorMessages = CreateErrorMessage("Multiprog.SegmentBitOffsetOverlay",
                                                   GetNameWithAddress(mpSignal.Name, mpOffset));
                return false;
            }

            errorMessages = null;
            return true;
        }

        /// <summary>
        /// Editable Mp variables can only be connected while Multiprog is installed.
        /// </summary>
        private bool ConnectionAllowedForEditableMp(out IList<IErrorMessage> errorMessages)
        {
            if (!IsMpInstalled)
            {
                errorMessages = CreateErrorMessage("Multiprog.NotInstalledNoConnectionChange");
                return false;
            }

            errorMessages = null;
            return true;
        }

        /// <summary>
        /// A set PddFlag lets the connection through even when Multiprog is not installed.
        /// </summary>
        private bool ConnectionAllowedForEditableMpToVariable(Signal mpSignal, out IList<IErrorMessage> errorMessages)
        {
            if (!mpSignal.OriginalMpSignal.PddFlag && !IsMpInstalled)
            {
                errorMessages = CreateErrorMessage("Multiprog.NotInstalledNoConnectionChange");
                return false;
            }

            errorMessages = null;
            return true;
        }

        /// <summary>
        /// Needs both a non-empty address and a segment. Every fixed-variable path except the
        /// Krc-variable one starts here.
        /// </summary>
        private bool HasValidMpAddress(Signal mpSignal, out IList<IErrorMessage> errorMessages)
        {
            if (!string.IsNullOrEmpty(mpSignal.OriginalMpSignal.Address) && mpSignal.OriginalMpSignal.GetSegment() != null)
            {
                errorMessages = null;
                return true;
            }

            errorMessages = CreateErrorMessage("Multiprog.NoValidAddress",
                                               mpSignal.Name);
            return false;
        }

        /// <summary>
        /// Returns true when there is a conflict, unlike the Allowed methods. When no other
        /// connection in the segment group has a bus instance, or the new signal has none, there is
        /// no conflict.
        /// </summary>
        private bool ConnectionsToDifferentBusInstances(Signal mpSignal, Signal otherSignal,
            out IList<IErrorMessage> errorMessages)
        {
            errorMessages = null;
            Signal otherConnectedSegmentMpSignal;
            var alreadyConnectedBusInstanceName = GetAlreadyConnectedBusInstanceNameForSegment(
                mpSignal, out otherConnectedSegmentMpSignal);
            if (string.IsNullOrEmpty(alreadyConnectedBusInstanceName))
            {
                return false;
            }

            var busInstanceName = signalService.GetBusInstanceName(otherSignal.ConnectableSignal);
            if (string.IsNullOrEmpty(busInstanceName) || busInstanceName == alreadyConnectedBusInstanceName)
            {
                return false;
            }

            errorMessages = CreateErrorMessage("Multiprog.SegmentOnDiffernetBusInstance",
                                               otherConnectedSegmentMpSignal.OriginalMpSignal.Name,
                                               mpSignal.OriginalMpSignal.Name);
            return true;
        }

        /// <summary>
        /// Returns true when there is a gap. A Krc connection that doesn't start on a byte boundary
        /// needs the lower bits of the same byte already connected in step on both sides.
        /// </summary>
        private bool ConnectionsToKrcNotContinuously(Signal mpSignal, Signal krcSignal,
            out IList<IErrorMessage> errorMessages)
        {
            errorMessages = null;
            var currentMpOffset = signalService.GetBitOffsetOnBusInstance(mpSignal.ConnectableSignal);
            // Offset zero is the first bit of the bus instance, so no earlier bits need to be
            // connected.
            if (currentMpOffset == 0)
            {
                return false;
            }

            var currentKrcOffset = signalService.GetBitOffsetOnBusInstance(krcSignal.ConnectableSignal);
            // Both offsets sit on byte boundaries, so the connection starts a fresh byte.
            if (currentMpOffset % 8 == 0 && currentKrcOffset % 8 == 0)
            {
                return false;
            }

            // Walks both offsets down together until both reach a byte boundary or the Mp offset
            // reaches 0. Example: Mp 11 with Krc 27 gives 10→26, 9→25, 8→24 and stops, since 8 and
            // 24 are both multiples of 8.
            var shouldBeConnected = new Dictionary<long, long>();
            while (currentMpOffset > 0)
            {
                currentMpOffset--;
                currentKrcOffset--;
                shouldBeConnected.Add(currentMpOffset, currentKrcOffset);
                if (currentMpOffset % 8 == 0 && currentKrcOffset % 8 == 0)
                {
                    break;
                }
            }

            // Indexes the segment's existing connections by Mp bus offset; if two share an offset,
            // the later one wins.
            var allConnected = new Dictionary<long, MpConnection>();
            foreach (var segmentConnection in GetConnectionsWithSameMpSegmentFor(mpSignal))
            {
                var connectedMpOffset = signalService.GetBitOffsetOnBusInstance(segmentConnection.MpSignal.ConnectableSignal);
                allConnected[connectedMpOffset] = segmentConnection;
            }

            foreach (var offsetPair in shouldBeConnected)
            {
                MpConnection connection;
                if (!allConnected.TryGetValue(offsetPair.Key, out connection))
                {
                    // Looks the missing variable up only to name it in the message, and passes an
                    // empty name if none is found.
                    var otherMpVariable = GetMpSignal(mpSignal.OriginalMpSignal.GetSegment(), offsetPair.Key);
                    errorMessages = CreateErrorMessage("Multiprog.KrcNotContinuouslyConnected",
                                                       otherMpVariable != null ? otherMpVariable.Name : string.Empty);
                    return true;
                }

                var connectedInputOffset = signalService.GetBitOffsetOnBusInstance(connection.OtherSignal.ConnectableSignal);
                // That lower Mp bit is connected, but not to the Krc bit in step with the new
                // pair.
                if (offsetPair.Value != connectedInputOffset)
                {
                    errorMessages = CreateErrorMessage("Multiprog.KrcWrongContinuouslyConnected",
                                                       mpSignal.Name,
                                                       connection.MpSignal.Name);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Krc-variable connections are ignored because they have no bus instance to compare. The
        /// first connection with a non-null bus instance name decides the result, and the Mp
        /// variable it belongs to is reported through the out parameter.
        /// </summary>
        private string GetAlreadyConnectedBusInstanceNameForSegment(Signal mpSignal,
            out Signal otherConnectMpVariable)
        {
            foreach (var connection in GetConnectionsWithSameMpSegmentFor(mpSignal).Where(connection => !connection.OtherSignal.IsKrcVariable))
            {
                var busInstanceName = signalService.GetBusInstanceName(connection.OtherSignal.ConnectableSignal);
                if (busInstanceName != null)
                {
                    otherConnectMpVariable = connection.MpSignal;
                    return busInstanceName;
                }
            }

            otherConnectMpVariable = null;
            return null;
        }

        /// <summary>
        /// Compares the Fdt addresses' TotalBitOffset, not the bus-instance offset. The strict
        /// comparison keeps the earlier connection when two addresses are equal, and the result is
        /// null when the group has no Fdt connection.
        /// </summary>
        private MpConnection GetFirstFdtConnectionWithSameMpSegmentFor(Signal mpSignal)
        {
            MpConnection firstFdtConnection = null;
            var currentFirstBusOffset = long.MaxValue;
            foreach (var connection in GetConnectionsWithSameMpSegmentFor(mpSignal))
            {
                if (connection.OtherSignal.IsFdtSignal && connection.OtherSignal.OriginalFdtSignal.Address.TotalBitOffset < currentFirstBusOffset)
                {
                    firstFdtConnection = connection;
                    currentFirstBusOffset = connection.OtherSignal.OriginalFdtSignal.Address.TotalBitOffset;
                }
            }

            return firstFdtConnection;
        }

        /// <summary>
        /// Lazily yields connections of other Mp variables whose segment has the same GroupName;
        /// connections of the given variable itself are skipped. Each enumeration queries the
        /// signal service again, and a variable without a segment yields nothing.
        /// </summary>
        private IEnumerable<MpConnection> GetConnectionsWithSameMpSegmentFor(Signal signal)
        {
            IMpIOConfiguration searchedSegment = signal.OriginalMpSignal.GetSegment();
            if (searchedSegment == null)
            {
                yield break;
            }

            var connections = signalService.Connections.GetConnections(signalService.GetSignalProvider("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter"));
            foreach (var connection in connections)
            {
                var mpConnection = MpConnection.Create(signalService, connection);
                // Drops connections with no Mp end and the variable's own connections, which are
                // compared by reference.
                if (mpConnection.MpSignal == null || mpConnection.MpSignal.OriginalMpSignal == signal.OriginalMpSignal)
                {
                    continue;
                }

                IMpIOConfiguration otherSegment = mpConnection.MpSignal.OriginalMpSignal.GetSegment();
                if (otherSegment == null || otherSegment.GroupName != searchedSegment.GroupName)
                {
                    continue;
                }

                yield return mpConnection;
            }
        }

        /// <summary>
        /// Matches on SegmentId and converts each variable's BitOffset to a bus-instance offset by
        /// subtracting the segment start in bits. Example: StartByte 2 and BitOffset 19 give 3. It
        /// scans every signal of the Mp provider and returns the first match, or null.
        /// </summary>
        private IMpVariable GetMpSignal(IMpIOConfiguration segment, long bitOffsetOnBusInstance)
        {
            var allSignals = ConnectionHelper.RecursivelyGetAllSignals(signalService.GetSignalProvider("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter")).OfType<IMpVariable>();
            foreach (var signal in allSignals)
            {
                if (signal.GetSegment() == null || segment.SegmentId != signal.GetSegment().SegmentId ||
                    signal.BitOffset - 8 * segment.StartByte != bitOffsetOnBusInstance)
                {
                    continue;
                }

                return signal;
            }

            return null;
        }

        /// <summary>
        /// Injected through the constructor and never replaced.
        /// </summary>
        private readonly IMpMediator mpMediator;
        private readonly ISignalConnection signalService;
        private readonly IConnectionLogic connectionLogic;
    }
}
