/*
 * Models a binary file built from id-tagged blocks and the fixed-layout records inside them. Each
 * field is read and written with BinaryReader and BinaryWriter in declaration order, so multi-byte
 * fields are little-endian. LdbFile drives reading: it reads the next id byte, steps back one
 * byte, and lets the matching block class read its whole record, including that id. SystemBlock
 * reads its sub-blocks in a fixed sequence after its own header. Each type can also be written as
 * XML, but none here reads XML back, and stored lengths are never recomputed on write.
 */
using BelneVel.Dtms.Common.Interfaces;
using System;
using System.IO;
using System.Xml;
namespace BelneVel.Dtms.Common.Xml.Ldb {
    
/// <summary>
/// A five-byte record: an id byte, then version and length as 16-bit values. BlockLength is kept as
/// read and does not control any further reading.
/// </summary>
public class SubscriberInfoBlock : IBinaryReadable, IBinaryWritable, IXmlWritable {


		public byte BlockId {
			get;
			set;
		}



		public ushort BlockVersion {
			get;
			set;
		}



		public ushort BlockLength {
			get;
			set;
		}

		public void ReadBinary(BinaryReader reader) {
			this.BlockId = reader.ReadByte();
			this.BlockVersion = reader.ReadUInt16();
			this.BlockLength = reader.ReadUInt16();
		}

		public void WriteBinary(BinaryWriter writer) {
			writer.Write(this.BlockId);
			writer.Write(this.BlockVersion);
			writer.Write(this.BlockLength);
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("SubscriberInfoBlock");
			SerializerHelper.WriteAttribute(writer, "BlockId", this.BlockId);
			SerializerHelper.WriteAttribute(writer, "BlockVersion", this.BlockVersion);
			SerializerHelper.WriteAttribute(writer, "BlockLength", this.BlockLength);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Same five-byte layout as SubscriberInfoBlock, written to XML under its own element name.
	/// </summary>
	public class V1InfoBlock : IBinaryReadable, IBinaryWritable, IXmlWritable {


		public byte BlockId {
			get;
			set;
		}



		public ushort BlockVersion {
			get;
			set;
		}



		public ushort BlockLength {
			get;
			set;
		}

		public void ReadBinary(BinaryReader reader) {
			this.BlockId = reader.ReadByte();
			this.BlockVersion = reader.ReadUInt16();
			this.BlockLength = reader.ReadUInt16();
		}

		public void WriteBinary(BinaryWriter writer) {
			writer.Write(this.BlockId);
			writer.Write(this.BlockVersion);
			writer.Write(this.BlockLength);
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("V1InfoBlock");
			SerializerHelper.WriteAttribute(writer, "BlockId", this.BlockId);
			SerializerHelper.WriteAttribute(writer, "BlockVersion", this.BlockVersion);
			SerializerHelper.WriteAttribute(writer, "BlockLength", this.BlockLength);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Top-level container with one slot per block kind; reading fills whichever blocks appear in
	/// the stream.
	/// </summary>
	public class LdbFile : IBinaryReadable, IBinaryWritable, IXmlWritable {


		public VersionBlock VersionBlock {
			get;
			set;
		}



		public SystemBlock SystemBlock {
			get;
			set;
		}



		public DPBlock DPBlock {
			get;
			set;
		}



		public FMSBlock FMSBlock {
			get;
			set;
		}



		public EndBlock EndBlock {
			get;
			set;
		}

		public void ReadBinary(BinaryReader reader) {
			// The loop needs a seekable stream with a known Length, and it runs until the position
			// lands exactly on that length.
			while (reader.BaseStream.Position != reader.BaseStream.Length) {
				// Step back to compare
				var nextBlockId = reader.ReadByte();
				// A repeated id replaces the block read earlier for that kind, and blocks may
				// appear in any order when reading.
				switch (nextBlockId) {
					case 0x00:
						reader.BaseStream.Position--;
						this.VersionBlock = new VersionBlock();
						VersionBlock.ReadBinary(reader);
						break;
					case 0x79:
						reader.BaseStream.Position--;
						this.SystemBlock = new SystemBlock();
						SystemBlock.ReadBinary(reader);
						break;
					case 0x80:
						reader.BaseStream.Position--;
						this.DPBlock = new DPBlock();
						DPBlock.ReadBinary(reader);
						break;
					case 0x81:
						reader.BaseStream.Position--;
						this.FMSBlock = new FMSBlock();
						FMSBlock.ReadBinary(reader);
						break;
					case 0xff:
						reader.BaseStream.Position--;
						this.EndBlock = new EndBlock();
						EndBlock.ReadBinary(reader);
						break;
					default:
						// Any other id byte ends the read with a plain Exception that has no
						// message; blocks read before it stay set.
						throw new Exception();
				}
			}
		}

		public void WriteBinary(BinaryWriter writer) {
			// Blocks are written in a fixed order, version, system, DP, FMS, end, whatever order
			// they were read in; null blocks are left out.
			if (this.VersionBlock != null) {
				this.VersionBlock.WriteBinary(writer);
			}
			if (this.SystemBlock != null) {
				this.SystemBlock.WriteBinary(writer);
			}
			if (this.DPBlock != null) {
				this.DPBlock.WriteBinary(writer);
			}
			if (this.FMSBlock != null) {
				this.FMSBlock.WriteBinary(writer);
			}
			if (this.EndBlock != null) {
				this.EndBlock.WriteBinary(writer);
			}
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("Ldb");
			if (this.VersionBlock != null) {
				this.VersionBlock.WriteXml(writer);
			}
			if (this.SystemBlock != null) {
				this.SystemBlock.WriteXml(writer);
			}
			if (this.DPBlock != null) {
				this.DPBlock.WriteXml(writer);
			}
			if (this.FMSBlock != null) {
				this.FMSBlock.WriteXml(writer);
			}
			if (this.EndBlock != null) {
				this.EndBlock.WriteXml(writer);
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Layout: id byte, 32-bit length, then exactly that many data bytes, so the length counts data
	/// only and not the five header bytes. Example: a length of 4 gives a 9-byte record.
	/// </summary>
	public class VersionBlock : IBinaryReadable, IBinaryWritable, IXmlWritable {


		public byte BlockId {
			get;
			set;
		}



		public uint BlockLength {
			get;
			set;
		}



		public byte[] DataBlock {
			get;
			set;
		}

		public void ReadBinary(BinaryReader reader) {
			this.BlockId = reader.ReadByte();
			this.BlockLength = reader.ReadUInt32();
			this.DataBlock = Extensions.ReadBytes(reader, this.BlockLength);
		}

		public void WriteBinary(BinaryWriter writer) {
			writer.Write(this.BlockId);
			// BlockLength is written as stored, not taken from DataBlock.Length, so it must equal
			// the array size for the record to read back correctly.
			writer.Write(this.BlockLength);
			if (this.DataBlock != null) {
				writer.Write(this.DataBlock);
			}
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("VersionBlock");
			SerializerHelper.WriteAttribute(writer, "BlockId", this.BlockId);
			SerializerHelper.WriteAttribute(writer, "BlockLength", this.BlockLength);
			// The data bytes go out as one attribute; their text encoding is left to
			// SerializerHelper.
			SerializerHelper.WriteAttribute(writer, "DataBlock", this.DataBlock);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// An id byte and 32-bit length, followed by four nested sub-blocks.
	/// </summary>
	public class SystemBlock : IBinaryReadable, IBinaryWritable, IXmlWritable {


		public byte BlockId {
			get;
			set;
		}



		public uint BlockLength {
			get;
			set;
		}



		public SystemBlockBusparameterHeaderBlock BusparameterHeaderBlock {
			get;
			set;
		}



		public SystemBlockBusparameterBlock BusparameterBlock {
			get;
			set;
		}



		public SystemBlockBlock Block {
			get;
			set;
		}



		public EquidistanceBlock EquidistanceBlock {
			get;
			set;
		}

		public void ReadBinary(BinaryReader reader) {
			this.BlockId = reader.ReadByte();
			this.BlockLength = reader.ReadUInt32();
			// The four sub-blocks are read unconditionally and in this order, without consulting
			// BlockLength. A block must therefore contain all four to read back, because
			// WriteBinary skips null ones and the later fields would shift.
			BusparameterHeaderBlock = new SystemBlockBusparameterHeaderBlock();
			BusparameterHeaderBlock.ReadBinary(reader);
			BusparameterBlock = new SystemBlockBusparameterBlock();
			BusparameterBlock.ReadBinary(reader);
			Block = new SystemBlockBlock();
			Block.ReadBinary(reader);
			this.EquidistanceBlock = new EquidistanceBlock();
			EquidistanceBlock.ReadBinary(reader);
		}

		public void WriteBinary(BinaryWriter writer) {
			writer.Write(this.BlockId);
			writer.Write(this.BlockLength);
			if (this.BusparameterHeaderBlock != null) {
				this.BusparameterHeaderBlock.WriteBinary(writer);
			}
			if (this.BusparameterBlock != null) {
				this.BusparameterBlock.WriteBinary(writer);
			}
			if (this.Block != null) {
				this.Block.WriteBinary(writer);
			}
			if (this.EquidistanceBlock != null) {
				this.EquidistanceBlock.WriteBinary(writer);
			}
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("SystemBlock");
			SerializerHelper.WriteAttribute(writer, "BlockId", this.BlockId);
			SerializerHelper.WriteAttribute(writer, "BlockLength", this.BlockLength);
			if (this.BusparameterHeaderBlock != null) {
				this.BusparameterHeaderBlock.WriteXml(writer);
			}
			if (this.BusparameterBlock != null) {
				this.BusparameterBlock.WriteXml(writer);
			}
			if (this.Block != null) {
				this.Block.WriteXml(writer);
			}
			if (this.EquidistanceBlock != null) {
				this.EquidistanceBlock.WriteXml(writer);
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Layout: id byte, 16-bit length, then reserved bytes.
	/// </summary>
	public class AddData : IBinaryReadable, IBinaryWritable, IXmlWritable {


		public byte AddDataId {
			get;
			set;
		}



		public ushort AddDataLength {
			get;
			set;
		}



		public byte[] Reserved {
			get;
			set;
		}

		public void ReadBinary(BinaryReader reader) {
			this.AddDataId = reader.ReadByte();
			this.AddDataLength = reader.ReadUInt16();
			// AddDataLength includes the three header bytes, so only the remainder is read as
			// reserved data: a length of 10 reads 7 bytes. A length below 3 gives a negative
			// count, which BinaryReader.ReadBytes rejects with ArgumentOutOfRangeException.
			this.Reserved = reader.ReadBytes(this.AddDataLength - 3);
		}

		public void WriteBinary(BinaryWriter writer) {
			writer.Write(this.AddDataId);
			writer.Write(this.AddDataLength);
			if (this.Reserved != null) {
				writer.Write(this.Reserved);
			}
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("AddData");
			SerializerHelper.WriteAttribute(writer, "AddDataId", this.AddDataId);
			// The XML attribute is named AddDataLen, not the property name.
			SerializerHelper.WriteAttribute(writer, "AddDataLen", this.AddDataLength);
			SerializerHelper.WriteAttribute(writer, "Reserved", this.Reserved);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// A fixed nine-byte record: two one-byte header fields, a 16-bit length, then five one-byte
	/// fields that include the calculation mode.
	/// </summary>
	public class SystemBlockBusparameterHeaderBlock : IBinaryReadable, IBinaryWritable, IXmlWritable {


		public byte ParameterBlockNumber {
			get;
			set;
		}



		public byte ParameterBlockVersion {
			get;
			set;
		}



		public ushort ParameterBlockLength {
			get;
			set;
		}



		public byte LocalEdit {
			get;
			set;
		}



		public byte MaxMaster {
			get;
			set;
		}



		public BusparameterCalculation BusparameterCalculation {
			get;
			set;
		}



		public byte SubnetProfile {
			get;
			set;
		}



		public byte SlaveCount {
			get;
			set;
		}

		public void ReadBinary(BinaryReader reader) {
			this.ParameterBlockNumber = reader.ReadByte();
			this.ParameterBlockVersion = reader.ReadByte();
			this.ParameterBlockLength = reader.ReadUInt16();
			this.LocalEdit = reader.ReadByte();
			this.MaxMaster = reader.ReadByte();
			// The cast accepts any byte, even one with no named member in BusparameterCalculation;
			// WriteBinary narrows the value back to one byte.
			this.BusparameterCalculation = (BusparameterCalculation)reader.ReadByte();
			this.SubnetProfile = reader.ReadByte();
			this.SlaveCount = reader.ReadByte();
		}

		public void WriteBinary(BinaryWriter writer) {
			writer.Write(this.ParameterBlockNumber);
			writer.Write(this.ParameterBlockVersion);
			writer.Write(this.ParameterBlockLength);
			writer.Write(this.LocalEdit);
			writer.Write(this.MaxMaster);
			writer.Write((byte)this.BusparameterCalculation);
			writer.Write(this.SubnetProfile);
			writer.Write(this.SlaveCount);
		}

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement("BusparameterHeaderBlock");
			SerializerHelper.WriteAttribute(writer, "ParameterBlockNumber", this.ParameterBlockNumber);
			SerializerHelper.WriteAttribute(writer, "ParameterBlockVersion", this.ParameterBlockVersion);
			SerializerHelper.WriteAttribute(writer, "ParameterBlockLength", this.ParameterBlockLength);
			SerializerHelper.WriteAttribute(writer, "LocalEdit", this.LocalEdit);
			SerializerHelper.WriteAttribute(writer, "MaxMaster", this.MaxMaster);
			// ToString gives the member name, or the plain number when the value has no named
			// member.
			SerializerHelper.WriteAttribute(writer, "BusparameterCalculation", this.BusparameterCalculation.ToString());
			SerializerHelper.WriteAttribute(writer, "SubnetProfile", this.SubnetProfile);
			SerializerHelper.WriteAttribute(writer, "SlaveCount", this.SlaveCount);
			writer.WriteEndElement();
		}
	}
}
