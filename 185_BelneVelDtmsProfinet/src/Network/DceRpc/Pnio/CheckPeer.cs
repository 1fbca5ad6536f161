/*
 * Builds the CheckPeer record that names one neighbour port and station. The constructor checks
 * both names and stores each length as a single byte. It then sizes the block as the two name
 * lengths plus FixedMemorySize, rounded up to a multiple of 4. Write emits the header, the peer
 * count, then each name's length followed by its ASCII bytes, and pads the result.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Defines the <see cref="CheckPeer" />.
    /// </summary>
    public sealed class CheckPeer : PnioBlockHeader, IRecordDataWrite

    {
        #region Fields

        private const int FixedMemorySize = 5;

        private const int LengthOfBlockTypeAndBlockLength = 4;

        #endregion

        public CheckPeer(string peerPortName, string peerStationName) : base(PnioBlockType.CheckPeer)
        {
            if (peerPortName == null)
            {
                throw new ArgumentNullException(nameof(peerPortName));
            }

            if (peerStationName == null)
            {
                throw new ArgumentNullException(nameof(peerStationName));
            }

            PeerPortName = peerPortName;
            // The length is cast to a byte, so only names up to 255 characters keep their true
            // length in this field.
            LengthPeerPortName = (byte) peerPortName.Length;
            PeerStationName = peerStationName;
            LengthPeerStationName = (byte) PeerStationName.Length;
            // A port name of 8 characters and a station name of 3 give 8+3+5 = 16, which stays 16;
            // 8+4+5 = 17 rounds up to 20.
            BlockLength = GetBlockLength(PeerPortName.Length + PeerStationName.Length + FixedMemorySize);
        }

        #region Properties

        /// <summary>
        /// Gets the LengthPeerPortName.
        /// </summary>
        public byte LengthPeerPortName { get; }

        /// <summary>
        /// Gets the LengthPeerStationName.
        /// </summary>
        public byte LengthPeerStationName { get; }

        /// <summary>
        /// Gets the NumberOfPeers.
        /// </summary>
        public PnioNumberOfPeers NumberOfPeers => PnioNumberOfPeers.OneNeighbor;

        /// <summary>
        /// Gets the PeerPortName.
        /// </summary>
        public string PeerPortName { get; }

        /// <summary>
        /// Gets the PeerStationName.
        /// </summary>
        public string PeerStationName { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Rounds up to the next multiple of 4 (LengthOfBlockTypeAndBlockLength) and leaves
        /// multiples of 4 unchanged.
        /// </summary>
        private static ushort GetBlockLength(int fixedBlockLength)
        {
            int mod = fixedBlockLength % LengthOfBlockTypeAndBlockLength;

            if (mod == 0)
            {
                return (ushort) fixedBlockLength;
            }
            return (ushort) (fixedBlockLength + LengthOfBlockTypeAndBlockLength - mod);
        }

        #endregion

        #region  IEntityWrite Members

        /// <summary>
        /// The Write.
        /// </summary>
        /// <returns>The <see cref="byte[]" />.</returns>
        public byte[] Write()
        {
            //Allocate Memory
            var result = new List<byte>(BlockLength);
            // ASCII encoding gives one byte per character, which matches the length bytes taken
            // from string.Length.
            var encoder = new ASCIIEncoding();

            result.AddRange(WriteHeader());
            result.Add((byte) NumberOfPeers);
            result.Add(LengthPeerPortName);
            result.AddRange(encoder.GetBytes(PeerPortName));
            result.Add(LengthPeerStationName);
            result.AddRange(encoder.GetBytes(PeerStationName));
            // The total target is BlockLength plus the 4 bytes of BlockType and BlockLength, and
            // the padding call receives the number of bytes still missing to reach it.
            return result.PaddingToDivisibleUnsigned32Block(BlockLength + LengthOfBlockTypeAndBlockLength - result.Count);
        }

        #endregion
    }
}
