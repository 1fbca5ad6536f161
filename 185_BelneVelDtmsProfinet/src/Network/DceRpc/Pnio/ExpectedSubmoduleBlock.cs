/*
 * Holds an expected submodule block: an API count at offset 6, followed by variable-length API
 * entries that are concatenated on write and split back into Api objects on read.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class ExpectedSubmoduleBlock : PnioBlock
    {
        public Api[] Apis
        {
            get
            {
                var index = 6; // pos api
                var numberOfApis = Bytes.ReadUshort(ref index);
                var apis = new Api[numberOfApis];
                for (var i = 0; i < numberOfApis; i++)
                {
                    // An entry's submodule count sits 12 bytes into it, after the API number, slot
                    // number, module ident and module properties.
                    var subslots = Bytes.ReadUshort(index + 12);
                    // Each entry is taken as 14 fixed bytes plus 14 per submodule, as the Api
                    // constructor that builds entries sizes them.
                    apis[i] = new Api(Bytes.ReadByteArray(ref index, subslots * 14 + 14));
                }
                return apis;
            }
        }

        internal ExpectedSubmoduleBlock(Api[] apis) : base(PnioBlockType.ExpectedSubmoduleBlock, ComputeLength(apis))
        {
            var index = 6;
            Bytes.WriteUshort(ref index, (ushort) apis.Length);
            foreach (var api in apis)
                Bytes.WriteByteArray(ref index, api.Bytes);
        }

        internal ExpectedSubmoduleBlock(Api api) : this(new[] {api})
        {
        }

        /// <summary>
        /// Sums 4 plus each entry's byte length; e.g. one API with two submodules is 2 * 14 + 14 =
        /// 42 bytes, giving 46.
        /// </summary>
        private static int ComputeLength(Api[] apis)
        {
            var length = 4;
            foreach (var api in apis)
                length += api.Bytes.Length;

            return length;
        }

        /// <summary>
        /// Offset 12 is the slot number of the first API entry, since entries start at 8 and the
        /// slot follows a four-byte API number.
        /// </summary>
        public ushort SlotNumber => Bytes.ReadUshort(12);
    }
}
