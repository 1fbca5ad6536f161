namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Syritia.Fdt.Container;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.SignalConnection;

    using BelneVel.Atoms.Device;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

    /// <summary>
    /// Represents the user defined signal type.
    /// </summary>
    internal class UserDefinedSignal : AFdtSignal, IUserDefinedFdtSignal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtm">The dtm instance.</param>
        /// <param name="signal">The signal.</param>
        /// <param name="originalSignal">The originalSignal.</param>
        public UserDefinedSignal(
            AAdapter<AFdtSignal> owner,
            IDtmProxy dtm,
            ISignalDeclaration signal,
            AFdtSignal originalSignal)
            : base(
                owner,
                dtm,
                signal,
                originalSignal.Channel,
                originalSignal.Address.TotalBitOffset + owner.AtomsServices.GetProperty<long>(signal, "Offset"),
                originalSignal.BusCategory,
                originalSignal.IOType,
                originalSignal.IsSafeSignal,
                originalSignal.IsMaster)
        {
            // This must match the OriginalSignal name that SaveProperties writes, for reload to
            // pair the signals again.
            this.OriginalSignal = originalSignal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="signal">The originalSignal.</param>
        public UserDefinedSignal(IFdtSignal signal)
            : this(
                signal,
                signal.Address.TotalBitOffset,
                signal.Name,
                signal.DataType.GetSignalClass(),
                signal.GetBitWidth(),
                signal.SwappedBytes,
                false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="signal">The originalSignal.</param>
        /// <param name="name">The name.</param>
        public UserDefinedSignal(IFdtSignal signal, string name)
            : this(
                signal,
                signal.Address.TotalBitOffset,
                name,
                signal.DataType.GetSignalClass(),
                signal.GetBitWidth(),
                signal.SwappedBytes,
                false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The originalSignal.</param>
        /// <param name="address">The address.</param>
        public UserDefinedSignal(UserDefinedSignal originalSignal, long address)
            : this(originalSignal, address, originalSignal.GetBitWidth())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The original signal.</param>
        /// <param name="address">The address.</param>
        /// <param name="usedBitWidth">Used bit width.</param>
        public UserDefinedSignal(IUserDefinedFdtSignal originalSignal, long address, long usedBitWidth)
            : base(
                originalSignal.OriginalSignal,
                originalSignal.OriginalSignal.FullName,
                address,
                (int)usedBitWidth)
        {
            this.OriginalSignal = originalSignal.OriginalSignal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="oldSignal">The old signal.</param>
        /// <param name="originalSignal">The originalSignal.</param>
        public UserDefinedSignal(IUserDefinedFdtSignal oldSignal, IFdtSignal originalSignal)
            : this(
                originalSignal,
                oldSignal.Offset + originalSignal.Address.TotalBitOffset,
                oldSignal.Name,
                oldSignal.DataType.GetSignalClass(),
                oldSignal.GetBitWidth(),
                oldSignal.SwappedBytes,
                false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The originalSignal.</param>
        /// <param name="address">The address.</param>
        /// <param name="name">The name.</param>
        /// <param name="fullName">The full name.</param>
        /// <param name="signalClass">The signal class.</param>
        /// <param name="usedBitWidth">The bit width.</param>
        /// <param name="swappedBytes">The swapped bytes.</param>
        /// <param name="wasDerivedSignal">Was derivedSignal.</param>
        public UserDefinedSignal(
            IFdtSignal originalSignal,
            long address,
            string name,
            string fullName,
            SignalClass signalClass,
            int usedBitWidth,
            int swappedBytes,
            bool wasDerivedSignal = false)
            : base(
                originalSignal.Dtm,
                originalSignal.Channel,
                originalSignal.BusCategory,
                name,
                fullName,
                originalSignal.IOType,
                signalClass.CreateIecType(usedBitWidth),
                usedBitWidth,
                swappedBytes,
                address,
                originalSignal.IsSafeSignal,
                originalSignal.IsMaster)
        {
            this.OriginalSignal = originalSignal;
            this.WasDerivedSignal = wasDerivedSignal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The originalSignal.</param>
        /// <param name="address">The address.</param>
        /// <param name="name">The name.</param>
        /// <param name="signalClass">The signal class.</param>
        /// <param name="usedBitWidth">The bit width.</param>
        /// <param name="swappedBytes">The swapped bytes.</param>
        /// <param name="wasDerivedSignal">Was derivedSignal.</param>
        public UserDefinedSignal(
            IFdtSignal originalSignal,
            long address,
            string name,
            SignalClass signalClass,
            int usedBitWidth,
            int swappedBytes,
            bool wasDerivedSignal = false)
            : base(
                originalSignal.Dtm,
                originalSignal.Channel,
                originalSignal.BusCategory,
                name,
                string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", originalSignal.Dtm.SystemTag, name),
                originalSignal.IOType,
                signalClass.CreateIecType(usedBitWidth),
                usedBitWidth,
                swappedBytes,
                address,
                originalSignal.IsSafeSignal,
                originalSignal.IsMaster)
        {
            this.OriginalSignal = originalSignal;
            this.WasDerivedSignal = wasDerivedSignal;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The originalSignal.</param>
        /// <param name="address">The address.</param>
        /// <param name="name">The name.</param>
        /// <param name="signalClass">The signal class.</param>
        /// <param name="usedBitWidth">The bit width.</param>
        /// <param name="iecType">The IecType.</param>
        /// <param name="swappedBytes">The swapped bytes.</param>
        /// <param name="wasDerivedSignal">Was derivedSignal.</param>
        public UserDefinedSignal(
            IFdtSignal originalSignal,
            long address,
            string name,
            SignalClass signalClass,
            int usedBitWidth,
            IecType iecType,
            int swappedBytes,
            bool wasDerivedSignal = false)
            : base(
                originalSignal.Dtm,
                originalSignal.Channel,
                originalSignal.BusCategory,
                name,
                string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", originalSignal.Dtm.SystemTag, name),
                originalSignal.IOType,
                iecType,
                usedBitWidth,
                swappedBytes,
                address,
                originalSignal.IsSafeSignal,
                originalSignal.IsMaster)
        {
            this.OriginalSignal = originalSignal;
            this.WasDerivedSignal = wasDerivedSignal;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public long Offset
        {
            get
            {
                // Relative bit offset inside the original. For example, an original at bit 32 and
                // this signal at bit 35 give 3.
                return this.Address.TotalBitOffset - this.OriginalSignal.Address.TotalBitOffset;
            }
        }

        /// <summary>
        /// Gets the original Signal.
        /// </summary>
        /// <value>
        /// The original Signal.
        /// </value>
        public IFdtSignal OriginalSignal { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance should be persisted.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance should be persisted, otherwise <c>false</c>.
        /// </value>
        public override bool Persist
        {
            get
            {
                // User-defined signals are always written to storage.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance was derivedSignal.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance was derivedSignal, otherwise <c>false</c>.
        /// </value>
        public bool WasDerivedSignal { get; private set; }

        /// <summary>
        /// Creates the derived signals.
        /// </summary>
        /// <param name="processChannelProxies">The process channel proxies.</param>
        /// <param name="userDefinedSignals">The user defined signals.</param>
        /// <returns>Returns a list of created signals.</returns>
        public static List<IFdtSignal> CreateDerivedSignals(
            IEnumerable<ProcessChannelProxy> processChannelProxies,
            IList<IUserDefinedFdtSignal> userDefinedSignals)
        {
            // The result starts with all user signals. A channel with no coverage is added whole;
            // otherwise only the gaps become new signals.
            List<IFdtSignal> allSignals = userDefinedSignals.Cast<IFdtSignal>().ToList();
            if (processChannelProxies != null)
            {
                foreach (var processChannel in processChannelProxies)
                {
                    int processChannelBitWidth = processChannel.GetBitWidth();
                    long processChannelStart = processChannel.Address.TotalBitOffset;
                    long processChannelEnd = processChannelStart + processChannelBitWidth;

                    // One flag per bit of the channel, each marking whether some user signal
                    // covers it.
                    BitArray signalArray = new BitArray(processChannelBitWidth);
                    int definedSignalCount = 0;
                    foreach (var definedSignal in userDefinedSignals)
                    {
                        // Only signals of the same direction as the channel count toward its
                        // coverage.
                        if (definedSignal.IOType != processChannel.IOType)
                        {
                            continue;
                        }

                        long signalStart = definedSignal.Address.TotalBitOffset;
                        long signalEnd = signalStart + definedSignal.GetBitWidth();

                        // Clip the signal to the channel bounds. A signal outside the channel
                        // gives realStart >= realEnd, so nothing is marked.
                        long realStart = Math.Max(signalStart, processChannelStart);
                        long realEnd = Math.Min(signalEnd, processChannelEnd);
                        for (long j = realStart; j < realEnd; j++)
                        {
                            signalArray[(int)(j - processChannelStart)] = true;
                            // This counts covered bits, not signals; overlapping signals count a
                            // bit twice. Only zero against nonzero matters.
                            definedSignalCount++;
                        }
                    }

                    if (definedSignalCount == 0)
                    {
                        allSignals.Add(processChannel);
                        continue;
                    }

                    for (int j = 0; j < processChannelBitWidth; j++)
                    {
                        if (signalArray[j])
                        {
                            continue;
                        }

                        // Find the end of this run of uncovered bits. For example, in an 8-bit
                        // channel with bits 0 to 2 covered, the run is 3 to 8 and the derived
                        // signal is 5 bits wide.
                        int end = j;
                        while (end < processChannelBitWidth && !signalArray[end])
                        {
                            end++;
                        }

                        var derivedSignal = new UserDefinedSignal(
                            processChannel,
                            processChannel.Address.TotalBitOffset + j,
                            allSignals.CreateUniqueName(processChannel, true),
                            processChannel.DataType.GetSignalClass(),
                            end - j,
                            0,
                            true);

                        allSignals.Add(derivedSignal);
                        // The caller's list is changed too: derived signals are appended to
                        // userDefinedSignals.
                        userDefinedSignals.Add(derivedSignal);

                        // Skip to the end of the run. The loop's j++ then steps past bit 'end',
                        // which is covered or past the channel.
                        j = end;
                    }
                }
            }

            // sort the signals by address
            allSignals.Sort((x, y) =>
                {
                    return x.Address.TotalBitOffset.CompareTo(y.Address.TotalBitOffset);
                });
            return allSignals;
        }

        /// <summary>
        /// Saves the signal properties.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="storage">The storage.</param>
        public override void SaveProperties(AAdapter<AFdtSignal> owner, IDomainObject storage)
        {
            base.SaveProperties(owner, storage);
            // The offset is saved relative to the original, matching how the first constructor
            // rebuilds the address.
            owner.AtomsServices.CreateProperty(storage, "Offset", this.Offset);
            owner.AtomsServices.CreateProperty(storage, "OriginalSignal", this.OriginalSignal.FullName);
        }
    }
}
