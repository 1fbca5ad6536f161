using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using System;
using System.Globalization;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// Describes an IO signal defined in the description xml document.
    /// </summary>
    public class IOSignal : DescriptionElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IOSignal"/> class.
        /// </summary>
        /// <param name="direction"><see cref="SignalDirection"/>.</param>
        /// <param name="bitOffset">The bit offset.</param>
        /// <param name="dataType">Data type of the signal <see cref="SignalDataType"/></param>
        [CoreUtil.Attributes.ExcludeFromAutomaticTest]
        internal IOSignal(SignalDirection direction, int bitOffset, SignalDataType dataType)
        {
            Direction = direction;

            // Offsets are bit positions and cannot be negative.
            if (bitOffset < 0)
            {
                throw new ArgumentOutOfRangeException("bitOffset", "BitOffset must not be negative!");
            }

            BitOffset = bitOffset;

            // DataType must be assigned before the alignment check below, because BitSize is
            // derived from it. Types of 8 bits or more must start on a byte boundary.
            DataType = dataType;

            // bitos ending in WORD-,INT- or DWORD- aligned has to be byte-aligned, too.
            if (BitSize >= 8 && bitOffset % 8 != 0)
            {
                // For example, a Word at bit offset 12 is rejected and one at 16 passes. Bool
                // signals are never rejected here.
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture, "Invalid bitOffset ({0}) for signal with datatype '{1}'.",
                        bitOffset, dataType));
            }
        }

        /// <summary>Gets the device offset of the signal.</summary>
        /// <value>The device offset.</value>
        public int BitOffset { get; private set; }

        /// <summary>Gets the size of the bit.</summary>
        /// <value>The size of the bit.</value>
        public int BitSize
        {
            get
            {
                // Types not listed give 0 bits, so they skip the byte-alignment check in the
                // constructor.
                int result = 0;
                switch (DataType)
                {
                    case SignalDataType.Bool:
                        result = 1;
                        break;
                    case SignalDataType.Byte:
                        result = 8;
                        break;
                    case SignalDataType.Word:
                        result = 16;
                        break;
                    case SignalDataType.DWord:
                        result = 32;
                        break;
                    case SignalDataType.Int:
                        result = 16;
                        break;
                    case SignalDataType.Time:
                        result = 32;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the data type of the signal.
        /// </summary>
        public SignalDataType DataType { get; private set; }

        /// <summary>Gets the description.</summary>
        /// <value>The description.</value>
        public string Description { get; internal set; }

        /// <summary>Gets the signal direction.</summary>
        /// <value>The signal direction.</value>
        public SignalDirection Direction { get; private set; }

        /// <summary>Gets the type of the LANDALIA signal.</summary>
        /// <value>The type of the LANDALIA signal.</value>
        public string LandaliaSignalType { get; internal set; }

        /// <summary>Gets the name.</summary>
        /// <value>The name.</value>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets or sets the parent package.
        /// </summary>
        public SignalPacket ParentPacket { get; internal set; }
    }
}
