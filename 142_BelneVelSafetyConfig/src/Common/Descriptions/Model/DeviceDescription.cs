using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary> 
    /// The device description.
    /// </summary>
    public class DeviceDescription : DescriptionElement, IDeviceDescription
    {
        /// <summary>
        /// Used to store the device struct.
        /// </summary>
        private DeviceParamStruct deviceStruct;

        /// <summary>
        /// Used to store the signal packets.
        /// </summary>
        private ReadOnlyCollection<SignalPacket> signalPackets;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDescription"/> class.
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <param name="productID">The product ID.</param>
        /// <param name="revision">The revision.</param>
        /// <param name="devDescriptionPath">The devDescriptionPath.</param>
        /// <param name="devDescrResPath">The devDescrResPath.</param>
        /// <param name="suppLangs">The supported languages.</param>
        /// <param name="devDescriptionCrcArray">The device description crc array.</param>
        /// <param name="resDescriptionCrcArray">The resource description  crc array.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="vendor"/> is null.</exception>
        internal DeviceDescription(VendorClass vendor, uint productID = 0, uint revision = 0,
            string devDescriptionPath = null, string devDescrResPath = null, string suppLangs = null,
            uint[] devDescriptionCrcArray = null, uint[] resDescriptionCrcArray = null)
        {
            // Vendor is required because IsDeviceType reads Vendor.Id without a null check.
            if (vendor == null)
            {
                throw new ArgumentNullException("vendor");
            }

            this.Vendor = vendor;
            this.ProductId = productID;
            this.Revision = revision;
            this.DevDescriptionPath = devDescriptionPath;
            this.DevDescriptionResPath = devDescrResPath;
            // Both CRC arrays are kept by reference, not copied.
            this.CrcArray = devDescriptionCrcArray;
            this.ResDescriptionCrcArray = resDescriptionCrcArray;
        }

        /// <summary>
        /// Gets the collection of <see cref="Bitstream"/> defined with this device.
        /// </summary>
        public ReadOnlyCollection<Bitstream> Bitstreams { get; private set; }

        /// <summary>
        /// Gets Device Description crc.
        /// </summary>
        public uint[] CrcArray { get; private set; }

        /// <summary>
        /// Gets the path to the device description.
        /// </summary>
        public string DevDescriptionPath { get; }

        /// <summary>
        /// Gets the path to the device description resource.
        /// </summary>
        public string DevDescriptionResPath { get; }

        /// <summary>
        /// Gets the device struct.
        /// </summary>
        /// <value>
        /// The device struct.
        /// </value>
        public DeviceParamStruct DeviceStruct
        {
            get
            {
                return this.deviceStruct;
            }

            internal set
            {
                this.deviceStruct = value;
            }
        }

        /// <summary>
        /// Gets the diagnostic packets.
        /// </summary>
        public ReadOnlyCollection<SignalPacket> DiagnosticPackets { get; internal set; }

        /// <summary>
        /// Gets the dictionary for accessing parameters by ID.
        /// Element indexed by a null string might indicate that the dictionary is not initialized.
        /// </summary>
        /// <remarks>
        /// DevUserSettings has to be loaded, in order to parse IDs.
        /// </remarks>
        public IDictionary<string, IParameterInfo> IdDictionary { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this device description is loaded.
        /// </summary>
        /// <value>
        /// <c>true</c> if this <see cref="DeviceDescription" /> is loaded; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoaded { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this device is a safety device.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this is a safety device; otherwise, <c>false</c>.
        /// </value>
        public bool IsSafeDevice { get; private set; }

        /// <summary>
        /// Gets teh LANDALIA number.
        /// Device description index in bus topology.
        /// </summary>
        public uint LandaliaNumber { get; internal set; }

        /// <summary>
        /// Gets the parameter groups.
        /// </summary>
        public ReadOnlyCollection<Group> ParamGroups { get; private set; }

        /// <summary>
        /// Gets the device plausibility check settings.
        /// Check for null values.
        /// </summary>
        /// <value>
        /// The plausibility check.
        /// </value>
        public PlausibilityCheck PlausibilityCheck { get; internal set; }

        /// <summary>
        /// Gets the product ID.
        /// </summary>
        public uint ProductId { get; }

        /// <summary>
        /// Gets resource  description crc.
        /// </summary>
        public uint[] ResDescriptionCrcArray { get; private set; }

        /// <summary>
        /// Gets the revision.
        /// </summary>
        public uint Revision { get; }

        /// <summary>
        /// Gets the signal packets.
        /// </summary>
        /// <value>
        /// The signal packets.
        /// </value>
        /// <exception cref="ArgumentNullException">The given list is null.</exception>
        public ReadOnlyCollection<SignalPacket> SignalPackets
        {
            get
            {
                return this.signalPackets;
            }

            internal set
            {
                // Null is rejected so that IsSafeDevice can be computed right away.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.signalPackets = value;
                // IsSafeDevice is recomputed only when the whole collection is assigned. Changes
                // inside the wrapped list do not update it.
                this.IsSafeDevice = this.ValidateIsSafeDevice();
            }
        }

        /// <summary>
        /// Gets all available tags.
        /// </summary>
        public ReadOnlyCollection<Tag> Tags { get; private set; }

        /// <summary>
        /// Gets the vendor.
        /// </summary>
        public VendorClass Vendor { get; }

        /// <summary>
        /// Gets the <see cref="IParameterInfo"/> with the given ID.
        /// </summary>
        /// <param name="id">The safety parameter unique ID.</param>
        /// <param name="expectedType">The expected type of the parameter, if <c>null</c> parameter type will not be checked.</param>
        /// <exception cref="ArgumentNullException">Given ID is null.</exception>
        /// <exception cref="SafetyConfigException">Parameter with given id is not of expected type.</exception>
        /// <returns>The parameter for the given unique ID.</returns>
        public virtual IParameterInfo GetParameterById(string id, [CanBeNull]Type expectedType = null)
        {
            // Empty IDs are also rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            // The lookup table is built on first use and never rebuilt. SetGroups must therefore
            // be called before the first lookup, and groups set later are not seen.
            if (this.IdDictionary == null)
            {
                this.CreateIdDictionary();
            }

            // An unknown ID returns null rather than throwing.
            if (!this.IdDictionary.ContainsKey(id))
            {
                return null;
            }

            IParameterInfo parameter = this.IdDictionary[id];

            // The runtime type must match exactly, so a subclass of expectedType is rejected.
            if (expectedType != null && !parameter.GetType().Equals(expectedType))
            {
                throw new SafetyConfigException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Parameter with ID '{0}' did not have expected type '{1}'!", 
                        id, 
                        expectedType.FullName));
            }

            return parameter;
        }

        /// <summary>
        /// Determines whether this device is a device of the given vendor and device type.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <returns>
        ///   <c>true</c> if this is device of the given vendor and device type otherwise, <c>false</c>.
        /// </returns>
        public bool IsDeviceType([CanBeZero]uint vendorId, [CanBeZero]uint productId)
        {
            // Both IDs must match. Zero is a valid value for either.
            return vendorId.Equals(this.Vendor.Id) && productId.Equals(this.ProductId);
        }

        /// <summary>
        /// String representation of this device.
        /// </summary>
        /// <returns>String representation of this device.</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture, "{0} ({1})", this.DeviceStruct.Type, this.ProductId);
        }

        /// <summary>
        /// Sets the bitstreams.
        /// </summary>
        /// <param name="bitstreams">The bitstreams.</param>
        /// <exception cref="ArgumentNullException">Given List is null.</exception>
        internal void SetBitstreams(IList<Bitstream> bitstreams)
        {
            // The CRC bitstream is inserted at index 0 of the caller's own list. Every given list
            // therefore grows by one, all other indexes shift by one, and calling this twice adds
            // two CRC entries.
            if (bitstreams == null)
            {
                throw new ArgumentNullException("bitstreams");
            }

            // Also insert the (virtual) CRC bitstream.
            bitstreams.Insert(0, CreateCrcBitstream());

            this.Bitstreams = new ReadOnlyCollection<Bitstream>(bitstreams);
        }

        /// <summary>
        /// Sets the groups.
        /// </summary>
        /// <param name="groups">The groups.</param>
        /// <exception cref="ArgumentNullException">Given List is null.</exception>
        internal void SetGroups(IList<Group> groups)
        {
            if (groups == null)
            {
                throw new ArgumentNullException("groups");
            }

            this.ParamGroups = new ReadOnlyCollection<Group>(groups);
        }

        /// <summary>
        /// Sets the tags.
        /// </summary>
        /// <param name="tags">The tags.</param>
        /// <exception cref="ArgumentNullException">Given List is null.</exception>
        internal void SetTags(IList<Tag> tags)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }

            this.Tags = new ReadOnlyCollection<Tag>(tags);
        }

        /// <summary>
        /// Creates a dictionary for accessing the safety parameters with their id.
        /// </summary>
        protected void CreateIdDictionary()
        {
            // ParamGroups must already be set. Only entries of type Parameter are indexed, and a
            // UniqueId that appears twice across groups makes Dictionary.Add throw
            // ArgumentException.
            this.IdDictionary = new Dictionary<string, IParameterInfo>();

            foreach (Group group in this.ParamGroups)
            {
                foreach (Parameter param in group.Parameters.OfType<Parameter>())
                {
                    this.IdDictionary.Add(param.ParameterStruct.UniqueId, param);
                }
            }
        }

        /// <summary>
        /// Creates the CRC bitstream.
        /// </summary>
        /// <returns>Bitstream</returns>
        private static Bitstream CreateCrcBitstream()
        {
            // Create a crc bitsstream object, set the tag to empty because no controls should be 
            // generated for it!
            string id = SafetyConfigConstants.SafeGridCrcParameterId;
            // The CRC bitstream always starts at bit offset 0 and uses the fixed length from
            // SafetyConfigConstants.
            uint bitLength = SafetyConfigConstants.SafeGridCrcBitLength;
            return new Bitstream(id, bitLength, 0) { Tag = string.Empty };
        }

        /// <summary>
        /// Checks whether this is a safety device.
        /// </summary>
        /// <returns>True if this is a safety device, false if not.</returns>
        private bool ValidateIsSafeDevice()
        {
            // An empty packet list gives false.
            return this.SignalPackets.Any(signalPacket => signalPacket.IsSafetyPacket);
        }

        #region IDeviceDescription member

        string IDeviceDescription.Tag { get { return this.Tag; } }

        #endregion
    }
}
