namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Text;

    /// <summary>
    /// Running CRC-32 (IEEE 802.3) over values fed one after another; <see cref="ActualCrc32"/> is the CRC of
    /// everything fed since the start value was set.
    /// </summary>
    public class Crc32Builder
    {
        internal static readonly uint[] Table = CreateTable();

        private uint register = 0xFFFFFFFF;

        public uint ActualCrc32 => ~this.register;

        /// <summary>
        /// Starts again; the CRC of no data is <paramref name="startValue"/>.
        /// </summary>
        public void NewCrc32(int startValue)
        {
            this.register = ~(uint)startValue;
        }

        /// <summary>
        /// Adds the four bytes of the value, least significant first.
        /// </summary>
        public void CalcCrc32(int value)
        {
            this.Add(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Adds the eight bytes of the value, least significant first.
        /// </summary>
        public void CalcCrc32(double value)
        {
            this.Add(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Adds the text's UTF-8 bytes.
        /// </summary>
        public static uint CalculateCrc32(byte[] data)
        {
            return CalculateCrc32(data, 0u, (uint)data.Length);
        }

        public static uint CalculateCrc32(byte[] data, uint offset, uint length)
        {
            var builder = new Crc32Builder();
            builder.Add(data, offset, length);
            return builder.ActualCrc32;
        }

        public void CalcCrc32(byte[] data, uint length)
        {
            this.Add(data, 0u, length);
        }

        public void CalcStringCrc32(string text)
        {
            this.Add(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        private void Add(byte[] data, uint offset, uint length)
        {
            for (var i = offset; i < offset + length; i++)
            {
                this.register = Table[(this.register ^ data[i]) & 0xFF] ^ (this.register >> 8);
            }
        }

        private void Add(byte[] data)
        {
            foreach (var b in data)
            {
                this.register = Table[(this.register ^ b) & 0xFF] ^ (this.register >> 8);
            }
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var value = i;
                for (var bit = 0; bit < 8; bit++)
                {
                    value = (value & 1) != 0 ? 0xEDB88320 ^ (value >> 1) : value >> 1;
                }

                table[i] = value;
            }

            return table;
        }
    }
}
