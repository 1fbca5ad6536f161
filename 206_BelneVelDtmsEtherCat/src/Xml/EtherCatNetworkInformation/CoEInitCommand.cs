/*
 * Holds one CoE init command and writes it as an "InitCmd" element. The optional Fixed and
 * CompleteAccess attributes come first, each gated by its Specified flag, followed by one
 * Transition element per entry and then Comment as CDATA, Timeout, Ccs, Index, SubIndex and Data
 * in a fixed order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{

    internal class CoEInitCommand : IXmlWritable
	{

		private bool fixedField;

		private bool fixedFieldSpecified;

		private BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Transition[] transitionField;

		private string commentField;

		private uint timeoutField;

		/// <summary>
		/// Ccs is written unconditionally as a boolean element; unlike Fixed and CompleteAccess it
		/// has no Specified flag.
		/// </summary>
		private bool ccsField;

		/// <summary>
		/// Index and SubIndex are both ushort, so each holds 0 to 65535, and each is written as its
		/// own element after Ccs.
		/// </summary>
		private ushort indexField;

		private ushort subIndexField;

		private bool completeAccessField;

		/// <summary>
		/// Only when this flag is true does WriteXml emit the CompleteAccess attribute; otherwise
		/// the CompleteAccess value is ignored on output.
		/// </summary>
		private bool completeAccessFieldSpecified;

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

		public bool Ccs
		{
			get
			{
				return this.ccsField;
			}
			set
			{
				this.ccsField = value;
			}
		}

		public ushort Index
		{
			get
			{
				return this.indexField;
			}
			set
			{
				this.indexField = value;
			}
		}

		public ushort SubIndex
		{
			get
			{
				return this.subIndexField;
			}
			set
			{
				this.subIndexField = value;
			}
		}

		public bool CompleteAccess
		{
			get
			{
				return this.completeAccessField;
			}
			set
			{
				this.completeAccessField = value;
			}
		}

		public bool CompleteAccessSpecified
		{
			get
			{
				return this.completeAccessFieldSpecified;
			}
			set
			{
				this.completeAccessFieldSpecified = value;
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

            // Both optional attributes must precede the Transition and other child elements,
            // because an XmlWriter rejects attributes once element content has been written.
            if (this.FixedSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "Fixed", this.Fixed);
            }

            if (this.CompleteAccessSpecified)
            {
                SerializerHelper.WriteAttribute(writer, "CompleteAccess", this.CompleteAccess);
            }

            // Transition must be non-null; a null array throws NullReferenceException in this
            // loop, while an empty array writes no Transition elements.
            foreach (BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation.Transition transition in this.Transition)
            {
                SerializerHelper.WriteElement(writer, "Transition", EnumHelper.ToXmlString(transition));
            }

            SerializerHelper.WriteElementCData(writer, "Comment", this.Comment);

            SerializerHelper.WriteElement(writer, "Timeout", this.Timeout);

            SerializerHelper.WriteElement(writer, "Ccs", this.Ccs);

            SerializerHelper.WriteElement(writer, "Index", this.Index);

            SerializerHelper.WriteElement(writer, "SubIndex", this.SubIndex);

            SerializerHelper.WriteElementBinHex(writer, "Data", this.Data);

            writer.WriteEndElement();
        }
    }

}
