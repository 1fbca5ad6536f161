/*
 * Replaces connections between two KRC applications with pairs of connections that meet at
 * synthetic signals on one virtual bus, and returns those signals. Create first moves IO-link
 * connections beyond the allowed count into the inter-application list. It then runs
 * ReplaceKrcConnections for inputs and then for outputs, passing a running bit address so output
 * signals are placed after input signals. Each replaced connection is removed from the
 * inter-application list, and any connection still left there makes Create throw. The signals
 * report fixed properties and hold a process channel whose members throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.Context
{
    using IConnection = Syritia.SignalConnection.IConnection;

    /// <summary>
    /// Synthetic IO signal with a random name, a bit address and a bit width. Most of its
    /// process-channel members throw NotSupportedException.
    /// </summary>
    internal class VirtualSignal : IFieldbusSignal, IIOSignal
    {
        /// <summary>
        /// A new GUID per instance gives each virtual signal a unique Name and therefore a unique
        /// FullName.
        /// </summary>
        private readonly string name = Guid.NewGuid().ToString();

        private VirtualSignal()
        {
        }

        /// <summary>
        /// The rest of this class treats address as a total bit offset: it compares and shifts it
        /// through TotalBitOffset.
        /// </summary>
        private VirtualSignal(long address, int bitWidth, IProcessChannelProxy channelProxy)
        {
            Address = new SignalAddress(address);
            UsedBitWidth = bitWidth;
            ProcessChannel = channelProxy;
        }

        public IecType DataType
        {
            // Virtual signals carry no IEC data type, so the enum's default value is returned.
            get { return default(IecType); }
        }

        public string Description
        {
            get { return null; }
        }

        public string FullName
        {
            // The fixed provider system name and the GUID name, joined by Path.Combine.
            get { return Path.Combine(SignalProviderSystemName, Name); }
        }

        public IOType IOType
        {
            // Reports both directions, so either end of a replaced connection can be linked to the
            // signal.
            get { return IOType.Input | IOType.Output; }
        }

        public string Name
        {
            get { return name; }
        }

        public string SignalProviderSystemName
        {
            // All virtual signals share this one provider system name.
            get { return "VIO-USER-BUS"; }
        }

        /// <summary>
        /// Set from the span of KRC indices; for example, indices 3 through 10 give a width of 8.
        /// </summary>
        public int UsedBitWidth { get; private set; }

        /// <summary>
        /// Tries to replace one connection whose from end is an indexed KRC signal of the given
        /// direction. On success it adds a virtual signal at startAddress plus the lowest index,
        /// wide enough to cover the whole index range. It links both ends to that signal, removes
        /// the connection at interApplicationIndex, and decrements both the index and the count so
        /// the caller's loop still reaches the next connection. Returns false and changes nothing
        /// when the direction or signal type differs.
        /// </summary>
        private static bool ReplaceKrcConnection(ConnectedSignal from, ConnectedSignal to,
                                                 ref int interApplicationIndex, ref int interApplicationCount,
                                                 IOType direction,
                                                 IList<IFieldbusSignal> virtualSignals,
                                                 ISignalConnection service,
                                                 IList<IConnection> virtualConnections,
                                                 IList<IConnection> interApplicationConnections,
                                                 long startAddress)
        {
            ConnectableSignal csig = service.GetConnectableSignal(@from);
            if (csig.IOType != direction)
            {
                return false;
            }

            // Only the first original signal is type-checked here, and the loop below expects
            // every original to be an IIndexedKrcSignal.
            if (!(csig.GetFirstOriginalSiganl() is IIndexedKrcSignal))
            {
                return false;
            }

            // Finds the index span over all originals. For example, indices 5, 7 and 6 give a
            // minimum of 5 and a maximum of 7, so the signal starts at startAddress + 5 with a
            // width of 3.
            int minIndex = int.MaxValue;
            int maxIndex = int.MinValue;
            foreach (IIndexedKrcSignal origSignal in csig.GetOriginalSignals())
            {
                minIndex = Math.Min(minIndex, origSignal.Index);
                maxIndex = Math.Max(maxIndex, origSignal.Index);
            }

            var fieldbusSignal =
                 new VirtualSignal(minIndex + startAddress,
                                   maxIndex - minIndex + 1,
                                   new VirtualProcessChannel());
            virtualSignals.Add(fieldbusSignal);
            // Both ends get a link to the virtual signal, where they meet in place of the removed
            // connection.
            var virtualEnd = new ConnectedSignal(fieldbusSignal.FullName, fieldbusSignal.SignalProviderSystemName, fieldbusSignal.Name);
            virtualConnections.Add(new Connection { From = @from, To = virtualEnd });
            virtualConnections.Add(new Connection { From = to, To = virtualEnd });
            // The post-decrement removes the current entry and steps the caller's index back by
            // one. After the loop's i++, the entry that has shifted into this slot is examined
            // next.
            interApplicationConnections.RemoveAt(interApplicationIndex--);
            interApplicationCount--;
            return true;
        }

        /// <summary>
        /// Replaces all inter-application connections of one direction. It then sorts the new
        /// signals by bit offset, closes byte gaps between neighbours, and moves startAddress past
        /// the last signal to the next byte boundary.
        /// </summary>
        private static List<IFieldbusSignal> ReplaceKrcConnections(IOType direction,
                                                                   IList<IConnection> interApplicationConnections,
                                                                   IList<IConnection> virtualConnections,
                                                                   ISignalConnection service,
                                                                   ref long startAddress)
        {
            var virtualSignals = new List<IFieldbusSignal>();

            int interApplicationCount = interApplicationConnections.Count;
            for (int i = 0; i < interApplicationCount; i++)
            {
                // Each connection is tried with its From end first and then reversed, so the KRC
                // signal may sit on either end.
                IConnection con = interApplicationConnections[i];
                if (ReplaceKrcConnection(con.From, con.To, ref i, ref interApplicationCount, direction, virtualSignals,
                                         service, virtualConnections, interApplicationConnections, startAddress))
                {
                    continue;
                }

                ReplaceKrcConnection(con.To, con.From, ref i, ref interApplicationCount, direction, virtualSignals,
                                         service, virtualConnections, interApplicationConnections, startAddress);
            }

            var sortedVirtualSignals = new List<IFieldbusSignal>();
            // The count variable is reused here for the number of signals still unsorted.
            interApplicationCount = virtualSignals.Count;
            VirtualSignal virtualSignal = null;
            while (interApplicationCount > 0)
            {
                // O(n^2) sorting algorithm for the virtual signals to make sure they are ordered by address.
                // This will happen only once in the generation for inbound and once for outbound signal, so there
                // is no need to tweak the sorting. A existing heapsort is also not suitable, because other
                // information (e.g. the ahrdware allocation may depend on the oder in the list)
                long minAddress = long.MaxValue;
                int minAdrIndex = -1;
                for (int i = 0; i < interApplicationCount; i++)
                {
                    VirtualSignal candidate = (VirtualSignal)virtualSignals[i];
                    // The strict less-than keeps the earliest of several equal offsets first, so
                    // signals with equal addresses stay in insertion order.
                    if (candidate.Address.TotalBitOffset < minAddress)
                    {
                        minAddress = candidate.Address.TotalBitOffset;
                        minAdrIndex = i;
                        virtualSignal = candidate;
                    }
                }
                virtualSignals.RemoveAt(minAdrIndex);
                --interApplicationCount;
                sortedVirtualSignals.Add(virtualSignal);
            }

            // All virtual signals are sorted according to their addresses at this point ...
            interApplicationCount = sortedVirtualSignals.Count;
            // With no KRC connections in this direction, the empty list is returned and
            // startAddress is left unchanged.
            if (interApplicationCount <= 0)
            {
                return sortedVirtualSignals;
            }

            virtualSignal = (VirtualSignal)sortedVirtualSignals[0];
            for (int i = 1; i < interApplicationCount; ++i)
            {
                VirtualSignal lastSig = virtualSignal;
                virtualSignal = (VirtualSignal)sortedVirtualSignals[i];
                // Gives the byte just after the previous signal. For example, a signal at bit 16
                // with width 8 yields byte 3. A next signal with ByteOffset 5 then has a
                // difference of 1 and is moved back 8 bits, while one with ByteOffset 4 has a
                // difference of 0 and stays put.
                long previousEndByte =
                    (lastSig.Address.TotalBitOffset + lastSig.GetBitWidth()) >> 3;
                long byteDifferenceBetweenSignals = (virtualSignal.Address.ByteOffset - previousEndByte) - 1;

                // The shift subtracts whole bytes, so a signal keeps its bit position within the
                // byte. Because lastSig is the already-shifted previous signal, the compaction
                // carries down the whole list.
                if (byteDifferenceBetweenSignals > 0)
                {
                    // Remove the byte alignment missing between two virtual signals ...
                    virtualSignal.Address =
                        new SignalAddress(virtualSignal.Address.TotalBitOffset - (byteDifferenceBetweenSignals << 3));
                }
            }

            // Update the address being used for the next connection ...
            startAddress = GetNextAddress(sortedVirtualSignals);
            return sortedVirtualSignals;
        }

        /// <summary>
        /// The dictionary must contain InterApplication, IoLink and Virtual keys, or the indexer
        /// throws KeyNotFoundException. All three lists are modified in place: excess IO links move
        /// to the inter-application list, replaced connections are removed there, and the new
        /// connections are appended to the Virtual list. Throws XmlGenerationException when any
        /// inter-application connection is neither an indexed KRC input nor output.
        /// </summary>
        public static IList<IFieldbusSignal> Create(
            IDictionary<ConnectionType, IList<IConnection>> connections,
            long startAddress,
            int maxNumberOfIoLinks, ISignalConnection service)
        {
            IList<IConnection> interapp_signals = connections[ConnectionType.InterApplication];
            IList<IConnection> iolink_signals = connections[ConnectionType.IoLink];
            IList<IConnection> virtual_signals = connections[ConnectionType.Virtual];

            // Always takes the entry at position maxNumberOfIoLinks. With 5 links and a maximum of
            // 3, the fourth and fifth are appended, in order, to the inter-application list.
            while (iolink_signals.Count > maxNumberOfIoLinks)
            {
                interapp_signals.Add(iolink_signals[maxNumberOfIoLinks]);
                iolink_signals.RemoveAt(maxNumberOfIoLinks);
            }

            // Inputs are processed first, so they get the lower addresses, and startAddress then
            // points past them for the outputs.
            List<IFieldbusSignal> virtualInputSignals = ReplaceKrcConnections(IOType.Input,
                                                                              interapp_signals,
                                                                              virtual_signals,
                                                                              service, ref startAddress);

            // Inputs and outputs are returned in one list, inputs first, with each part sorted by
            // address.
            virtualInputSignals.AddRange(ReplaceKrcConnections(IOType.Output,
                                                                              interapp_signals,
                                                                              virtual_signals, service, ref startAddress));
            if (interapp_signals.Count > 0)
            {
                throw new XmlGenerationException();
            }
            return virtualInputSignals;
        }

        /// <summary>
        /// Returns the highest end bit (offset plus width) over all signals, rounded up to a
        /// multiple of 8. For example, a signal at bit 40 with width 3 ends at 43, which gives 48.
        /// An empty sequence returns 0. Every element must be a VirtualSignal, because the foreach
        /// casts it.
        /// </summary>
        internal static long GetNextAddress(IEnumerable<IFieldbusSignal> signals)
        {
            long address = 0;
            foreach (VirtualSignal virtualSignal in signals)
            {
                address = Math.Max(address, virtualSignal.Address.TotalBitOffset + virtualSignal.GetBitWidth());
            }

            // Address always has to be byte aligned. If not we would have to modify all the signals :)
            long reminder = address & 0x7; // address % 8
            if (reminder != 0)
            {
                address += 8 - reminder;
            }
            return address;
        }

        #region IFieldbusSignal Members

        /// <summary>
        /// Virtual signals always report that they are not safety signals.
        /// </summary>
        public bool IsSafeSignal
        {
            get { return false; }
        }

        /// <summary>
        /// The internal setter lets ReplaceKrcConnections move a signal when it closes gaps.
        /// </summary>
        public SignalAddress Address { get; internal set; }

        #endregion

        #region IProcessChannel Members

        /// <summary>
        /// This member and the other process-channel metadata members below throw
        /// NotSupportedException, so callers must not query them on virtual signals.
        /// </summary>
        public string ChannelPath
        {
            get { throw new NotSupportedException(); }
        }

        public object CommunicationDtm
        {
            get { throw new NotSupportedException(); }
        }

        public string CommunicationDtmName
        {
            get { throw new NotSupportedException(); }
        }

        public string DeviceName
        {
            get { throw new NotSupportedException(); }
        }

        public string GetChannelPath(object syritiaFdtContainer)
        {
            throw new NotSupportedException();
        }

        public object ParentDtm
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Holds the VirtualProcessChannel passed to the constructor. Reading it works, but every
        /// member of that object throws.
        /// </summary>
        public object ProcessChannel { get; private set; }

        /// <summary>
        /// The provider system name of a virtual signal is fixed, so setting it throws.
        /// </summary>
        public void SetSignalProviderSystemNameOnce(string signalProviderSystemName)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Channel object given to each virtual signal. Every member, including Dispose and Clone,
        /// throws NotSupportedException.
        /// </summary>
        private class VirtualProcessChannel : IProcessChannelProxy, IDisposable, ICloneable
        {
            #region IProcessChannelProxy Members

            public string ChannelPath
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public object EncapsulatedObject
            {
                get { throw new NotSupportedException(); }
            }

            public Syritia.Fdt.Container.XmlWrapper.IFdtChannelData FdtChannelData
            {
                get { throw new NotSupportedException(); }
            }

            public Syritia.Fdt.Container.XmlWrapper.IFdtChannelType FdtChannelType
            {
                get { throw new NotSupportedException(); }
            }

            public Syritia.Fdt.Container.XmlWrapper.IFdtChannelParameters GetParameters()
            {
                throw new NotSupportedException();
            }

            public string GetParametersAsString()
            {
                throw new NotSupportedException();
            }

            public IProjectNode Parent
            {
                get { throw new NotSupportedException(); }
            }

            public double? SchemaVersion
            {
                get { throw new NotSupportedException(); }
            }

            public bool SetParameters(string fdtXmlDocument)
            {
                throw new NotSupportedException();
            }

            public bool SetParameters(Syritia.Fdt.Container.XmlWrapper.IFdtChannelParameters fdtChannelParameters)
            {
                throw new NotSupportedException();
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                throw new NotSupportedException();
            }

            #endregion

            #region ICloneable Members

            public object Clone()
            {
                throw new NotSupportedException();
            }

            #endregion
        }
    }
}
