namespace BelneVel.CoreUtil.IO.Compression.Zlib
{
    using System;
    using System.IO;

    /// <summary>
    /// Running CRC-32 (polynomial 0xEDB88320, as in zlib). Blocks can be added by their data or,
    /// with <see cref="Combine"/>, by their own CRC and length.
    /// </summary>
    public class CRC32
    {
        private const uint Polynomial = 0xEDB88320u;
        private uint register = 0xFFFFFFFFu;

        /// <summary>
        /// The CRC of all data added so far.
        /// </summary>
        public int Crc32Result => unchecked((int)~this.register);

        /// <summary>
        /// Adds the rest of the stream and returns the CRC of all data added so far.
        /// </summary>
        public int GetCrc32(Stream input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            var buffer = new byte[8192];
            int count;
            while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    this.register = (this.register >> 8) ^ Misc.Crc32Builder.Table[(this.register ^ buffer[i]) & 0xFF];
                }
            }

            return this.Crc32Result;
        }

        /// <summary>
        /// Adds a block of the given length whose own CRC is <paramref name="crc"/>, as if its data
        /// had been added (zlib crc32_combine).
        /// </summary>
        public void Combine(int crc, int length)
        {
            if (length == 0)
            {
                return;
            }

            var even = new uint[32];
            var odd = new uint[32];
            uint crc1 = ~this.register;
            odd[0] = Polynomial;
            uint row = 1;
            for (int i = 1; i < 32; i++)
            {
                odd[i] = row;
                row <<= 1;
            }

            MatrixSquare(even, odd);
            MatrixSquare(odd, even);
            uint len = (uint)length;
            do
            {
                MatrixSquare(even, odd);
                if ((len & 1) == 1)
                {
                    crc1 = MatrixTimes(even, crc1);
                }

                len >>= 1;
                if (len == 0)
                {
                    break;
                }

                MatrixSquare(odd, even);
                if ((len & 1) == 1)
                {
                    crc1 = MatrixTimes(odd, crc1);
                }

                len >>= 1;
            }
            while (len != 0);

            this.register = ~(crc1 ^ unchecked((uint)crc));
        }

        private static uint MatrixTimes(uint[] matrix, uint vector)
        {
            uint sum = 0;
            int i = 0;
            while (vector != 0)
            {
                if ((vector & 1) == 1)
                {
                    sum ^= matrix[i];
                }

                vector >>= 1;
                i++;
            }

            return sum;
        }

        private static void MatrixSquare(uint[] square, uint[] matrix)
        {
            for (int i = 0; i < 32; i++)
            {
                square[i] = MatrixTimes(matrix, matrix[i]);
            }
        }
    }
}
