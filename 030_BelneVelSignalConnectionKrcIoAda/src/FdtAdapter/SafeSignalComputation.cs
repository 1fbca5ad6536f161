/*
 * Decides which field bus signals of one device carry safety data by matching each signal's bit
 * address against bit ranges built from the device's safety signal packets. The constructor builds
 * or reuses one list of SafeDeviceCommunication objects per I/O direction, cached in a static
 * dictionary, so instances for the same device and shared memory share and mutate the same
 * objects. UpdateSafeSignalStates first anchors each communication at a start signal and only then
 * tests non-safe signals against the lazily computed SafeSignalRange lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SignalConnection.Common.KrcSpecific;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    internal class SafeSignalComputation
    {
        #region Fields

        /// <summary>
        /// One shared instance stored for every key whose device has no safety packets, so all such
        /// cache entries point to this same empty list.
        /// </summary>
        private static readonly IList<SafeDeviceCommunication> EmptyCommunications = new List<SafeDeviceCommunication>();

        /// <summary>
        /// Static cache keyed by shared memory name, vendor, product, revision and I/O type; the
        /// shown code only adds entries and never removes them.
        /// </summary>
        private static readonly Dictionary<string, IList<SafeDeviceCommunication>> SafeDeviceCommunications =
            new Dictionary<string, IList<SafeDeviceCommunication>>();

        private readonly IList<SafeDeviceCommunication> inputSafeDeviceCommunications;
        private readonly IList<SafeDeviceCommunication> outputSafeDeviceCommunications;
        private readonly ISafeDeviceSignals safeSignals;
        #endregion Fields

        #region Constructors

        public SafeSignalComputation(ISafeDeviceSignals safeDeviceSignals)
        {
            if (safeDeviceSignals == null) { throw new ArgumentNullException("safeDeviceSignals"); }

            this.safeSignals = safeDeviceSignals;

            // Both lists are built here, once per instance; a second instance with the same
            // identification receives the same cached list objects.
            this.inputSafeDeviceCommunications = this.GetOrCreateSafeDeviceCommunications(IOType.Input);
            this.outputSafeDeviceCommunications = this.GetOrCreateSafeDeviceCommunications(IOType.Output);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Only signals not yet marked safe are examined, and a signal already marked safe is never
        /// reset to false here.
        /// </summary>
        public void UpdateSafeSignalStates(IList<AFdtSignal> fdtSignals)
        {
            if (fdtSignals == null) { return; }

            // Must run before the ignore check below, because IgnoreRanges depends on the start
            // offsets this call sets.
            this.UpdateSafeStartBitOffset(fdtSignals);

            // Also true when both lists are empty, so a device without safety packets leaves every
            // signal untouched.
            if (this.AreAllSafeDeviceCommunicationsToIgnore()) { return; }

            IEnumerable<AFdtSignal> nonSafeSignals = fdtSignals.Where(fdtSignal => !fdtSignal.IsSafeSignal);
            foreach (AFdtSignal nonSafeSig in nonSafeSignals)
            {
                if (nonSafeSig.IOType == IOType.Input)
                {
                    this.SetIsSafeSignal(this.inputSafeDeviceCommunications, nonSafeSig);
                }

                if (nonSafeSig.IOType == IOType.Output)
                {
                    this.SetIsSafeSignal(this.outputSafeDeviceCommunications, nonSafeSig);
                }
            }
        }

        /// <summary>
        /// Gets the safe device communications from the cache if available otherwise it will be created.
        /// </summary>
        /// <param name="ioType">Type of the io.</param>
        /// <returns>The safe device communications.</returns>
        internal IList<SafeDeviceCommunication> GetOrCreateSafeDeviceCommunications(IOType ioType)
        {
            // For example, shared memory "Bus1", vendor 10, product 20, revision 3 and Input give
            // the key "Bus1-10-20-3-Input".
            string key = string.Format(
                "{0}-{1}-{2}-{3}-{4}",
                this.safeSignals.SharedMemoryName,
                this.safeSignals.VendorId,
                this.safeSignals.ProductId,
                this.safeSignals.Revision,
                ioType);
            if (SafeDeviceCommunications.ContainsKey(key)) { return SafeDeviceCommunications[key]; }

            IList<SafeDeviceCommunication> safeDeviceCommunications = EmptyCommunications;
            // A null or empty packet list falls back to the shared empty list, and that result is
            // cached too, so later instances with the same key do not read SignalPackets again.
            if (this.safeSignals.SignalPackets != null && this.safeSignals.SignalPackets.Any())
            {
                safeDeviceCommunications = new List<SafeDeviceCommunication>();
                foreach (SignalPacket signalPacket in this.safeSignals.SignalPackets)
                {
                    safeDeviceCommunications.Add(this.CreateSafeDeviceCommunication(signalPacket, ioType));
                }
            }

            // A key is only added after the lookup above missed, so Add does not meet a duplicate
            // key here.
            SafeDeviceCommunications.Add(key, safeDeviceCommunications);

            return safeDeviceCommunications;
        }

        private bool AreAllSafeDeviceCommunicationsToIgnore()
        {
            bool ignore = true;

            // The loop keeps going after ignore turns false, but the result is the same: true only
            // if every communication in both lists ignores its ranges.
            foreach (SafeDeviceCommunication safeDeviceCommunication in this.inputSafeDeviceCommunications
                                                     .Concat(this.outputSafeDeviceCommunications)
                                                     .ToList())
            {
                ignore = ignore && safeDeviceCommunication.IgnoreRanges;
            }

            return ignore;
        }

        private SafeDeviceCommunication CreateSafeDeviceCommunication(SignalPacket signalPacket, IOType ioType)
        {
            uint dataLength = 0;
            uint offsetPdo = 0;
            string pdoName = null;
            // Only the first listed bus protocol is used; a packet with no protocols gets
            // SafeProtocol.None, which CalculateRanges treats as one plain block.
            SafeProtocol protocol = signalPacket.BusProtocols.Any() ? signalPacket.BusProtocols[0] : SafeProtocol.None;
            // For any other I/O type the length and offset stay 0 and the name null; the
            // constructor only asks for Input and Output.
            if (ioType == IOType.Input)
            {
                dataLength = signalPacket.InputDataLength;
                pdoName = signalPacket.InputName;
                offsetPdo = signalPacket.DevInputOffset;
            }

            if (ioType == IOType.Output)
            {
                dataLength = signalPacket.OutputDataLength;
                pdoName = signalPacket.OutputName;
                offsetPdo = signalPacket.DevOutputOffset;
            }

            return new SafeDeviceCommunication(protocol, dataLength, pdoName, offsetPdo);
        }

        /// <summary>
        /// Stops at the first communication whose ranges contain the signal's offset; if none
        /// matches, the flag ends false from the last check, and an empty list leaves the flag as
        /// it was.
        /// </summary>
        private void SetIsSafeSignal(IEnumerable<SafeDeviceCommunication> safeDevCommunications, AFdtSignal fdtSignal)
        {
            foreach (SafeDeviceCommunication safeDevCommunication in safeDevCommunications)
            {
                fdtSignal.IsSafeSignal = safeDevCommunication.IsBitOffsetInRanges(fdtSignal.Address.TotalBitOffset);
                if (fdtSignal.IsSafeSignal) { break; }
            }
        }

        /// <summary>
        /// Each communication is anchored only against signals of its own direction.
        /// </summary>
        private void UpdateSafeStartBitOffset(IList<AFdtSignal> fdtSignals)
        {
            foreach (SafeDeviceCommunication safeDevCommunication in this.inputSafeDeviceCommunications)
            {
                safeDevCommunication.UpdateSafeStartBitOffset(fdtSignals, IOType.Input);
            }

            foreach (SafeDeviceCommunication safeDevCommunication in this.outputSafeDeviceCommunications)
            {
                safeDevCommunication.UpdateSafeStartBitOffset(fdtSignals, IOType.Output);
            }
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Class for the relevant part of the field bus, that is used for safety functionality.
        /// </summary>
        internal class SafeDeviceCommunication
        {
            #region Constructors

            internal SafeDeviceCommunication(SafeProtocol protocol, uint dataLength, string pdoName, uint offset)
            {
                this.Protocol = protocol;
                this.DataLength = dataLength;
                this.PdoName = pdoName;
                this.Offset = offset;
                // Starts unanchored, so IsBitOffsetInRanges returns false until
                // UpdateSafeStartBitOffset finds a start signal.
                this.SafeStartBitOffset = NoSafeSignal;
            }

            internal SafeDeviceCommunication(SafeProtocol protocol, uint dataLength, string pdoName, uint offset, long safeStartBitOffset)
                : this(protocol, dataLength, pdoName, offset)
            {
                this.SafeStartBitOffset = safeStartBitOffset;
            }

            #endregion Constructors

            #region Properties

            internal uint DataLength { get; private set; }

            internal bool IgnoreRanges { get { return (this.SafeStartBitOffset == NoSafeSignal); } }

            internal uint Offset { get; private set; }

            internal string PdoName { get; private set; }

            internal SafeProtocol Protocol { get; private set; }

            /// <summary>
            /// Computed on first read and kept afterwards; Protocol and DataLength are only set in
            /// the constructor, so the cached ranges match them.
            /// </summary>
            internal IList<SafeSignalRange> Ranges { get { return this.ranges ?? (this.ranges = this.CalculateRanges()); } }

            internal long SafeStartBitOffset { get; private set; }

            #endregion Properties

            #region Methods

            internal bool IsBitOffsetInRanges(long totalBitOffset)
            {
                if (this.IgnoreRanges) { return false; }

                // Makes the offset relative to the safe block: Offset is in bytes, hence the
                // factor 8. With Offset 4, start 100 and total 140, the relative offset is 140 -
                // 32 - 100 = 8.
                long relativeOffset = totalBitOffset - (this.Offset * 8) - this.SafeStartBitOffset;

                return this.Ranges.Any(x => x.BitOffsetIsInRange(relativeOffset));
            }

            internal void UpdateSafeStartBitOffset(IList<AFdtSignal> fdtSignals, IOType ioType)
            {
                // A null or empty signal list, or the None and Fieldbus types, clears any earlier
                // anchor instead of keeping it.
                if (fdtSignals == null || !fdtSignals.Any() || ioType == IOType.None || ioType == IOType.Fieldbus)
                {
                    this.SafeStartBitOffset = NoSafeSignal;
                    return;
                }

                // With a PDO name, only signals whose name begins with that name plus a dot can
                // anchor the block; without one, the first signal of the direction is taken.
                IFdtSignal signalStart = string.IsNullOrEmpty(this.PdoName)
                              ? fdtSignals.FirstOrDefault(x => x.IOType == ioType)
                              : fdtSignals.FirstOrDefault(x => (x.IOType == ioType) && x.Name.StartsWith(this.PdoName + "."));

                this.SafeStartBitOffset = signalStart != null ? signalStart.Address.TotalBitOffset : NoSafeSignal;
            }

            private IList<SafeSignalRange> CalculateRanges()
            {
                IList<SafeSignalRange> ranges = new List<SafeSignalRange>();

                // Per protocol: the local dataLength is the number of leading bytes before the
                // first range, usefulSafeDataLength the bytes in each range, and
                // comStatusPerfPeriodLength the bytes skipped after each range.
                uint usefulSafeDataLength;
                uint dataLength;
                uint comStatusPerfPeriodLength;
                switch (this.Protocol)
                {
                    case SafeProtocol.CSP:
                    case SafeProtocol.CSP2:
                        dataLength = 1;
                        usefulSafeDataLength = 2;
                        comStatusPerfPeriodLength = 2;
                        break;

                    case SafeProtocol.FSP:
                    case SafeProtocol.FSP2:
                        dataLength = 1;
                        usefulSafeDataLength = 6;
                        comStatusPerfPeriodLength = 2;
                        break;

                    // Any other protocol yields a single range over the whole block: with
                    // DataLength 5 the one range is [0, 40).
                    default:
                        usefulSafeDataLength = this.DataLength;
                        dataLength = 0;
                        comStatusPerfPeriodLength = 0;
                        break;
                }

                // An empty block gives no ranges, so every check against it returns false.
                if (this.DataLength == 0 || usefulSafeDataLength == 0) { return ranges; }

                // Integer division drops an incomplete trailing chunk. For CSP with DataLength 7
                // the count is 3 and the ranges are [8,24), [40,56) and [72,88); for FSP with
                // DataLength 15 the count is 2 and the ranges are [8,56) and [72,120).
                uint safeDataCount = this.DataLength / usefulSafeDataLength;
                uint relativeBitOffset = dataLength * 8;
                for (int i = 0; i < safeDataCount; i++)
                {
                    ranges.Add(new SafeSignalRange(relativeBitOffset, relativeBitOffset + (usefulSafeDataLength * 8)));
                    relativeBitOffset += 8 * (comStatusPerfPeriodLength + usefulSafeDataLength);
                }

                return ranges;
            }

            #endregion Methods

            #region Fields

            /// <summary>
            /// Marks that no start signal was found; IgnoreRanges tests for exactly this value.
            /// </summary>
            private const long NoSafeSignal = -1L;

            private IList<SafeSignalRange> ranges;

            #endregion Fields
        }

        /// <summary>
        /// Class for the bit offset ranges that hold safety bits
        /// </summary>
        internal class SafeSignalRange
        {
            #region Constructors

            internal SafeSignalRange(uint startBitOffset, uint endBitOffset)
            {
                this.StartBitOffset = startBitOffset;
                this.EndBitOffset = endBitOffset;
            }

            #endregion Constructors

            #region Properties

            private uint EndBitOffset { get; set; }

            private uint StartBitOffset { get; set; }

            #endregion Properties

            #region Methods

            public override bool Equals(object obj)
            {
                if (obj == null) { return false; }

                var range = obj as SafeSignalRange;
                if (range == null) { return false; }

                return this.StartBitOffset == range.StartBitOffset && this.EndBitOffset == range.EndBitOffset;
            }

            public override int GetHashCode()
            {
                // XOR of both bounds, so ranges that are Equal also give equal hash codes.
                return (int)(this.StartBitOffset ^ this.EndBitOffset);
            }

            internal bool BitOffsetIsInRange(long bitOffset)
            {
                // Half-open interval: [8,24) holds offsets 8 through 23. A negative relative
                // offset never matches, because the bounds are unsigned.
                return (bitOffset >= this.StartBitOffset && bitOffset < this.EndBitOffset);
            }

            #endregion Methods
        }

        #endregion Nested Types
    }
}
