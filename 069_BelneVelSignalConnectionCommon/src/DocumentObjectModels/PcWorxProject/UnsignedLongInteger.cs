using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// Represents a simple class to serialize/deserialize UUIDs.
    /// </summary>
    [System.CLSCompliant(false)]
    public class UnsignedLongInteger
    {
        /// <summary>
        /// Length is fixed per instance. Every operator keeps it, so results wrap silently on
        /// overflow instead of growing.
        /// </summary>
        private int length;
        /// <summary>
        /// Big-endian: data[0] holds the most significant byte, which the loops in the operators
        /// rely on.
        /// </summary>
        private byte[] data;
        
        /// <summary>
        /// Returns true if the specified UInt is zero, false otherwise.
        /// </summary>
        public static bool IsZero(UnsignedLongInteger value)
        {
            // A zero-length value counts as zero.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            
            int length = value.length;
            byte[] data = value.data;
            
            for (int ii = 0; ii < length; ii++)
            {
                if (data[ii] != 0)
                {
                    return false;
                }
            }
            
            return true;
        }
        
        public UnsignedLongInteger()
        {
            // 16 bytes by default, which is 128 bits.
            this.length = 16;
            this.data = new byte[this.length];
        }

        public UnsignedLongInteger(UnsignedLongInteger copyFrom)
            : this(copyFrom.data)
        {
        }
        /// <summary>
        /// Rounds bitSize up to whole bytes, e.g. 12 becomes 16 and so 2 bytes. Zero gives an empty
        /// value.
        /// </summary>
        public UnsignedLongInteger(int bitSize)
        {
            if ((bitSize & 7) != 0)
            {
                bitSize += 8-(bitSize & 7);
            }
            
            this.length = bitSize >> 3;
            this.data = new byte[this.length];
        }
        
        /// <summary>
        /// Copies the input so that later changes to the caller's array cannot alter this value.
        /// </summary>
        public UnsignedLongInteger(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            this.length = data.Length;
            this.data = new byte[this.length];
            data.CopyTo(this.data, 0);
        }
        /// <summary>
        /// Guid.ToByteArray uses the Guid's own field order, so the digits produced reflect that
        /// ordering rather than the textual Guid form.
        /// </summary>
        public UnsignedLongInteger(Guid data)
        {
            this.length = 16;
            this.data = data.ToByteArray();
        }

        #region Public Methods

        /// <summary>
        /// Converts the object to a byte array.
        /// </summary>
        public byte[] ToByteArray()
        {
            byte[] bytes = new byte[this.length];
            this.data.CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>
        /// Converts the string representation of an 128 bit unsigned long position notation number.
        /// </summary>
        /// <param name="bitSize">UInt u bits size. Must be a multiple of 8</param>
        /// <param name="value">The 128 bit unsigned long value to parse.</param>
        public static UnsignedLongInteger Parse(int bitSize, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }


            UnsignedLongInteger uInt = new UnsignedLongInteger(bitSize);

            char[] digits = value.ToCharArray();

            foreach (char character in digits)
            {
                if (character < '0' || character > '9')
                {
                    throw new ArgumentException("Invalid data format.");
                }

                // Horner step: "42" gives 0*10+4 = 4, then 4*10+2 = 42.
                uInt = (uInt * 10) + (uint)(character - '0');
            }

            return uInt;
        }
        
        /// <summary>
        /// Converts the read data of an element to a System.Guid object.
        /// </summary>
        /// <returns>A System.Guid object containing the value of the binary object.</returns>
        public Guid ToGuid()
        {
            // Guid(byte[]) requires exactly 16 bytes, so any other length throws here.
            return new Guid(this.data);
        }
        
        public override string ToString()
        {
            // Works on a copy so this instance is not changed, although the division already
            // returns new objects.
            UnsignedLongInteger u0 = new UnsignedLongInteger(this);

            if (IsZero(u0))
            {
                return "0";
            }

            StringBuilder buffer = new StringBuilder();

            // Peels off the lowest digit on each pass and prepends it; 42 gives 2, then 4, so
            // "42".
            for (; !IsZero(u0); u0 /= 10)
            {
                var digit = u0 % 10;
                buffer.Insert(0, digit);
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Divides this object by a 32 bit unsigned long integer.
        /// </summary>
        /// <param name="value">Value to divide by. Must not be zero.</param>
        /// <returns>The quotient of division.</returns>
        public UnsignedLongInteger Divide(uint value)
        {
            return this / value;
        }
        
        /// <summary>
        /// Divides the first value by the second.
        /// </summary>
        public static UnsignedLongInteger operator /(UnsignedLongInteger value1, uint value2)
        {
            if (value1 == null)
            {
                throw new ArgumentNullException("value1");
            }

            int length = value1.length;
            byte[] data = value1.data;
            byte[] result = new byte[length];

            uint temp = 0;

            for (int ii = 0; ii < length; ii++)
            {
                // temp stays below value2 * 256 here, which can overflow uint when value2 exceeds
                // 2^24.
                temp <<= 8;
                temp += data[ii];
                result[ii] = (byte)(temp/value2);
                temp %= value2;
            }
        
            return new UnsignedLongInteger(result);
        }

        /// <summary>
        /// Computes the modulus of a value.
        /// </summary>
        /// <param name="value">Value to divide by. Must not be zero.</param>
        /// <returns>The remainder of division.</returns>
        public uint Modulus(uint value)
        {
            return this % value;
        }

        /// <summary>
        /// Computes the modulus of a value.
        /// </summary>
        public static uint operator %(UnsignedLongInteger value1, uint value2)
        {
            if (value1 == null)
            {
                throw new ArgumentNullException("value1");
            }

            int length = value1.length;
            byte[] data = value1.data;
            uint temp = 0;

            for (int ii = 0; ii < length; ii++)
            {
                temp <<= 8;
                temp += data[ii];
                temp %= value2;
            }
            
            return temp;
        }
        
        /// <summary>
        /// Adds a unsigned 32 bit integer to a unsigned 128 bit integer.
        /// </summary>
        /// <param name="value">The value to add.</param>
        /// <returns>The sum.</returns>
        public UnsignedLongInteger Add(uint value)
        {
            return this + value;
        }
        
        /// <summary>
        /// Adds the second value to the first.
        /// </summary>
        public static UnsignedLongInteger operator +(UnsignedLongInteger value1, uint value2)
        {
            if (value1 == null)
            {
                throw new ArgumentNullException("value1");
            }

            int length = value1.length;
            byte[] result = new byte[length];
            byte[] data = value1.data;

            for (int ii = length - 1; ii >= 0; ii--)
            {
                uint temp = data[ii] + (value2 & 0xFF);
                result[ii] = (byte)temp;
                value2 >>= 8;
                // Carry bit joins what is left of value2, e.g. 0xFF + 0x01 stores 0x00 and carries
                // 1.
                value2 += temp >> 8;
            }
            
            return new UnsignedLongInteger(result);
        }
        
        /// <summary>
        /// Multiplies this object by an 8 bit unsigned integer.
        /// </summary>
        /// <param name="value">Value to multiply by.</param>
        public UnsignedLongInteger Multiply(byte value)
        {
            return this * value;
        }

        /// <summary>
        /// Multiplies the first value by the second.
        /// </summary>
        public static UnsignedLongInteger operator *(UnsignedLongInteger value1, byte value2)
        {
            if (value1 == null)
            {
                throw new ArgumentNullException("value1");
            }

            int length = value1.length;
            byte[] result = new byte[length];
            byte[] data = value1.data;
            uint carry = 0;

            for (int ii = length - 1; ii >= 0; ii-- )
            {
                uint temp = (data[ii] * (uint)value2) + carry;
                result[ii] = (byte)temp;
                carry = temp >> 8;
            }

            return new UnsignedLongInteger(result);
        }
        
        /// <summary>
        /// Converts the value to a 32 bit unsigned integer.
        /// </summary>
        public uint ToUInt()
        {
            int length = this.length;
            int start = Math.Max(0, this.length - 4);
            byte[] data = this.data;

            for (int ii = 0; ii < start; ii++)
            {
                if(data[ii] != 0)
                {
                    throw new OverflowException();
                }   
            }

            uint value = 0;

            for(int ii = start; ii < length; ii++)
            {
                value <<= 8;
                value += data[ii];
            }
            
            return value;
        }

        #endregion
        
    }
}
