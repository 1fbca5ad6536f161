/*
 * Describes one module as a fixed record: a 16-bit length, a 24-character name, and 16-bit output
 * and input offsets, kept in that order for both binary directions and shown as a ModuleEntry
 * element. SlaveModuleList reads ModuleCount of these records back to back.
 */
using System;
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Common.Xml.Ldb
{
    public class ModuleEntry : IBinaryReadable, IBinaryWritable, IXmlWritable
    {
        public ushort ModuleEntryLength { get; set; }
        public String ModuleName { get; set; }
        public ushort OutputOffset { get; set; }
        public ushort InputOffset { get; set; }

        public void ReadBinary(BinaryReader reader)
        {
            ModuleEntryLength = reader.ReadUInt16();
            ModuleName = new string(reader.ReadChars(24));
            OutputOffset = reader.ReadUInt16();
            InputOffset = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(ModuleEntryLength);
            // The name must be exactly 24 characters long to keep the record layout. A shorter or
            // longer name shifts the offsets that follow it and every later entry.
            writer.Write(ModuleName.ToCharArray());
            writer.Write(OutputOffset);
            writer.Write(InputOffset);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ModuleEntry");
            SerializerHelper.WriteAttribute(writer, "ModuleEntryLength", ModuleEntryLength);
            SerializerHelper.WriteAttribute(writer, "ModuleName", ModuleName);
            SerializerHelper.WriteAttribute(writer, "OutputOffset", OutputOffset);
            SerializerHelper.WriteAttribute(writer, "InputOffset", InputOffset);
            writer.WriteEndElement();
        }
    }
}
