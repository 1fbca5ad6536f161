using System;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Exception thrown when a device is not known during MADA generation.
    /// </summary>
    public class MadaGenerationUnknownDeviceException : MadaGenerationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationUnknownDeviceException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productCode">The product code.</param>
        public MadaGenerationUnknownDeviceException(string message, int vendorId, int productCode)
            : base(message)
        {
            // Both ids are kept as values so callers can identify the unknown device without
            // parsing the message.
            this.VendorId = vendorId;
            this.ProductCode = productCode;
        }

        public int VendorId { get; }

        public int ProductCode { get; }
    }
}
