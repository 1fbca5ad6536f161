/*
 * Serializes one module as a Module element with Number and ModuleIdentNumber attributes, followed
 * by one Submodule child for each submodule in list order. Each submodule writes itself while
 * Module is still open. Reading XML back is not supported.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

using System.Xml.Schema;
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.Pendev2
{
	class PnModule : IXmlSerializable
	{
		internal uint ModuleIdentNumber { get; set; }

		internal ushort Number { get; set; }

		internal List<PnSubmodule> Submodules { get; set; }

		/// <summary>
		/// Starting with an empty list lets WriteXml run without a null check, so a module that has
		/// not been filled writes an empty Module element.
		/// </summary>
		public PnModule()
		{
			this.Submodules = new List<PnSubmodule>();
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			throw new System.NotSupportedException();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Module");

			writer.WriteStartAttribute("Number");
			writer.WriteValue(this.Number);
			writer.WriteEndAttribute();

			writer.WriteStartAttribute("ModuleIdentNumber");
			writer.WriteValue(this.ModuleIdentNumber);
			writer.WriteEndAttribute();

			foreach (var submodule in this.Submodules)
			{
				submodule.WriteXml(writer);
			}

			writer.WriteEndElement();	//Module
		}
	}
}
