namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// A bitstream.
    /// </summary>
    /// <remarks>
    /// Describes a single bitstream in a safety bus device.
    /// </remarks>
    [CoreUtil.Attributes.ExcludeFromAutomaticTest]
    public class Bitstream : Repositories.ParameterInfoRepositories.DescriptionElement
    {
        /// <summary>
        /// A byte array containing the data of this bitstream.
        /// </summary>
        private readonly byte[] data;

        /// <summary>
        /// Default constructor
        /// </summary>
        internal Bitstream(byte[] data)
        {
            // Keeps the caller's array, not a copy. Identifier, length and offset properties stay
            // at their defaults.
            this.data = data;
        }

        /// <summary>
        /// Builder method for serialized instantiation.
        /// </summary>
        internal Bitstream(string uniqueId, uint bitLength, uint bitOffset)
        {
            this.UniqueId = uniqueId;
            this.BitLength = bitLength;
            this.BitOffset = bitOffset;
            // The data buffer is sized in whole bytes from the bit length by
            // SCHelpers.BitsToBytes.
            this.DataLength = SCHelpers.BitsToBytes(this.BitLength);
            this.data = new byte[this.DataLength];
        }

        /// <summary>Gets or sets the unique identifier.</summary>
        /// <value>The unique identifier.</value>
        public string UniqueId { get; set; }

        /// <summary>Gets or sets the length of the bit.</summary>
        /// <value>The length of the bit.</value>
        public uint BitLength { get; set; }

        /// <summary>Gets or sets the bit offset.</summary>
        /// <value>The bit offset.</value>
        public uint BitOffset { get; set; }

        /// <summary>Gets or sets the length of the data.</summary>
        /// <value>The length of the data.</value>
        public uint DataLength { get; set; }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>Data</returns>
        public byte[] GetData()
        {
            // Returns the internal array itself, so writes by the caller change this bitstream's
            // data.
            return this.data;
        }
    }
}
