using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using Syritia.ObjectStore;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// Describes a signal packet of a <see cref="DeviceDescription"/>.
    /// </summary>
    public class SignalPacket : DescriptionElement
    {
        /// <summary>
        /// Safeguard member variable for the Name property.
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalPacket"/> class.
        /// </summary>
        /// <param name="parent">The parent device description.</param>
        /// <param name="name">The name of this signal packet.</param>
        /// <param name="description">Descriptions</param>
        /// <param name="packetType">Type of the packet.</param>
        /// <param name="inputName">Name of the input.</param>
        /// <param name="inputOffset">The input offset.</param>
        /// <param name="inputDataLength">Length of the input data.</param>
        /// <param name="outputName">Name of the output.</param>
        /// <param name="outputOffset">The output offset.</param>
        /// <param name="outputDataLength">Length of the output data.</param>
        /// <param name="safetyProtocols">The list with bus safety protocols.</param>
        /// <param name="tag">The file containing the tag-information string to get attached.</param>
        internal SignalPacket(DeviceDescription parent, string name, string description, SignalPacketType packetType, 
            string inputName, uint inputOffset, uint inputDataLength, string outputName, uint outputOffset, 
            uint outputDataLength, IList<SafeProtocol> safetyProtocols, string tag)
        {
            // A parent is required because the fallback Name and GetSignalPacketIndex look this
            // packet up in the parent's packet lists.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (safetyProtocols == null)
            {
                throw new ArgumentNullException("safetyProtocols");
            }

            // At least one protocol is required, because IsSafetyPacket is decided from this list
            // alone.
            if (safetyProtocols.Count == 0)
            {
                throw new ArgumentException("'safetyProtocols' list must not be empty!");
            }

            this.Parent = parent;
            this.Name = name;
            this.Description = description;
            this.PacketType = packetType;
            this.InputName = inputName;
            this.OutputName = outputName;
            this.InputDataLength = inputDataLength;
            this.OutputDataLength = outputDataLength;
            this.DevInputOffset = inputOffset;
            this.DevOutputOffset = outputOffset;
            // The collection wraps the given list without copying it, so later changes to that
            // list are visible here.
            this.BusProtocols = new ReadOnlyCollection<SafeProtocol>(safetyProtocols);
            this.Tag = tag;
        }

        /// <summary>
        /// Gets the list of supported safety protocols.
        /// </summary>
        public ReadOnlyCollection<SafeProtocol> BusProtocols { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; protected set; }

        /// <summary>Gets the device input offset.</summary>
        /// <value>The device input offset.</value>
        public uint DevInputOffset { get; protected set; }

        /// <summary>Gets the device output offset.</summary>
        /// <value>The device output offset.</value>
        public uint DevOutputOffset { get; protected set; }

        /// <summary>
        /// Gets the size of the input data.
        /// </summary>
        public uint InputDataLength { get; protected set; }

        /// <summary>
        /// Gets the name of the input.
        /// </summary>
        public string InputName { get; internal set; }
        
        /// <summary>
        /// Gets whether this is a safety packet or not.
        /// </summary>
        /// <remarks>
        /// True if this is a safety packet, false if this is a NonSafe packet or a diagnostic packet.
        /// </remarks>
        /// <returns>True if this is a safety packet, false if not.</returns>
        public bool IsSafetyPacket
        {
            get
            {
                // A packet counts as safety when at least one protocol name starts with neither
                // NS_ nor DIAG_, compared case-insensitively. For example, protocols NS_A and B
                // give true, while NS_A and diag_B give false.
                return BusProtocols.Any(protocol =>
                            !protocol.ToString().StartsWith("NS_", StringComparison.OrdinalIgnoreCase) &&
                            !protocol.ToString().StartsWith("DIAG_", StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                // An explicit name wins. A null or empty name falls back to a numbered default.
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }

                // Every non-standard type is numbered within the parent's diagnostic list, and
                // standard packets within the signal list. The number is the zero-based position,
                // or -1 if the packet is not in that list.
                if (PacketType != SignalPacketType.Standard)
                {
                    return String.Format("Diagnostics block {0}", Parent.DiagnosticPackets.IndexOf(this).ToString(LanguageSupport.Instance.CurrentLanguage));
                }

                return String.Format("Signal block {0}", Parent.SignalPackets.IndexOf(this).ToString(LanguageSupport.Instance.CurrentLanguage));
            }

            protected set
            {
                name = value;
            }
        }

        /// <summary>Gets the size of the output data.</summary>
        public uint OutputDataLength { get; protected set; }

        /// <summary>Gets the name of the output.</summary>
        public string OutputName { get; internal set; }

        /// <summary>Gets the type of the packet.</summary>
        /// <value>The type of the packet.</value>
        public SignalPacketType PacketType { get; protected set; }

        /// <summary>Gets the parent.</summary>
        /// <value>The parent.</value>
        public DeviceDescription Parent { get; protected set; }

        /// <summary>
        /// Gets the signals.
        /// </summary>
        public ReadOnlyCollection<IOSignal> Signals { get; private set; } 

        /// <summary>
        /// Get the configuration index of the signal packet.
        /// </summary>
        /// <returns>SignalPacket index</returns>
        public int GetSignalPacketIndex()
        {
            // Returns the zero-based position in the parent's list for this packet type. Other
            // packet types, and packets not in the list, give -1.
            int result = -1;
            switch (this.PacketType)
            {
                case SignalPacketType.Standard:
                    result = this.Parent.SignalPackets.IndexOf(this);
                    break;
                case SignalPacketType.Diagnostics:
                    result = this.Parent.DiagnosticPackets.IndexOf(this);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Sets the signal list.
        /// </summary>
        /// <param name="signalList">The signal list.</param>
        internal void SetSignalList(IList<IOSignal> signalList)
        {
            // Signals stays null until this is called. The given list is wrapped, not copied.
            Signals = new ReadOnlyCollection<IOSignal>(signalList);
        }
    }
}
