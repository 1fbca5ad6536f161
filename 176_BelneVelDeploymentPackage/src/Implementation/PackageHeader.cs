/*
 * Reads and writes the fixed header at the start of a package file, laid out as the Int32
 * signature, one method byte, the 16 id bytes, the Int16 entry count and the length-prefixed
 * manifest string. Read and Write both seek to position 0 first, so Size ends up as the byte
 * offset just past the header.
 */
using System;
using System.IO;

namespace BelneVel.DeploymentPackage.Implementation
{
    /// <summary>
    /// The header at the start of a package file: signature, compression method, id, number of
    /// entries and the package manifest.
    /// </summary>
    internal class PackageHeader
    {
        private const int Signature = 0x474B5042; // "BPKG"

        public PackageHeader(PackageCompressionMethod method, Guid id, string manifest)
        {
            Method = method;
            Id = id;
            // A null manifest becomes empty so that Write never passes null to
            // BinaryWriter.Write(string), which throws.
            MainManifest = manifest ?? string.Empty;
        }

        public PackageCompressionMethod Method { get; }

        public Guid Id { get; }

        public string MainManifest { get; }

        /// <summary>
        /// Settable because Write stores whatever count is set at that moment; as a short it holds
        /// at most 32767 entries.
        /// </summary>
        public short NumberOfFiles { get; set; }

        /// <summary>
        /// Bytes the header takes in the file; set when it is read or written.
        /// </summary>
        public int Size { get; private set; }

        public static PackageHeader Read(BinaryReader reader)
        {
            reader.BaseStream.Position = 0;
            if (reader.ReadInt32() != Signature)
                throw new InvalidDataException("The file is not a package.");

            var method = (PackageCompressionMethod)reader.ReadByte();
            // Any byte other than Store or Frame is rejected before the rest of the header is
            // read.
            if (method != PackageCompressionMethod.Store && method != PackageCompressionMethod.Frame)
                throw new NotSupportedException("Unknown package compression method " + (byte)method + ".");

            var id = new Guid(reader.ReadBytes(16));
            short numberOfFiles = reader.ReadInt16();
            var header = new PackageHeader(method, id, reader.ReadString()) { NumberOfFiles = numberOfFiles };
            // This equals the header length only because Read started at position 0.
            header.Size = (int)reader.BaseStream.Position;
            return header;
        }

        public void Write(BinaryWriter writer)
        {
            writer.BaseStream.Position = 0;
            writer.Write(Signature);
            writer.Write((byte)Method);
            writer.Write(Id.ToByteArray());
            writer.Write(NumberOfFiles);
            // BinaryWriter prefixes the string with its 7-bit encoded length, which ReadString
            // expects.
            writer.Write(MainManifest);
            writer.Flush();
            Size = (int)writer.BaseStream.Position;
        }
    }
}
