namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    using System;
    using System.Globalization;
    using System.Xml.Serialization;

    using Syritia.Fdt.Container;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.SignalConnection;

    using Jigfdt.Fdt100;

    using BelneVel.Atoms.Device;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

    /// <summary>
    /// Base class for FDT signals.
    /// </summary>
    public abstract partial class AFdtSignal : ASignal<AFdtSignal>, IFdtSignal
    {
        /// <summary>
        /// The communication dtm proxy.
        /// </summary>
        private IDtmProxy communicationDtmProxy;

        /// <summary>
        /// The precomputed hash code.
        /// </summary>
        private int hashCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="AFdtSignal"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtm">The dtm.</param>
        /// <param name="signal">The signal.</param>
        /// <param name="channel">The fdt channel.</param>
        /// <param name="address">The signal address.</param>
        /// <param name="busCategory">The bus category.</param>
        /// <param name="ioType">Type of the io.</param>
        /// <param name="isSafeSignal">If the signal is a safety signal.</param>
        /// <param name="isMaster">True, if the signal belongs to a master.</param>
        protected AFdtSignal(
            AAdapter<AFdtSignal> owner,
            IDtmProxy dtm,
            ISignalDeclaration signal,
            IFdtChannel channel,
            long address,
            Guid busCategory,
            IOType ioType,
            bool isSafeSignal,
            bool isMaster)
            : base(owner, signal)
        {
            // The display address below reads DataType and UsedBitWidth from the base, so the base
            // constructor must have set them before this point.
            this.Dtm = dtm;
            this.BusCategory = busCategory;
            this.Channel = channel;
            // SwappedBytes comes from the stored declaration here, while the copy constructors
            // take it from their caller.
            this.SwappedBytes = owner.AtomsServices.GetProperty<int>(signal, "SwappedBytes");
            this.Address = new SignalAddress(address);
            this.IOType = ioType;
            this.IsMaster = isMaster;
            this.IsSafeSignal = isSafeSignal;
            // DisplayAddress is computed once from the raw bit address; a later change to Address
            // does not refresh it.
            this.DisplayAddress = CreateDisplayAddress(busCategory, address, this.DataType, this.UsedBitWidth);
            // The hash is cached, so every field it reads (Dtm, BusCategory, IOType, Address,
            // UsedBitWidth, DataType, Name) must be assigned before this call and must not change
            // afterwards.
            this.ComputeHashCode();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AFdtSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The original signal.</param>
        /// <param name="fullName">Full name.</param>
        /// <param name="address">The address.</param>
        /// <param name="usedBitWidth">Used bit width.</param>
        protected AFdtSignal(
            IFdtSignal originalSignal,
            string fullName,
            long address,
            int usedBitWidth)
            : this(
                originalSignal,
                originalSignal.Name,
                fullName,
                address,
                usedBitWidth)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AFdtSignal"/> class.
        /// </summary>
        /// <param name="originalSignal">The original signal.</param>
        /// <param name="name">Name.</param>
        /// <param name="fullName">Full name.</param>
        /// <param name="address">The address.</param>
        /// <param name="usedBitWidth">Used bit width.</param>
        protected AFdtSignal(
            IFdtSignal originalSignal,
            string name,
            string fullName,
            long address,
            int usedBitWidth)
            : this(
                originalSignal.Dtm,
                originalSignal.Channel,
                originalSignal.BusCategory,
                name,
                fullName,
                originalSignal.IOType,
                originalSignal.DataType,
                usedBitWidth,
                originalSignal.SwappedBytes,
                address,
                originalSignal.IsSafeSignal,
                originalSignal.IsMaster)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AFdtSignal"/> class.
        /// </summary>
        /// <param name="dtm">The dtm.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="busCategory">The bus category.</param>
        /// <param name="name">The signal name.</param>
        /// <param name="fullName">The full name of the signal (system tag).</param>
        /// <param name="direction">The direction.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="usedBitWidth">The used bit width.</param>
        /// <param name="swappedBytes">The swapped bytes.</param>
        /// <param name="address">The address.</param>
        /// <param name="isSafeSignal">If the signal is a safety signal.</param>
        /// <param name="isMaster">True, if the signal belongs to a master.</param>
        protected AFdtSignal(
            IDtmProxy dtm,
            IFdtChannel channel,
            Guid busCategory,
            string name,
            string fullName,
            IOType direction,
            IecType dataType,
            int usedBitWidth,
            int swappedBytes,
            long address,
            bool isSafeSignal,
            bool isMaster)
            : base(dataType, null, fullName, direction, name, "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", usedBitWidth, CreateDisplayAddress(busCategory, address, dataType, usedBitWidth), isSafeSignal)
        {
            // IOType, DataType, Name and UsedBitWidth come from the base constructor call, so only
            // the fields it does not take are set here.
            this.Dtm = dtm;
            this.BusCategory = busCategory;
            this.Channel = channel;
            this.SwappedBytes = swappedBytes;
            this.IsMaster = isMaster;
            // Address must be set before ComputeHashCode, which reads Address.TotalBitOffset.
            this.Address = new SignalAddress(address);
            // ComputeHashCode must stay last, after every field it hashes has been assigned.
            this.ComputeHashCode();
        }

        /// <summary>
        /// Gets the signal address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public SignalAddress Address { get; protected set; }

        /// <summary>
        /// Gets the bus category.
        /// </summary>
        /// <value>
        /// The bus category.
        /// </value>
        public Guid BusCategory { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance can be deleted.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance can be deleted, otherwise <c>false</c>.
        /// </value>
        public override bool CanDelete
        {
            // FDT signals can never be deleted, whatever their bus.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be edited.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance can be edited, otherwise <c>false</c>.
        /// </value>
        public override bool CanEdit
        {
            get
            {
                // Every bus except Interbus allows editing; an Interbus signal is read-only.
                return !InterbusGuid.Equals(this.BusCategory);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be split.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance can be split, otherwise <c>false</c>.
        /// </value>
        public override bool CanSplit
        {
            // This level never allows splitting; a subclass may override it.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the fdt channel.
        /// </summary>
        /// <value>
        /// The fdt channel.
        /// </value>
        public IFdtChannel Channel { get; private set; }

        /// <summary>
        /// Gets the channel path.
        /// </summary>
        /// <value>
        /// The channel path.
        /// </value>
        /// <exception cref="NotSupportedException">The setter is not supported.</exception>
        public string ChannelPath
        {
            get
            {
                // Without a channel, the full name serves as the path, so the result is never null
                // as long as FullName isn't.
                if (this.Channel != null)
                {
                    return this.Channel.GetChannelPath();
                }

                return this.FullName;
            }

            set
            {
                // The path is derived from the channel or the full name, so it cannot be assigned.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the communication DTM.
        /// </summary>
        /// <value>
        /// The communication DTM.
        /// </value>
        public object CommunicationDtm
        {
            get
            {
                return this.CommunicationDtmProxy;
            }
        }

        /// <summary>
        /// Gets node name of the communication DTM.
        /// </summary>
        /// <value>
        /// The name of the communication DTM.
        /// </value>
        public string CommunicationDtmName
        {
            get
            {
                // Throws if Dtm is null, because the proxy walk dereferences it.
                return this.CommunicationDtmProxy.Name;
            }
        }

        /// <summary>
        /// Gets the communication DTM proxy.
        /// </summary>
        /// <value>
        /// The communication DTM proxy.
        /// </value>
        public IDtmProxy CommunicationDtmProxy
        {
            get
            {
                // The topmost DTM is found once and cached; later changes to the DTM tree are not
                // seen.
                if (this.communicationDtmProxy == null)
                {
                    IDtmProxy comDtmProxy = this.Dtm;
                    // Walks the ParentDtm chain to the root; the root is taken to be the
                    // communication DTM.
                    while (comDtmProxy.ParentDtm != null)
                    {
                        comDtmProxy = comDtmProxy.ParentDtm;
                    }

                    this.communicationDtmProxy = comDtmProxy;
                }

                return this.communicationDtmProxy;
            }
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName
        {
            get
            {
                return this.Dtm.Name;
            }
        }

        /// <summary>
        /// Gets the dtm.
        /// </summary>
        /// <value>
        /// The dtm.
        /// </value>
        public IDtmProxy Dtm { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a master signal.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is a master signal, otherwise <c>false</c>.
        /// </value>
        public bool IsMaster { get; private set; }

        /// <summary>
        /// Gets the parent dtm.
        /// </summary>
        /// <value>
        /// The parent dtm.
        /// </value>
        public object ParentDtm
        {
            get
            {
                return this.Dtm;
            }
        }

        /// <summary>
        /// Gets the process channel.
        /// </summary>
        /// <value>
        /// The process channel.
        /// </value>
        public object ProcessChannel
        {
            get
            {
                return this.Channel;
            }
        }

        /// <summary>
        /// Gets the swapped bytes.
        /// </summary>
        /// <value>
        /// The swapped bytes.
        /// </value>
        public int SwappedBytes { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">obj is null.</exception>
        public override bool Equals(object obj)
        {
            // A null argument throws instead of returning false, so keep null out of anything that
            // calls Equals, such as collection lookups.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            var other = obj as AFdtSignal;
            if (other != null)
            {
                // Channel is compared here but not hashed. That is allowed, since equal objects
                // still get equal hashes. Dtm and Channel are compared by reference.
                if (other.Dtm == this.Dtm
                    && other.BusCategory.Equals(this.BusCategory)
                    && other.Channel == this.Channel
                    && other.IOType == this.IOType
                    && other.Address.TotalBitOffset == this.Address.TotalBitOffset
                    && other.UsedBitWidth == this.UsedBitWidth
                    && other.DataType == this.DataType
                    && other.Name == this.Name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the channel path.
        /// </summary>
        /// <param name="syritiaFdtContainer">The syritia fdt container.</param>
        /// <returns>Returns the channel path.</returns>
        public string GetChannelPath(object syritiaFdtContainer)
        {
            // The container argument is ignored; the result is the same as ChannelPath.
            return this.ChannelPath;
        }

        /// <summary>
        /// See System.Object.GetHashCode
        /// </summary>
        /// <returns>
        /// Hash value for the specified signals instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Returns the value cached at construction; it does not follow later changes to Name
            // or Address.
            return this.hashCode;
        }

        /// <summary>
        /// Saves the signal properties.
        /// </summary>
        /// <param name="owner">The ADAPTER.</param>
        /// <param name="storage">The storage.</param>
        public override void SaveProperties(AAdapter<AFdtSignal> owner, IDomainObject storage)
        {
            base.SaveProperties(owner, storage);
            // The name "SwappedBytes" must match the key read in the first constructor, or the
            // value is lost on reload.
            owner.AtomsServices.CreateProperty(storage, "SwappedBytes", this.SwappedBytes);
            owner.AtomsServices.CreateProperty(storage, "BusCategory", this.BusCategory);
        }

        /// <summary>
        /// Sets the signal provider system name once.
        /// </summary>
        /// <param name="signalProviderSystemName">Name of the signal provider system.</param>
        /// <exception cref="NotSupportedException">Exception</exception>
        public void SetSignalProviderSystemNameOnce(string signalProviderSystemName)
        {
            // This type always rejects the call; the name cannot be set through it.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates the display address.
        /// </summary>
        /// <param name="busCategory">The bus category.</param>
        /// <param name="address">The address.</param>
        /// <param name="dataType">Data type.</param>
        /// <param name="usedBitWidth">Used bit width.</param>
        /// <returns>Returns the display address.</returns>
        private static string CreateDisplayAddress(Guid busCategory, long address, IecType dataType, int usedBitWidth)
        {
            // EtherCAT shows the raw bit address as a plain number, with no byte.bit split.
            if (busCategory.Equals(EtherCatGuid))
            {
                return address.ToString(CultureInfo.InvariantCulture);
            }

            int hwSize = usedBitWidth;
            // A used width of zero means the full width of the data type.
            if (hwSize == 0)
            {
                hwSize = ConversionHelper.GetBitWidth(dataType);
            }

            // Non-byte-aligned or one-bit signals show as byte.bit. For example, bit address 19
            // shows as "2.3", and address 16 with width 1 shows as "2.0".
            if (((address & 7) != 0) || (hwSize == 1))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", (address >> 3), (address & 7));
            }

            // A byte-aligned, multi-bit signal shows only its byte number. For example, address 16
            // with width 8 shows as "2".
            return string.Format(CultureInfo.InvariantCulture, "{0}", (address >> 3));
        }

        /// <summary>
        /// Computes the hash code.
        /// </summary>
        private void ComputeHashCode()
        {
            // The fields are combined by XOR, so equal values in different fields can cancel out;
            // this affects only collisions, not correctness.
            this.hashCode = this.Dtm.GetHashCode()
                            ^ this.BusCategory.GetHashCode()
                            ^ this.IOType.GetHashCode()
                            ^ this.Address.TotalBitOffset.GetHashCode()
                            ^ this.UsedBitWidth.GetHashCode()
                            ^ this.DataType.GetHashCode()
                            ^ this.Name.GetHashCode();
        }

        /// <summary>
        /// EtherCAT guid.
        /// </summary>
        internal static Guid EtherCatGuid = new Guid("f3d5f96f-bb67-4210-9a8a-0d98b4c426da");

        /// <summary>
        /// Interbus guid.
        /// </summary>
        internal static Guid InterbusGuid = new Guid("655d3f69-b757-4236-8e80-b0f78023b1dd");
    }
}
