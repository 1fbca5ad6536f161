/*
 * Holds one AoE init command and writes it as an "InitCmd" element: an optional Fixed attribute,
 * one Transition element per entry, then Comment as CDATA, Timeout and Data through
 * WriteElementBinHex, in that fixed order.
 */
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal class AoEInitCommand : IXmlWritable
	{

		private bool fixedField;

		/// <summary>
		/// Gates the Fixed attribute; while it is false WriteXml leaves the attribute out whatever
		/// Fixed holds.
		/// </summary>
		private bool fixedFieldSpecified;

		private BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Transition[] transitionField;

		private string commentField;

		private uint timeoutField;

		private byte[] dataField;

		public bool Fixed
		{
			get
			{
				return this.fixedField;
			}
			set
			{
				this.fixedField = value;
			}
		}

		public bool FixedSpecified
		{
			get
			{
				return this.fixedFieldSpecified;
			}
			set
			{
				this.fixedFieldSpecified = value;
			}
		}

		public BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Transition[] Transition
		{
			get
			{
				return this.transitionField;
			}
			set
			{
				this.transitionField = value;
			}
		}

		public string Comment
		{
			get
			{
				return this.commentField;
			}
			set
			{
				this.commentField = value;
			}
		}

		public uint Timeout
		{
			get
			{
				return this.timeoutField;
			}
			set
			{
				this.timeoutField = value;
			}
		}

		public byte[] Data
		{
			get
			{
				return this.dataField;
			}
			set
			{
				this.dataField = value;
			}
		}


        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("InitCmd");

            // The optional attribute is written before any child element because an XmlWriter
            // cannot add attributes once element content has started.
            if (this.FixedSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Fixed", this.Fixed);
            }

            // Transition must be non-null here, since the foreach would throw a
            // NullReferenceException; an empty array simply writes no Transition elements.
            foreach (EtherCatSlaveInformation.Transition transition in this.Transition)
            {
                SerializerHelper.WriteElement(writer, "Transition", EnumHelper.ToXmlString(transition));
            }

            SerializerHelper.WriteElementCData(writer, "Comment", this.Comment);

            SerializerHelper.WriteElement(writer, "Timeout", this.Timeout);

            SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);

            writer.WriteEndElement();
        }
    }

}
