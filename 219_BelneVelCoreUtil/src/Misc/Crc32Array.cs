namespace BelneVel.CoreUtil.Misc
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// CRC-32 (IEEE 802.3) values of consecutive blocks of <see cref="BlockSize"/> bytes, the last block possibly
    /// shorter; no data gives no values. Blocks of 8 KiB keep the CRC's Hamming distance of 4 for every block.
    /// Several calls of CalcCrc32 continue the same data.
    /// </summary>
    public class Crc32Array
    {
        public const int BlockSize = 8192;

        private static readonly uint[] Table = CreateTable();

        private readonly List<uint> finished = new List<uint>();
        private uint current;
        private int inBlock;

        public void NewCrc32()
        {
            this.finished.Clear();
            this.inBlock = 0;
        }

        /// <summary>
        /// Adds the text's UTF-8 bytes.
        /// </summary>
        public void CalcCrc32(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            this.CalcCrc32(bytes, (uint)bytes.Length);
        }

        /// <summary>
        /// Adds the first <paramref name="length"/> bytes of the data.
        /// </summary>
        public void CalcCrc32(byte[] data, uint length)
        {
            for (var i = 0; i < length; i++)
            {
                if (this.inBlock == 0)
                {
                    this.current = 0xFFFFFFFF;
                }

                this.current = Table[(this.current ^ data[i]) & 0xFF] ^ (this.current >> 8);
                if (++this.inBlock == BlockSize)
                {
                    this.finished.Add(~this.current);
                    this.inBlock = 0;
                }
            }
        }

        public uint[] GetCrc32()
        {
            var result = new List<uint>(this.finished);
            if (this.inBlock > 0)
            {
                result.Add(~this.current);
            }

            return result.ToArray();
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }

                table[n] = c;
            }

            return table;
        }
    }
}
