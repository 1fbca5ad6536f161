namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Object that contains technical and configuration information
    /// about the device parts at the slots.
    /// </summary>
    public class Api
    {
        internal byte[] Bytes { get; private set; }

        internal Api(byte[] bytes)
        {
            Bytes = bytes;
        }

        /// <summary>
        /// API Number.
        /// </summary>
        public uint ApiNumber => Bytes.ReadUint(0);

        /// <summary>
        /// The slot number where the module is located.
        /// </summary>
        public ushort SlotNumber => Bytes.ReadUshort(4);

        /// <summary>
        /// The module ID of the device.
        /// </summary>
        public uint ModuleIdentNumber => Bytes.ReadUint(6);

        /// <summary>
        /// Module properties share the fixed 12-byte prefix of slot entry.
        /// </summary>
        public ushort ModuleProperties => Bytes.ReadUshort(10);

        public Submodule[] Submodules
        {
            get
            {
                var index = 12;
                // Despite the name, this count is the number of submodules; each submodule entry
                // is 14 bytes.
                var numberOfApis = Bytes.ReadUshort(ref index);
                var submodules = new Submodule[numberOfApis];
                for (var i = 0; i < numberOfApis; i++)
                {
                    submodules[i] = new Submodule(Bytes, index);
                    index += 14;
                }
                return submodules;
            }
        }

        internal Api(uint api, ushort slotNumber, uint moduleIdentNumber, ushort moduleProperties, Submodule[] submodules)
        {
            // 14 bytes cover the API, slot, module ident, properties and submodule count, plus 14
            // per submodule.
            Bytes = new byte[submodules.Length * 14 + 14];
            var index = 0;

            Bytes.WriteUint(ref index, api);
            Bytes.WriteUshort(ref index, slotNumber);
            Bytes.WriteUint(ref index, moduleIdentNumber);
            Bytes.WriteUshort(ref index, moduleProperties);
            Bytes.WriteUshort(ref index, (ushort) submodules.Length);
            foreach (var subModule in submodules)
                Bytes.WriteByteArray(ref index, subModule.Bytes);
        }
    }
}
