using System;
using System.Text;

namespace BelneVel.Dtms.Common.DataTypes
{
    /// <summary>
    /// A 128-bit value kept as its 16 bytes in stream order.
    /// </summary>
    public class UInt128
    {
        private readonly byte[] bytes = new byte[16];

        public UInt128()
        {
        }

        /// <summary>
        /// Takes up to 16 bytes; a shorter array leaves the remaining bytes zero.
        /// </summary>
        public UInt128(byte[] value)
        {
            if (value == null) throw new ArgumentNullException("value");
            Array.Copy(value, this.bytes, Math.Min(value.Length, this.bytes.Length));
        }

        public byte[] ToByteArray()
        {
            return (byte[])this.bytes.Clone();
        }

        /// <summary>
        /// The 32 hexadecimal digits of the bytes in stream order.
        /// </summary>
        public override string ToString()
        {
            var hexDigits = new StringBuilder(32);
            foreach (var b in this.bytes)
            {
                hexDigits.Append(b.ToString("X2"));
            }

            return hexDigits.ToString();
        }
    }
}
