using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    /// <summary>
    /// Reads and writes the packed bitmap structures as the bytes they occupy in a file.
    /// </summary>
    public static class StructureConverter
    {
        /// <summary>
        /// Turns a hex string (two digits per byte, white space ignored) into bytes.
        /// </summary>
        public static byte[] ParseHexBinary(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var digits = string.Concat(value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            if (digits.Length % 2 != 0)
            {
                throw new FormatException("A hex binary value needs two digits per byte.");
            }

            var result = new byte[digits.Length / 2];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = byte.Parse(digits.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return result;
        }

        /// <summary>Reads a structure from the start of the data.</summary>
        public static T Read<T>(byte[] data) where T : struct
        {
            var offset = 0;
            return Read<T>(data, ref offset);
        }

        /// <summary>Reads a structure at the offset and moves the offset behind it.</summary>
        public static T Read<T>(byte[] data, ref int offset) where T : struct
        {
            var size = Marshal.SizeOf(typeof(T));
            if (data == null || offset < 0 || offset + size > data.Length)
            {
                throw new NotSupportedException("The data ends before the structure " + typeof(T).Name + ".");
            }

            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                var result = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + offset, typeof(T));
                offset += size;
                return result;
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>Reads count structures in a row at the offset and moves the offset behind them.</summary>
        public static T[] ReadArray<T>(byte[] data, int count, ref int offset) where T : struct
        {
            var result = new T[Math.Max(0, count)];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = Read<T>(data, ref offset);
            }

            return result;
        }

        /// <summary>Writes the structure's bytes and returns how many were written.</summary>
        public static int Write<T>(T value, Stream stream) where T : struct
        {
            var bytes = ToBytes(value);
            stream.Write(bytes, 0, bytes.Length);
            return bytes.Length;
        }

        /// <summary>Writes the structures one after the other and returns how many bytes were written.</summary>
        public static int WriteArray<T>(T[] values, Stream stream) where T : struct
        {
            if (values == null)
            {
                return 0;
            }

            var written = 0;
            foreach (var value in values)
            {
                written += Write(value, stream);
            }

            return written;
        }

        /// <summary>Writes the bytes as they are and returns their number.</summary>
        public static int WriteArray(byte[] values, Stream stream)
        {
            if (values == null)
            {
                return 0;
            }

            stream.Write(values, 0, values.Length);
            return values.Length;
        }

        private static byte[] ToBytes<T>(T value) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf(typeof(T))];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }

            return bytes;
        }
    }
}
