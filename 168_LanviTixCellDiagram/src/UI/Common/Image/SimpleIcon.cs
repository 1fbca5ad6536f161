using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    /// <summary>
    /// Icon file (.ico) built from bitmaps; pixels of an entry's background color become
    /// transparent.
    /// </summary>
    public class SimpleIcon
    {
        private readonly List<KeyValuePair<SimpleBitmap, Color>> entries = new List<KeyValuePair<SimpleBitmap, Color>>();

        /// <summary>
        /// Adds the bitmap as one image of the icon; pixels of the background color are masked out.
        /// </summary>
        public void AddEntry(SimpleBitmap bitmap, Color background)
        {
            entries.Add(new KeyValuePair<SimpleBitmap, Color>(bitmap, background));
        }

        /// <summary>
        /// Writes the icon directory and each image as a 32-bit device independent bitmap with its
        /// transparency mask.
        /// </summary>
        public void Save(Stream stream)
        {
            var images = new List<byte[]>();
            foreach (var entry in entries)
            {
                images.Add(CreateImage(entry.Key, entry.Value));
            }

            var writer = new BinaryWriter(stream);
            writer.Write((ushort)0);
            writer.Write((ushort)1);
            writer.Write((ushort)entries.Count);

            var offset = 6 + 16 * entries.Count;
            for (var i = 0; i < entries.Count; i++)
            {
                var bitmap = entries[i].Key;
                writer.Write((byte)(bitmap.Width >= 256 ? 0 : bitmap.Width));
                writer.Write((byte)(bitmap.Height >= 256 ? 0 : bitmap.Height));
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((ushort)1);
                writer.Write((ushort)32);
                writer.Write(images[i].Length);
                writer.Write(offset);
                offset += images[i].Length;
            }

            foreach (var image in images)
            {
                writer.Write(image);
            }

            writer.Flush();
        }

        private static byte[] CreateImage(SimpleBitmap bitmap, Color background)
        {
            var width = bitmap.Width;
            var height = bitmap.Height;
            var maskStride = ((width + 31) / 32) * 4;
            var mask = new byte[maskStride * height];

            using var memory = new MemoryStream();
            var header = new BitmapInfoHeader
            {
                biSize = 40,
                biWidth = width,
                biHeight = height * 2,
                biPlanes = 1,
                biBitCount = 32,
                biSizeImage = (uint)(width * height * 4 + mask.Length)
            };
            StructureConverter.Write(header, memory);

            // The bitmap's pixel rows are already stored bottom-up, as an icon image wants them.
            for (var row = 0; row < height; row++)
            {
                for (var x = 0; x < width; x++)
                {
                    var color = bitmap.GetPixel(x, row);
                    var transparent = color.R == background.R && color.G == background.G && color.B == background.B;
                    memory.WriteByte(color.B);
                    memory.WriteByte(color.G);
                    memory.WriteByte(color.R);
                    memory.WriteByte(transparent ? (byte)0 : (byte)0xFF);
                    if (transparent)
                    {
                        mask[row * maskStride + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }

            memory.Write(mask, 0, mask.Length);
            return memory.ToArray();
        }
    }
}
