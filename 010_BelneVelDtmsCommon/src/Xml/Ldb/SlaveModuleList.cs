/*
 * Parses a module list header of a 16-bit length, output and input data lengths and a one-byte
 * count, followed by that many ModuleEntry records. It writes the same sequence back as binary or
 * as a SlaveModuleList element with ModuleEntry children. Because the count is a byte, a list read
 * this way holds at most 255 entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class SlaveModuleList : IBinaryReadable, IBinaryWritable, IXmlWritable
    {

        public ushort SlaveModuleListLength { get; set; }
        public byte OutputDataLength { get; set; }
        public byte InputDataLength { get; set; }
        public byte ModuleCount { get; set; }

        public List<ModuleEntry> ModuleEntries { get; set; }

        public void ReadBinary(BinaryReader reader)
        {
            // SlaveModuleListLength is kept and written back, but it does not limit the entries
            // read.
            SlaveModuleListLength = reader.ReadUInt16();
            OutputDataLength = reader.ReadByte();
            InputDataLength = reader.ReadByte();
            ModuleCount = reader.ReadByte();
            ModuleEntries = new List<ModuleEntry>();
            // A ModuleCount of 0 gives an empty list, not null.
            for (int i = 0; i < ModuleCount; i++)
            {
                var entry = new ModuleEntry();
                entry.ReadBinary(reader);
                ModuleEntries.Add(entry);
            }
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(SlaveModuleListLength);
            writer.Write(OutputDataLength);
            writer.Write(InputDataLength);
            // The stored count is written, not ModuleEntries.Count. After editing the list, keep
            // both equal, or ReadBinary will read back a different number of entries.
            writer.Write(ModuleCount);
            if (ModuleEntries != null)
            {
                foreach (var entry in ModuleEntries)
                {
                    entry.WriteBinary(writer);
                }
            }
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SlaveModuleList");
            SerializerHelper.WriteAttribute(writer, "SlaveModuleListLength", SlaveModuleListLength);
            SerializerHelper.WriteAttribute(writer, "OutputDataLength", OutputDataLength);
            SerializerHelper.WriteAttribute(writer, "InputDataLength", InputDataLength);
            SerializerHelper.WriteAttribute(writer, "ModuleCount", ModuleCount);
            if (ModuleEntries != null)
            {
                foreach (var entry in ModuleEntries)
                {
                    entry.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }
    }
}
