/*
 * Serializes one submodule as a Submodule element carrying Number, SubmoduleIdentNumber, InDataLen
 * and OutDataLen as decimal attributes, in that order. PnModule.WriteXml calls it for each entry
 * while its Module element is open, so each Submodule becomes a child of that module.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.Pendev2
{
	internal class PnSubmodule : IXmlSerializable
	{
		internal uint InDataLen { get; set; }

		internal ushort Number { get; set; }

		internal uint OutDataLen { get; set; }

		internal uint SubmoduleIdentNumber { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// The type is write-only: deserializing it through XmlSerializer ends in
		/// NotSupportedException.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			throw new System.NotSupportedException();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Submodule");

			writer.WriteStartAttribute("Number");
			writer.WriteValue(this.Number);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("SubmoduleIdentNumber");
			writer.WriteValue(this.SubmoduleIdentNumber);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("InDataLen");
			writer.WriteValue(this.InDataLen);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("OutDataLen");
			writer.WriteValue(this.OutDataLen);
			writer.WriteEndAttribute();

			writer.WriteEndElement();	// Submodule
		}
	}
}
