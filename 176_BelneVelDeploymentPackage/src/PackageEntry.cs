using System;
using System.IO;

namespace BelneVel.DeploymentPackage
{
    /// <summary>Contains information about a file inside the package.</summary>
    public class PackageEntry
    {
        /// <summary>Length of the fixed header.</summary>
        public const int FixedSize = sizeof(int) + sizeof(int) + sizeof(int);
        private int compressedSize;
        private int dosTime;
        private int fileSize;
        private string manifest = string.Empty;
        /// <summary>
        /// Stays -1 until the entry is read or written, so HeaderSize and Size are only meaningful
        /// after that.
        /// </summary>
        private int manifestLength = -1;
        private string name = string.Empty;
        private int nameLength = -1;

        /// <summary>Creates and initializes a new <see cref="PackageEntry"/> instance.</summary>
        public PackageEntry(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // Stamped with the current time; the DOS format keeps 2-second steps and years 1980 to
            // 2107.
            DateTime = DateTime.Now;
            Name = name;
        }

        /// <summary>Gets the size, in bytes, of the file after compression. 
        ///            Note that compression only updates the actual size of the file
        ///            according to the measure unit of the current file system (4K in NTFS)</summary>
        public int CompressedSize
        {
            get
            {
                return compressedSize;
            }

            internal set
            {
                uint bitsMask = uint.MaxValue;          // 4294967295 (decimal)
                if ((uint)value > bitsMask)
                    throw new ArgumentOutOfRangeException("value");

                compressedSize = value;
            }
        }

        /// <summary>File date stamp, in dos format.</summary>
        public DateTime DateTime
        {
            get
            {
                // Bits 0-4 hold seconds/2, 5-10 minutes, 11-15 hours, 16-20 day, 21-24 month,
                // 25-31 years since 1980.
                int seconds = 2 * (dosTime & 31);
                int minutes = (dosTime >> 5) & 63;
                int hours = (dosTime >> 11) & 31;
                int day = (dosTime >> 16) & 31;
                int month = (dosTime >> 21) & 15;
                int year = ((dosTime >> 25) & 127) + 1980;
                return new DateTime(year, month, day, hours, minutes, seconds);
            }

            internal set
            {
                // The lowest second bit is dropped: 14:30:10 and 14:30:11 both give a time part of
                // (14<<11)|(30<<5)|5 = 29637.
                DosTime =
                    ((value.Year - 1980 & 127) << 25)                  // year
                    | (value.Month << 21)                   // month
                    | (value.Day << 16)                     // day
                    | (value.Hour << 11)                    // hours
                    | (value.Minute << 5)                   // minutes
                    | (value.Second >> 1);                  // seconds
            }
        }

        /// <summary>Date stamp, in dos format.</summary>
        public int DosTime
        {
            get
            {
                return dosTime;
            }

            internal set
            {
                dosTime = value;
            }
        }

        /// <summary>Gets the size, in bytes, of the original file.</summary>
        public int FileSize
        {
            get
            {
                return fileSize;
            }

            internal set
            {
                uint bitsMask = uint.MaxValue;          // 4294967295 (decimal)
                if ((uint)value > bitsMask)
                    throw new ArgumentOutOfRangeException("value");

                fileSize = value;
            }
        }

        /// <summary>Associated external manifest</summary>
        public string Manifest
        {
            get
            {
                return manifest;
            }

            internal set
            {
                if (value == null || (uint)value.Length > UInt32.MaxValue)
                    throw new ArgumentOutOfRangeException("value");

                manifest = value;
            }
        }

        /// <summary>Gets the name of the file.</summary>
        public string Name
        {
            get
            {
                return name;
            }

            internal set
            {
                // Names are capped at 65535 characters; an empty name is ignored and the previous
                // one kept.
                if (value == null || value.Length > UInt16.MaxValue)
                    throw new ArgumentOutOfRangeException("value");

                if (value.Length != 0)
                {
                    name = value;
                }
            }
        }

        /// <summary>Gets the size on the disk.</summary>
        internal int HeaderSize
        {
            get
            {
                // Byte lengths as written, e.g. name "a.txt" takes 1 length byte + 5 = 6 and an
                // empty manifest takes 1, giving 12 + 6 + 1 = 19.
                return FixedSize + nameLength + manifestLength;
            }
        }

        /// <summary>Gets the size on the disk.</summary>
        internal int Size
        {
            get
            {
                // Adding the compressed data gives the distance to the next entry, which GetOffset
                // relies on.
                return FixedSize + nameLength + manifestLength + compressedSize;
            }
        }

        /// <summary>Initializes a <see cref="PackageEntry"/> instance 
        ///            from the source stream.</summary>
        /// <param name="reader">The source stream (positioned where the entry is).</param>
        internal static PackageEntry CreateFromStream(BinaryReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            var entry = new PackageEntry(string.Empty);
            int tempFileSize = reader.ReadInt32();
            // -1 in the first field marks an empty package; the entry keeps zero sizes and lengths
            // of -1.
            if (tempFileSize == -1)
            {
                // empty package
                return entry;
            }

            entry.FileSize = tempFileSize;
            entry.CompressedSize = reader.ReadInt32();
            entry.DosTime = reader.ReadInt32();

            // pass-off the stream length so we can calculate the header size.
            int startPos = (int)reader.BaseStream.Position;
            entry.Name = reader.ReadString();
            int endPos = (int)reader.BaseStream.Position;
            entry.nameLength = endPos - startPos;

            // pass-off the stream length so we can calculate the header size.
            startPos = (int)reader.BaseStream.Position;
            entry.Manifest = reader.ReadString();
            endPos = (int)reader.BaseStream.Position;
            entry.manifestLength = endPos - startPos;

            return entry;
        }

        /// <summary>Befor the method: writer.BaseStream.Position = header.EntryPointer</summary>
        internal int WriteToStream(BinaryWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            int currentPos = (int)writer.BaseStream.Position;
            writer.Write(FileSize);

            int dosTimePos = (int)writer.BaseStream.Position;
            writer.Write(CompressedSize);
            writer.Write(DosTime);

            int startPos = (int)writer.BaseStream.Position;
            writer.Write(Name);
            int endPos = (int)writer.BaseStream.Position;
            nameLength = endPos - startPos;

            startPos = (int)writer.BaseStream.Position;
            writer.Write(Manifest);
            endPos = (int)writer.BaseStream.Position;
            manifestLength = endPos - startPos;

            // This is the position of CompressedSize, not of DosTime.
            return dosTimePos;
        }
    }
}
