/*
 * Parses an uncompressed BMP into its file header, DIB header, palette and pixel rows. Callers can
 * then read and write single pixels, pad the image to a square, and write it back out. The
 * constructor reads the file header and picks the format from the DIB header's size byte. It then
 * reads the matching header and palette, copies the pixel block, and checks that the block covers
 * every row. Pixels of 1, 4 or 8 bits go through a palette index, and 24-bit pixels are stored as
 * blue, green, red bytes; row offsets use Stride, the row length rounded up to 4 bytes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace LanviTix.CellDiagram.UI.Common.Image
{
    public class SimpleBitmap
    {
        #region Private Fields

        /// <summary>
        /// -1 marks the stride as not yet computed, and Stride fills it in on first use.
        /// </summary>
        private int stride = -1;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Throws NotSupportedException for unsupported header versions or bit depths. Throws
        /// ArgumentException when the pixel block runs past the data or is too small for the stated
        /// dimensions.
        /// </summary>
        public SimpleBitmap(byte[] data)
        {
            var offset = 0;
            offset = ReadFileHeader(data, offset);
            // Each DIB header begins with its own size, and the first byte of that size tells the
            // versions apart. Any size other than 12 or 40 ends in the throwing default case.
            var headerType = Enum.IsDefined(typeof(BitmapHeaderType), data[offset])
                ? data[offset]
                : (byte)BitmapHeaderType.Unknown;
            HeaderType = (BitmapHeaderType)headerType;
            switch (HeaderType)
            {
                case BitmapHeaderType.BITMAPCOREHEADER:
                    ReadCoreFormat(data, offset);
                    // Core headers carry no image size, so the block size is derived from the
                    // rows: 20 pixels at 1 bit give 4-byte rows, so 8 rows need 32 bytes.
                    ReadPixel(data, (int)FileHeader.bfOffBits,
                                     RowLength(CoreHeader.bcWidth, CoreHeader.bcBitCount) * CoreHeader.bcHeight);
                    break;

                case BitmapHeaderType.BITMAPINFOHEADER:
                    ReadInfoFormat(data, offset);
                    // A zero image size is allowed for uncompressed info headers, so everything
                    // from the pixel offset to the end of the data is taken as pixel data.
                    if (InfoHeader.biSizeImage == 0)
                    {
                        var i = InfoHeader;
                        i.biSizeImage = (uint)(data.Length - FileHeader.bfOffBits);
                        InfoHeader = i;
                    }
                    ReadPixel(data, (int)FileHeader.bfOffBits, (int)InfoHeader.biSizeImage);
                    break;

                case BitmapHeaderType.BITMAPV2INFOHEADER:
                case BitmapHeaderType.BITMAPV3INFOHEADER:
                case BitmapHeaderType.BITMAPV4HEADER:
                case BitmapHeaderType.BITMAPV5HEADER:
                default:
                    throw new NotSupportedException("Not supported bitmap header version.");
            }
            ValidatePixelData();
        }

        /// <summary>
        /// The stream must be seekable, because it is rewound to the start and read for its full
        /// Length.
        /// </summary>
        public SimpleBitmap(Stream stream) : this(ConvertStreamToByteArray(stream))
        {
        }

        #endregion Public Constructors

        #region Private Constructors

        /// <summary>
        /// Deep copy used when no padding is needed: pixel and palette arrays are duplicated, so
        /// changing the copy leaves the source unchanged. A nonzero biSize decides whether the info
        /// header and palette or the core header and core palette are copied.
        /// </summary>
        private SimpleBitmap(SimpleBitmap source)
        {
            FileHeader = source.FileHeader;
            if (source.PixelData != null)
            {
                PixelData = source.PixelData.ToArray();
            }
            if (source.InfoHeader.biSize > 0)
            {
                InfoHeader = source.InfoHeader;
                if (source.Palette != null)
                {
                    Palette = source.Palette.ToArray();
                }
            }
            else
            {
                CoreHeader = source.CoreHeader;
                if (source.PaletteCore != null)
                {
                    PaletteCore = source.PaletteCore.ToArray();
                }
            }
        }

        /// <summary>
        /// Wraps already prepared pixel data; the palette and pixel arrays are kept as passed, not
        /// copied.
        /// </summary>
        private SimpleBitmap(BitmapFileHeader fileHeader, BitmapInfoHeader header, RgbQuad[] palette, byte[] reformatedBmp)
        {
            FileHeader = fileHeader;
            InfoHeader = header;
            Palette = palette;
            PixelData = reformatedBmp;
        }

        #endregion Private Constructors

        #region Public Enums

        /// <summary>
        /// Each value is a DIB header size in bytes, matching the size field that opens that header
        /// version.
        /// </summary>
        public enum BitmapHeaderType : byte
        {
            Unknown = 0,
            BITMAPCOREHEADER = 12,
            OS22XBITMAPHEADER = 64,
            BITMAPINFOHEADER = 40,
            BITMAPV2INFOHEADER = 52,
            BITMAPV3INFOHEADER = 56,
            BITMAPV4HEADER = 108,
            BITMAPV5HEADER = 124
        }

        #endregion Public Enums

        #region Public Properties

        /// <summary>
        /// BitCount, Width and Height prefer the info header, fall back to the core header, and
        /// return -1 when neither was read.
        /// </summary>
        public int BitCount
        {
            get
            {
                if (InfoHeader.biSize > 0)
                {
                    return InfoHeader.biBitCount;
                }
                if (CoreHeader.bcSize > 0)
                {
                    return CoreHeader.bcBitCount;
                }
                return -1;
            }
        }

        public BitMapCoreHeader CoreHeader { get; private set; }

        public BitmapFileHeader FileHeader { get; private set; }

        public BitmapHeaderType HeaderType { get; private set; }

        public int Height
        {
            get
            {
                if (InfoHeader.biSize > 0)
                {
                    // A negative height marks a top-down bitmap; only the magnitude is reported,
                    // while rows are still addressed in stored order.
                    return InfoHeader.biHeight < 0 ? -InfoHeader.biHeight : InfoHeader.biHeight;
                }
                if (CoreHeader.bcSize > 0)
                {
                    return CoreHeader.bcHeight;
                }
                return -1;
            }
        }

        public BitmapInfoHeader InfoHeader { get; private set; }

        public RgbQuad[] Palette { get; private set; }

        public RgbTriple[] PaletteCore { get; private set; }

        public byte[] PixelData { get; private set; }

        public int Stride
        {
            get
            {
                if (stride == -1)
                {
                    stride = RowLength(Width, BitCount);
                }
                return stride;
            }
        }

        public int Width
        {
            get
            {
                if (InfoHeader.biSize > 0)
                {
                    return InfoHeader.biWidth;
                }
                if (CoreHeader.bcSize > 0)
                {
                    return CoreHeader.bcWidth;
                }
                return -1;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns null instead of throwing when the signature is missing, so callers can fall back
        /// to another decoder.
        /// </summary>
        public static SimpleBitmap ConverFromByteArray(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            return IsBitmapFormat(data) ? new SimpleBitmap(data) : null;
        }

        /// <summary>
        /// Requires at least 12 bytes and the two-byte BMP file signature at the start.
        /// </summary>
        public static bool IsBitmapFormat(byte[] data)
        {
            return data.Length >= 12 && data[0] == 0x42 && data[1] == 0x4D;
        }

        public static SimpleBitmap ParseFromHexBinary(string value)
        {
            return new SimpleBitmap(StructureConverter.ParseHexBinary(value));
        }

        /// <summary>
        /// Rows are padded to a multiple of 32 bits. Width 10 at 24 bits is 240 bits, rounded up to
        /// 256, so 32 bytes; width 3 at 1 bit is 3 bits, rounded to 32, so 4 bytes.
        /// </summary>
        public static int RowLength(int width, int bitCount)
        {
            return (((ushort)width * (ushort)bitCount + 31) & ~31) >> 3;
        }

        /// <summary>
        /// y is a stored row index. For 8 bits or fewer the pixel's palette index is looked up, and
        /// an index beyond the palette gives Color.Transparent.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (x < 0 || x > Width)
            {
                throw new ArgumentOutOfRangeException(nameof(x));
            }
            if (y < 0 || y > Height)
            {
                throw new ArgumentOutOfRangeException(nameof(y));
            }
            if (BitCount <= 8)
            {
                var colorIndex = GetColorIndex(x, Stride * y, BitCount);
                if (Palette.Any() && Palette.Length > colorIndex)
                {
                    var color = Palette[colorIndex];
                    return color.ToColor();
                }
                return Color.Transparent;
            }
            return GetColor(x, Stride * y, BitCount);
        }

        /// <summary>
        /// For palette formats only the palette is searched, so a palette color counts even if no
        /// pixel uses it. For 24 bits every pixel is scanned until one matches.
        /// </summary>
        public bool IsColorDefined(Color color)
        {
            return BitCount <= 8 ? FindColorIndex(color) > -1 : FindColor(color);
        }

        public void Save(string path)
        {
            using var fileStream = File.Create(path);
            Save(fileStream);
            fileStream.Close();
        }

        /// <summary>
        /// Writes the file header unchanged, then the DIB header, the palette for 8 bits or fewer,
        /// and the pixel block. Only core and info header types can be written.
        /// </summary>
        public void Save(Stream stream)
        {
            StructureConverter.Write(FileHeader, stream);
            switch (HeaderType)
            {
                case BitmapHeaderType.BITMAPCOREHEADER:
                    WriteCoreFormat(stream);
                    WritePixel(stream);
                    break;

                case BitmapHeaderType.BITMAPINFOHEADER:
                    WriteInfoFormat(stream);
                    WritePixel(stream);
                    break;

                default:
                    throw new NotSupportedException("Not supported bitmap header version.");
            }
        }

        /// <summary>
        /// For palette formats the color is stored as the index of its first palette match; 24-bit
        /// pixels store the color's blue, green and red bytes.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || x > Width)
            {
                throw new ArgumentOutOfRangeException(nameof(x));
            }
            if (y < 0 || y > Height)
            {
                throw new ArgumentOutOfRangeException(nameof(y));
            }
            if (BitCount <= 8)
            {
                var colorIndex = FindColorIndex(color);
                SetColorIndex(colorIndex, x, Stride * y, BitCount);
            }
            else
            {
                SetColor(color, x, Stride * y, BitCount);
            }
        }

        /// <summary>
        /// Pads the shorter side with fillColor, keeping the original centered. When the sides are
        /// already equal it returns an independent copy.
        /// </summary>
        public SimpleBitmap TransformToSquare(Color fillColor)
        {
            if (Width == Height)
            {
                return new SimpleBitmap(this);
            }
            var palette = Palette?.ToArray();
            var newInfoHeader = InfoHeader;
            if (Width > Height)
            {
                return CreateBitmapIfWidthHigherAsHeight(fillColor, palette, newInfoHeader);
            }
            // Taller than wide: each row is rebuilt at width Height, with pixels shifted right by
            // half the difference. For width 10 and height 16, half is 3: columns 0-2 and 13-15
            // are filled, and columns 3-12 take source columns 0-9.
            var newPixelData = new byte[RowLength(Height, BitCount) * Height];
            newInfoHeader.biWidth = newInfoHeader.biHeight;
            newInfoHeader.biSizeImage = (uint)newPixelData.Length;
            var result = new SimpleBitmap(FileHeader, newInfoHeader, palette, newPixelData);
            var diff = Height - Width;
            var half = diff >> 1;
            for (var i = 0; i < Height; ++i)
            {
                for (var x = 0; x < Height; ++x)
                {
                    if (x < half || x >= Width + half)
                    {
                        result.SetPixel(x, i, fillColor);
                    }
                    else
                    {
                        var srcPix = GetPixel(x - half, i);
                        result.SetPixel(x, i, srcPix);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Wider than tall: the row length stays the same, so the pixel block is copied in one
        /// piece, shifted down by halfDiff rows. The rows above and below are then filled. For
        /// width 16 and height 10, rows 0-2 and 13-15 are filled. With height 9 the odd diff of 7
        /// gives 3 filled rows before and 4 after.
        /// </summary>
        private SimpleBitmap CreateBitmapIfWidthHigherAsHeight(Color fillColor, RgbQuad[] palette, BitmapInfoHeader header)
        {
            var diff = Width - Height;
            var halfDiff = diff >> 1;
            var bottomFill = diff - halfDiff;
            var newPixelData = new byte[Stride * Width];
            Array.Copy(PixelData, 0, newPixelData, halfDiff * Stride, PixelData.Length);
            header.biHeight = header.biWidth;
            header.biSizeImage = (uint)newPixelData.Length;
            var result = new SimpleBitmap(FileHeader, header, palette, newPixelData);
            for (var i = 0; i < halfDiff; ++i)
            {
                for (var x = 0; x < Width; ++x)
                {
                    result.SetPixel(x, i, fillColor);
                }
            }
            for (var i = Width - bottomFill; i < Width; ++i)
            {
                for (var x = 0; x < Width; ++x)
                {
                    result.SetPixel(x, i, fillColor);
                }
            }

            return result;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// ReadBytes returns raw bytes, so the encoding argument has no effect on the result.
        /// </summary>
        private static byte[] ConvertStreamToByteArray(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            var reader = new BinaryReader(stream, Encoding.UTF8);
            return reader.ReadBytes((int)stream.Length);
        }

        private bool FindColor(Color color)
        {
            for (var y = 0; y < Height; y++)
            {
                for (var x = 0; x < Width; x++)
                {
                    var srcColor = GetPixel(x, y);
                    if (color == srcColor)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private int FindColorIndex(Color color)
        {
            for (var i = 0; i < Palette.Length; ++i)
            {
                if (Palette[i].ToColor() == color)
                {
                    return i;
                }
            }

            return -1;
        }

        private Color GetColor(int x, int rowOffsetY, int bitCount)
        {
            if (bitCount == 24)
            {
                // 24-bit pixels take three bytes in blue, green, red order, so x = 5 starts 15
                // bytes into the row.
                var offset = x * 3 + rowOffsetY;
                return Color.FromArgb(PixelData[offset + 2], PixelData[offset + 1], PixelData[offset]);
            }
            throw new NotSupportedException();
        }

        private int GetColorIndex(int x, int rowOffsetY, int bitCount)
        {
            int colorIndex;
            switch (bitCount)
            {
                case 1:
                    // In 1-bit data the leftmost pixel is the byte's highest bit, so x = 10 reads
                    // byte 1 of the row with mask 0x80 >> 2 = 0x20.
                    colorIndex = (PixelData[(x >> 3) + rowOffsetY] & (0x80 >> (x & 0x7))) != 0 ? 1 : 0;
                    break;

                case 4:
                    var pixel = PixelData[(x >> 1) + rowOffsetY];
                    // Two pixels share each byte, with the even column in the high nibble, so x =
                    // 7 reads the low nibble of byte 3.
                    colorIndex = (x & 1) == 0 ? pixel >> 4 : pixel & 0xF;
                    break;

                case 8:
                    colorIndex = PixelData[x + rowOffsetY];
                    break;

                default:
                    throw new NotSupportedException();
            }
            return colorIndex;
        }

        /// <summary>
        /// Core palettes always hold 2^bitCount three-byte entries, and none is read above 8 bits.
        /// Returns the offset just past the palette.
        /// </summary>
        private int ReadCoreFormat(byte[] data, int offset)
        {
            CoreHeader = StructureConverter.Read<BitMapCoreHeader>(data, ref offset);
            if (CoreHeader.bcBitCount <= 8)
            {
                var colors = 1 << CoreHeader.bcBitCount;
                PaletteCore = StructureConverter.ReadArray<RgbTriple>(data, colors, ref offset);
            }
            return offset;
        }

        private int ReadFileHeader(byte[] data, int offset)
        {
            // The file header is read from the start of the data; the offset then advances by its
            // marshaled size to reach the DIB header.
            FileHeader = StructureConverter.Read<BitmapFileHeader>(data);
            offset += Marshal.SizeOf(FileHeader);
            return offset;
        }

        private int ReadInfoFormat(byte[] data, int offset)
        {
            InfoHeader = StructureConverter.Read<BitmapInfoHeader>(data, ref offset);
            if (InfoHeader.biBitCount <= 8)
            {
                // The palette has 2^bitCount entries unless biClrUsed names a smaller count of at
                // least 2. An 8-bit image with biClrUsed 16 reads 16 entries, while 0 or 1 keeps
                // all 256.
                var colors = 1 << InfoHeader.biBitCount;
                if (InfoHeader.biClrUsed > 1 && InfoHeader.biClrUsed < colors)
                {
                    colors = (int)InfoHeader.biClrUsed;
                }

                Palette = StructureConverter.ReadArray<RgbQuad>(data, colors, ref offset);
            }
            else if (InfoHeader.biBitCount == 24)
            {
                // http://support.microsoft.com/kb/q315921/
                if (InfoHeader.biClrUsed > 0)
                {
                    Palette = StructureConverter.ReadArray<RgbQuad>(data, (int)InfoHeader.biClrUsed, ref offset);
                }
                // no quads for 24-bit, windows bmp
            }
            else
            {
                // Any bit depth above 8 other than 24 is rejected.
                throw new NotSupportedException("Only Bitsize <= 8 is implemented!");
            }

            return offset;
        }

        private int ReadPixel(byte[] data, int offset, int sizeImage)
        {
            // The pixel block must lie wholly inside the data. Comparing against data.Length -
            // offset avoids overflow from adding offset and size.
            if (offset < 0 || sizeImage < 0 || offset > data.Length || sizeImage > data.Length - offset)
            {
                throw new ArgumentException("Pixel data exceeds the bitmap data.", nameof(data));
            }
            PixelData = new byte[sizeImage];
            Array.Copy(data, offset, PixelData, 0, sizeImage);
            return offset + sizeImage;
        }

        private void ValidatePixelData()
        {
            // Every row at the computed stride must fit in the pixel block, and the product is
            // taken as long so large dimensions cannot overflow. Width 10 at 24 bits with height 5
            // needs 160 bytes.
            if (Width < 0 || (long)Stride * Height > PixelData.Length)
            {
                throw new ArgumentException("Bitmap dimensions exceed the pixel data.");
            }
        }

        private void SetColor(Color color, int x, int rowOffsetY, int bitCount)
        {
            if (bitCount == 24)
            {
                var offset = x * 3 + rowOffsetY;
                PixelData[offset] = color.B;
                PixelData[offset + 1] = color.G;
                PixelData[offset + 2] = color.R;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Only the bits of the addressed pixel change, and neighbours in the same byte keep their
        /// values. 1-bit data uses just the lowest bit of the index.
        /// </summary>
        private void SetColorIndex(int colorIndex, int x, int rowOffsetY, int bitCount)
        {
            switch (bitCount)
            {
                case 1:
                    if ((colorIndex & 0x1) == 0)
                    {
                        PixelData[(x >> 3) + rowOffsetY] &= (byte)~(0x80 >> (x & 0x7)); //we are at x%8 and set it from left to right
                    }
                    else
                    {
                        PixelData[(x >> 3) + rowOffsetY] |= (byte)(0x80 >> (x & 0x7)); //we are at x%8 and set it from left to right
                    }
                    break;

                case 4:
                    if ((x & 1) == 0)
                    {
                        PixelData[(x >> 1) + rowOffsetY] &= 0x0F; //clear upper 4bit
                        PixelData[(x >> 1) + rowOffsetY] |= (byte)(colorIndex << 4); //set upper 4bit
                    }
                    else
                    {
                        PixelData[(x >> 1) + rowOffsetY] &= 0xF0; //clear lower 4bit
                        PixelData[(x >> 1) + rowOffsetY] |= (byte)(colorIndex & 0xF); //set lower 4bit
                    }
                    break;

                case 8:
                    PixelData[x + rowOffsetY] = (byte)colorIndex;
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        private int WriteCoreFormat(Stream stream)
        {
            var writtenBytes = StructureConverter.Write(CoreHeader, stream);
            var writtenBytesPalette = 0;
            if (CoreHeader.bcBitCount <= 8)
            {
                writtenBytesPalette = StructureConverter.WriteArray(PaletteCore, stream);
            }
            return writtenBytes + writtenBytesPalette;
        }

        private int WriteInfoFormat(Stream stream)
        {
            var writtenBytes = StructureConverter.Write(InfoHeader, stream);
            var writtenBytesPalette = 0;
            if (InfoHeader.biBitCount <= 8)
            {
                writtenBytesPalette = StructureConverter.WriteArray(Palette, stream);
            }
            return writtenBytes + writtenBytesPalette;
        }

        private int WritePixel(Stream stream)
        {
            return StructureConverter.WriteArray(PixelData, stream);
        }

        #endregion Private Methods
    }
}
