namespace BelneVel.MadaConfiguration.Database
{
    using System;
    using System.Collections.Generic;

    using JetBrains.Annotations;

    /// <summary>
    /// The <see cref="FieldBusDeviceInfo"/> class
    /// </summary>
    internal class FieldBusDeviceInfo : IFieldBusDeviceInfo
    {
        #region Fields

        /// <summary>
        /// Contains the ballast resistor packs
        /// </summary>
        private readonly List<BallastResistorPack> ballastResistorPacks = new List<BallastResistorPack>();

        #endregion

        #region Instantiation and Disposal

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldBusDeviceInfo"/> class
        /// </summary>
        /// <param name="productCode">
        /// The product code
        /// </param>
        /// <param name="vendorId">
        /// The vendor id
        /// </param>
        /// <param name="channels">
        /// The channels
        /// </param>
        public FieldBusDeviceInfo(uint productCode, uint vendorId, IList<IChannel> channels)
        {
            // This constructor stores the channel list given, which may be null; the ballast pack
            // list always starts empty.
            ProductCode = productCode;
            VendorId = vendorId;
            Channels = channels;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldBusDeviceInfo"/> class.
        /// </summary>
        /// <param name="fieldBusNode">
        /// The field bus node.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Throws Argument Null if no field bus node was set.
        /// </exception>
        public FieldBusDeviceInfo([NotNull] Atoms.Device.IFieldBusNode fieldBusNode)
        {
            // The check covers only the node itself; a null FieldBusDescription still throws
            // NullReferenceException on the next line.
            if (fieldBusNode == null)
            {
                throw new ArgumentNullException(nameof(fieldBusNode));
            }

            // Only product code and vendor id are taken from the node; channels from the node are
            // not copied.
            this.ProductCode = fieldBusNode.FieldBusDescription.ProductCode;
            this.VendorId = fieldBusNode.FieldBusDescription.VendorId;
            // A new empty list is used so that Channels is never null when this constructor is
            // used.
            this.Channels = new List<IChannel>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the ballast resistor packs
        /// </summary>
        [PublicAPI]
        public IList<BallastResistorPack> BallastResistorPacks => this.ballastResistorPacks;

        /// <summary>
        /// Gets the channels for the <see cref="IFieldBusDeviceInfo"/>
        /// </summary>
        [PublicAPI]
        public IList<IChannel> Channels { get; private set; }

        /// <summary>
        /// Gets the product code for the <see cref="IFieldBusDeviceInfo"/>
        /// </summary>
        [PublicAPI]
        public uint ProductCode { get; private set; }

        /// <summary>
        /// Gets the vendor id for the <see cref="IFieldBusDeviceInfo"/>
        /// </summary>
        [PublicAPI]
        public uint VendorId { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Represents this instance as text.
        /// </summary>
        /// <returns>A <see cref="string"/> containing all properties of this instance.</returns>
        public override string ToString()
        {
            // The interpolated string is then used as a format string, so a brace in it would make
            // string.Format throw; the two numbers contain none.
            return string.Format(
                    $"VendorId: {this.VendorId}, ProductCode: {this.ProductCode}"
                );
        }

        #endregion
    }
}
