namespace BelneVel.Dtms.Common.Xml.FDTInterbusChannelParameterSchema
{
	using System.Linq;
	using System.Xml.Serialization;
	using System;
	using System.Collections.Generic;
	using System.Xml.Schema;
	using System.Xml;
	using BelneVel.Dtms.Common.Xml;

	/// <summary>
	/// Generated from schema type 'ProcessAddress'.
	/// </summary>
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	public class ProcessAddress : IXmlSerializable, IXmlWritable, IXmlReadable
	{
		
		private string _nodeIdField;
		
		private uint _bitPositionField;
		
		private uint _bitLengthField;
		
		public string fdt_nodeId
		{
			get
			{
				return this._nodeIdField;
			}
			set
			{
				this._nodeIdField = value;
			}
		}
		
		public uint bitPosition
		{
			get
			{
				return this._bitPositionField;
			}
			set
			{
				this._bitPositionField = value;
			}
		}
		
		public uint bitLength
		{
			get
			{
				return this._bitLengthField;
			}
			set
			{
				this._bitLengthField = value;
			}
		}
		
		#region Serialization
		
		/// <summary>
		/// Get the schema of this type.
		/// </summary>
		/// <returns>Always null.</returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Read from the current xml reader object and populate this instance.
		/// </summary>
		/// <param name="reader">The current XmlReader being used for reading.</param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProcessAddress", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			bool isEmptyElement = reader.IsEmptyElement;
			bool bitPositionSpecified = false;
			bool bitLengthSpecified = false;
			for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
			{
				reader.MoveToAttribute(i);
				string localName = reader.Name;
				if ((string.Intern(localName) == "xmlns"))
				{
					continue;
				}
				if ((string.Intern(localName) == "fdt:nodeId"))
				{
					 fdt_nodeId = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "bitPosition"))
				{
					 bitPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); bitPositionSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "bitLength"))
				{
					 bitLength = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); bitLengthSpecified = true; 
					continue;
				}
				if ((reader.Prefix == "xmlns"))
				{
					continue;
				}
				BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((bitPositionSpecified == false), "bitPosition");
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((bitLengthSpecified == false), "bitLength");
			if ((isEmptyElement == false))
			{
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if ((nodeType == System.Xml.XmlNodeType.EndElement))
					{
						break;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Element))
					{
						string localName = reader.LocalName;
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
					}
					else if ((nodeType == System.Xml.XmlNodeType.Comment))
					{
						continue;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Whitespace))
					{
						continue;
					}
					else
					{
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// Write the current state of this instance to the current xml writer object.
		/// </summary>
		/// <param name="writer">The current XmlWriter being used for writing.</param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("ProcessAddress", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			if ((fdt_nodeId != null))
			{
				writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
			}
			writer.WriteAttributeString("bitPosition", null, bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("bitLength", null, bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
		#endregion
	}
	
	/// <summary>
	/// Generated from schema type 'PcpAddress'.
	/// </summary>
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	public class PcpAddress : IXmlSerializable, IXmlWritable, IXmlReadable
	{
		
		private string _nodeIdField;
		
		private byte _invokeIdField;
		
		private ushort _indexField;
		
		private byte _subIndexField;
		
		private uint _bitPositionField;
		
		private bool _bitPositionSpecified;
		
		private uint _bitLengthField;
		
		private bool _bitLengthSpecified;
		
		public string fdt_nodeId
		{
			get
			{
				return this._nodeIdField;
			}
			set
			{
				this._nodeIdField = value;
			}
		}
		
		public byte invokeId
		{
			get
			{
				return this._invokeIdField;
			}
			set
			{
				this._invokeIdField = value;
			}
		}
		
		public ushort index
		{
			get
			{
				return this._indexField;
			}
			set
			{
				this._indexField = value;
			}
		}
		
		public byte subIndex
		{
			get
			{
				return this._subIndexField;
			}
			set
			{
				this._subIndexField = value;
			}
		}
		
		public uint bitPosition
		{
			get
			{
				return this._bitPositionField;
			}
			set
			{
				this._bitPositionField = value;
			}
		}
		
		public bool bitPositionSpecified
		{
			get
			{
				return this._bitPositionSpecified;
			}
			set
			{
				this._bitPositionSpecified = value;
			}
		}
		
		public uint bitLength
		{
			get
			{
				return this._bitLengthField;
			}
			set
			{
				this._bitLengthField = value;
			}
		}
		
		public bool bitLengthSpecified
		{
			get
			{
				return this._bitLengthSpecified;
			}
			set
			{
				this._bitLengthSpecified = value;
			}
		}
		
		#region Serialization
		
		/// <summary>
		/// Get the schema of this type.
		/// </summary>
		/// <returns>Always null.</returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Read from the current xml reader object and populate this instance.
		/// </summary>
		/// <param name="reader">The current XmlReader being used for reading.</param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "PcpAddress", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			bool isEmptyElement = reader.IsEmptyElement;
			bool invokeIdSpecified = false;
			bool indexSpecified = false;
			bool subIndexSpecified = false;
			for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
			{
				reader.MoveToAttribute(i);
				string localName = reader.Name;
				if ((string.Intern(localName) == "xmlns"))
				{
					continue;
				}
				if ((string.Intern(localName) == "fdt:nodeId"))
				{
					 fdt_nodeId = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "invokeId"))
				{
					 invokeId = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); invokeIdSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "index"))
				{
					 index = ushort.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); indexSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "subIndex"))
				{
					 subIndex = byte.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); subIndexSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "bitPosition"))
				{
					 bitPosition = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); bitPositionSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "bitLength"))
				{
					 bitLength = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); bitLengthSpecified = true; 
					continue;
				}
				if ((reader.Prefix == "xmlns"))
				{
					continue;
				}
				BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((invokeIdSpecified == false), "invokeId");
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((indexSpecified == false), "index");
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((subIndexSpecified == false), "subIndex");
			if ((isEmptyElement == false))
			{
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if ((nodeType == System.Xml.XmlNodeType.EndElement))
					{
						break;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Element))
					{
						string localName = reader.LocalName;
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
					}
					else if ((nodeType == System.Xml.XmlNodeType.Comment))
					{
						continue;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Whitespace))
					{
						continue;
					}
					else
					{
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// Write the current state of this instance to the current xml writer object.
		/// </summary>
		/// <param name="writer">The current XmlWriter being used for writing.</param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("PcpAddress", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			if ((fdt_nodeId != null))
			{
				writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
			}
			writer.WriteAttributeString("invokeId", null, invokeId.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("index", null, index.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString("subIndex", null, subIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if ((this.bitPositionSpecified == true))
			{
				writer.WriteAttributeString("bitPosition", null, bitPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if ((this.bitLengthSpecified == true))
			{
				writer.WriteAttributeString("bitLength", null, bitLength.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			writer.WriteEndElement();
		}
		#endregion
	}
	
	/// <summary>
	/// Generated from schema type 'StatusInformation'.
	/// </summary>
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	public class StatusInformation : IXmlSerializable, IXmlWritable, IXmlReadable
	{
		
		private string _nodeIdField;
		
		private logic _logicField;
		
		private uint _invalidBitField;
		
		private bool _invalidBitSpecified;
		
		private uint _simulationBitField;
		
		private bool _simulationBitSpecified;
		
		private uint _substituteValueBitField;
		
		private bool _substituteValueBitSpecified;
		
		public string fdt_nodeId
		{
			get
			{
				return this._nodeIdField;
			}
			set
			{
				this._nodeIdField = value;
			}
		}
		
		public logic logic
		{
			get
			{
				return this._logicField;
			}
			set
			{
				this._logicField = value;
			}
		}
		
		public uint invalidBit
		{
			get
			{
				return this._invalidBitField;
			}
			set
			{
				this._invalidBitField = value;
			}
		}
		
		public bool invalidBitSpecified
		{
			get
			{
				return this._invalidBitSpecified;
			}
			set
			{
				this._invalidBitSpecified = value;
			}
		}
		
		public uint simulationBit
		{
			get
			{
				return this._simulationBitField;
			}
			set
			{
				this._simulationBitField = value;
			}
		}
		
		public bool simulationBitSpecified
		{
			get
			{
				return this._simulationBitSpecified;
			}
			set
			{
				this._simulationBitSpecified = value;
			}
		}
		
		public uint substituteValueBit
		{
			get
			{
				return this._substituteValueBitField;
			}
			set
			{
				this._substituteValueBitField = value;
			}
		}
		
		public bool substituteValueBitSpecified
		{
			get
			{
				return this._substituteValueBitSpecified;
			}
			set
			{
				this._substituteValueBitSpecified = value;
			}
		}
		
		#region Serialization
		
		/// <summary>
		/// Get the schema of this type.
		/// </summary>
		/// <returns>Always null.</returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Read from the current xml reader object and populate this instance.
		/// </summary>
		/// <param name="reader">The current XmlReader being used for reading.</param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "StatusInformation", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			bool isEmptyElement = reader.IsEmptyElement;
			bool logicSpecified = false;
			for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
			{
				reader.MoveToAttribute(i);
				string localName = reader.Name;
				if ((string.Intern(localName) == "xmlns"))
				{
					continue;
				}
				if ((string.Intern(localName) == "fdt:nodeId"))
				{
					 fdt_nodeId = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "logic"))
				{
					this.logic = EnumerationHelper.Parselogic(string.Intern(reader.Value)); logicSpecified = true;
					continue;
				}
				if ((string.Intern(localName) == "invalidBit"))
				{
					 invalidBit = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); invalidBitSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "simulationBit"))
				{
					 simulationBit = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); simulationBitSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "substituteValueBit"))
				{
					 substituteValueBit = uint.Parse(string.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture); substituteValueBitSpecified = true; 
					continue;
				}
				if ((reader.Prefix == "xmlns"))
				{
					continue;
				}
				BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((logicSpecified == false), "logic");
			if ((isEmptyElement == false))
			{
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if ((nodeType == System.Xml.XmlNodeType.EndElement))
					{
						break;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Element))
					{
						string localName = reader.LocalName;
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
					}
					else if ((nodeType == System.Xml.XmlNodeType.Comment))
					{
						continue;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Whitespace))
					{
						continue;
					}
					else
					{
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// Write the current state of this instance to the current xml writer object.
		/// </summary>
		/// <param name="writer">The current XmlWriter being used for writing.</param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("StatusInformation", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			if ((fdt_nodeId != null))
			{
				writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
			}
			writer.WriteAttributeString("logic", null, EnumerationHelper.ToString(this.logic));
			if ((this.invalidBitSpecified == true))
			{
				writer.WriteAttributeString("invalidBit", null, invalidBit.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if ((this.simulationBitSpecified == true))
			{
				writer.WriteAttributeString("simulationBit", null, simulationBit.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if ((this.substituteValueBitSpecified == true))
			{
				writer.WriteAttributeString("substituteValueBit", null, substituteValueBit.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			writer.WriteEndElement();
		}
		#endregion
	}
	
	/// <summary>
	/// Generated from schema type 'FDTChannel'.
	/// </summary>
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	public class FDTChannel : IXmlSerializable, IXmlWritable, IXmlReadable
	{
		
		private string _nodeIdField;
		
		private string _tagField;
		
		private string _idField;
		
		private string _descriptorField;
		
		private bool _protectedByChannelAssignmentField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType _dataTypeField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType _signalTypeField;
		
		private string _frameApplicationTagField;
		
		private BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.applicationId _applicationIdField;
		
		private bool _applicationIdSpecified;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SemanticInformation[] _SemanticInformationField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BitEnumeratorEntries _BitEnumeratorEntriesField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumeratorEntries _EnumeratorEntriesField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit _UnitField;
		
		private ProcessAddress _ProcessAddressField;
		
		private PcpAddress _PcpAddressField;
		
		private StatusInformation _StatusInformationField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Alarms _AlarmsField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges _RangesField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Deadband _DeadbandField;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SubstituteValue _SubstituteValueField;
		
		public string fdt_nodeId
		{
			get
			{
				return this._nodeIdField;
			}
			set
			{
				this._nodeIdField = value;
			}
		}
		
		public string fdt_tag
		{
			get
			{
				return this._tagField;
			}
			set
			{
				this._tagField = value;
			}
		}
		
		public string fdt_id
		{
			get
			{
				return this._idField;
			}
			set
			{
				this._idField = value;
			}
		}
		
		public string fdt_descriptor
		{
			get
			{
				return this._descriptorField;
			}
			set
			{
				this._descriptorField = value;
			}
		}
		
		public bool protectedByChannelAssignment
		{
			get
			{
				return this._protectedByChannelAssignmentField;
			}
			set
			{
				this._protectedByChannelAssignmentField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType fdt_dataType
		{
			get
			{
				return this._dataTypeField;
			}
			set
			{
				this._dataTypeField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType fdt_signalType
		{
			get
			{
				return this._signalTypeField;
			}
			set
			{
				this._signalTypeField = value;
			}
		}
		
		public string frameApplicationTag
		{
			get
			{
				return this._frameApplicationTagField;
			}
			set
			{
				this._frameApplicationTagField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.applicationId appId_applicationId
		{
			get
			{
				return this._applicationIdField;
			}
			set
			{
				this._applicationIdField = value;
			}
		}
		
		public bool appId_applicationIdSpecified
		{
			get
			{
				return this._applicationIdSpecified;
			}
			set
			{
				this._applicationIdSpecified = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SemanticInformation[] fdt_SemanticInformation
		{
			get
			{
				return this._SemanticInformationField;
			}
			set
			{
				this._SemanticInformationField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BitEnumeratorEntries fdt_BitEnumeratorEntries
		{
			get
			{
				return this._BitEnumeratorEntriesField;
			}
			set
			{
				this._BitEnumeratorEntriesField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumeratorEntries fdt_EnumeratorEntries
		{
			get
			{
				return this._EnumeratorEntriesField;
			}
			set
			{
				this._EnumeratorEntriesField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit fdt_Unit
		{
			get
			{
				return this._UnitField;
			}
			set
			{
				this._UnitField = value;
			}
		}
		
		public ProcessAddress ProcessAddress
		{
			get
			{
				return this._ProcessAddressField;
			}
			set
			{
				this._ProcessAddressField = value;
			}
		}
		
		public PcpAddress PcpAddress
		{
			get
			{
				return this._PcpAddressField;
			}
			set
			{
				this._PcpAddressField = value;
			}
		}
		
		public StatusInformation StatusInformation
		{
			get
			{
				return this._StatusInformationField;
			}
			set
			{
				this._StatusInformationField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Alarms fdt_Alarms
		{
			get
			{
				return this._AlarmsField;
			}
			set
			{
				this._AlarmsField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges fdt_Ranges
		{
			get
			{
				return this._RangesField;
			}
			set
			{
				this._RangesField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Deadband fdt_Deadband
		{
			get
			{
				return this._DeadbandField;
			}
			set
			{
				this._DeadbandField = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SubstituteValue fdt_SubstituteValue
		{
			get
			{
				return this._SubstituteValueField;
			}
			set
			{
				this._SubstituteValueField = value;
			}
		}
		
		#region Serialization
		
		/// <summary>
		/// Get the schema of this type.
		/// </summary>
		/// <returns>Always null.</returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Read from the current xml reader object and populate this instance.
		/// </summary>
		/// <param name="reader">The current XmlReader being used for reading.</param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannel", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			bool isEmptyElement = reader.IsEmptyElement;
			bool protectedByChannelAssignmentSpecified = false;
			bool dataTypeSpecified = false;
			bool signalTypeSpecified = false;
			for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
			{
				reader.MoveToAttribute(i);
				string localName = reader.Name;
				if ((string.Intern(localName) == "xmlns"))
				{
					continue;
				}
				if ((string.Intern(localName) == "fdt:nodeId"))
				{
					 fdt_nodeId = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "fdt:tag"))
				{
					 fdt_tag = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "fdt:id"))
				{
					 fdt_id = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "fdt:descriptor"))
				{
					 fdt_descriptor = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "protectedByChannelAssignment"))
				{
					 protectedByChannelAssignment = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value)); protectedByChannelAssignmentSpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "fdt:dataType"))
				{
					 fdt_dataType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsedataType(string.Intern(reader.Value)); dataTypeSpecified = true;
					continue;
				}
				if ((string.Intern(localName) == "fdt:signalType"))
				{
					 fdt_signalType = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ParsesignalType(string.Intern(reader.Value)); signalTypeSpecified = true;
					continue;
				}
				if ((string.Intern(localName) == "frameApplicationTag"))
				{
					 frameApplicationTag = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "appId:applicationId"))
				{
					appId_applicationId = BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.EnumerationHelper.ParseapplicationId(string.Intern(reader.Value)); appId_applicationIdSpecified = true;
					continue;
				}
				if ((reader.Prefix == "xmlns"))
				{
					continue;
				}
				BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((this.fdt_tag == null), "tag");
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((this.fdt_id == null), "id");
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((protectedByChannelAssignmentSpecified == false), "protectedByChannelAssignment");
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((dataTypeSpecified == false), "dataType");
			BelneVel.Dtms.Common.SerializerHelper.ExpectAttribute((signalTypeSpecified == false), "signalType");
			List<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SemanticInformation> fdt_SemanticInformation_list = new List<BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SemanticInformation>();
			if ((isEmptyElement == false))
			{
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if ((nodeType == System.Xml.XmlNodeType.EndElement))
					{
						break;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Element))
					{
						string localName = reader.LocalName;
						if ((localName == "SemanticInformation"))
						{
							BelneVel.Dtms.Common.SerializerHelper.ReadNew(fdt_SemanticInformation_list, reader);
							continue;
						}
						if ((localName == "BitEnumeratorEntries"))
						{
							fdt_BitEnumeratorEntries = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.BitEnumeratorEntries();
							fdt_BitEnumeratorEntries.ReadXml(reader);
							continue;
						}
						if ((localName == "EnumeratorEntries"))
						{
							fdt_EnumeratorEntries = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumeratorEntries();
							fdt_EnumeratorEntries.ReadXml(reader);
							continue;
						}
						if ((localName == "Unit"))
						{
							fdt_Unit = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Unit();
							fdt_Unit.ReadXml(reader);
							continue;
						}
						if ((localName == "ProcessAddress"))
						{
							ProcessAddress = new ProcessAddress();
							ProcessAddress.ReadXml(reader);
							continue;
						}
						if ((localName == "PcpAddress"))
						{
							PcpAddress = new PcpAddress();
							PcpAddress.ReadXml(reader);
							continue;
						}
						if ((localName == "StatusInformation"))
						{
							StatusInformation = new StatusInformation();
							StatusInformation.ReadXml(reader);
							continue;
						}
						if ((localName == "Alarms"))
						{
							fdt_Alarms = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Alarms();
							fdt_Alarms.ReadXml(reader);
							continue;
						}
						if ((localName == "Ranges"))
						{
							fdt_Ranges = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Ranges();
							fdt_Ranges.ReadXml(reader);
							continue;
						}
						if ((localName == "Deadband"))
						{
							fdt_Deadband = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.Deadband();
							fdt_Deadband.ReadXml(reader);
							continue;
						}
						if ((localName == "SubstituteValue"))
						{
							fdt_SubstituteValue = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.SubstituteValue();
							fdt_SubstituteValue.ReadXml(reader);
							continue;
						}
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
					}
					else if ((nodeType == System.Xml.XmlNodeType.Comment))
					{
						continue;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Whitespace))
					{
						continue;
					}
					else
					{
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
					}
				}
			}
			fdt_SemanticInformation = fdt_SemanticInformation_list.ToArray();
		}
		
		/// <summary>
		/// Write the current state of this instance to the current xml writer object.
		/// </summary>
		/// <param name="writer">The current XmlWriter being used for writing.</param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("FDTChannel", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			if ((fdt_nodeId != null))
			{
				writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
			}
			writer.WriteAttributeString("tag", @"x-schema:FDTDataTypesSchema.xml", fdt_tag);
			writer.WriteAttributeString("id", @"x-schema:FDTDataTypesSchema.xml", fdt_id);
			if ((fdt_descriptor != null))
			{
				writer.WriteAttributeString("descriptor", @"x-schema:FDTDataTypesSchema.xml", fdt_descriptor);
			}
			writer.WriteAttributeString("protectedByChannelAssignment", null, BelneVel.Dtms.Common.SerializerHelper.ToString(protectedByChannelAssignment));
			writer.WriteAttributeString("dataType", @"x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(fdt_dataType));
			writer.WriteAttributeString("signalType", @"x-schema:FDTDataTypesSchema.xml", BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.EnumerationHelper.ToString(fdt_signalType));
			if ((frameApplicationTag != null))
			{
				writer.WriteAttributeString("frameApplicationTag", null, frameApplicationTag);
			}
			if ((this.appId_applicationIdSpecified == true))
			{
				writer.WriteAttributeString("applicationId", @"x-schema:FDTApplicationIdSchema.xml", BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema.EnumerationHelper.ToString(appId_applicationId));
			}
			BelneVel.Dtms.Common.SerializerHelper.WriteXml(this.fdt_SemanticInformation, writer, null, null);
			if ((fdt_BitEnumeratorEntries != null))
			{
				fdt_BitEnumeratorEntries.WriteXml(writer);
			}
			if ((fdt_EnumeratorEntries != null))
			{
				fdt_EnumeratorEntries.WriteXml(writer);
			}
			if ((fdt_Unit != null))
			{
				fdt_Unit.WriteXml(writer);
			}
			if ((ProcessAddress != null))
			{
				ProcessAddress.WriteXml(writer);
			}
			if ((PcpAddress != null))
			{
				PcpAddress.WriteXml(writer);
			}
			if ((StatusInformation != null))
			{
				StatusInformation.WriteXml(writer);
			}
			if ((fdt_Alarms != null))
			{
				fdt_Alarms.WriteXml(writer);
			}
			if ((fdt_Ranges != null))
			{
				fdt_Ranges.WriteXml(writer);
			}
			if ((fdt_Deadband != null))
			{
				fdt_Deadband.WriteXml(writer);
			}
			if ((fdt_SubstituteValue != null))
			{
				fdt_SubstituteValue.WriteXml(writer);
			}
			writer.WriteEndElement();
		}
		#endregion
	}
	
	/// <summary>
	/// Generated from schema type 'FDTChannelType'.
	/// </summary>
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
	public class FDTChannelType : IXmlSerializable, IXmlWritable, IXmlReadable
	{
		
		private string _nodeIdField;
		
		private System.Guid _gatewayBusCategoryField;
		
		private bool _gatewayBusCategorySpecified;
		
		private bool _statusChannelField;
		
		private bool _statusChannelSpecified;
		
		private BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation _VersionInformationField;
		
		public string fdt_nodeId
		{
			get
			{
				return this._nodeIdField;
			}
			set
			{
				this._nodeIdField = value;
			}
		}
		
		public System.Guid gatewayBusCategory
		{
			get
			{
				return this._gatewayBusCategoryField;
			}
			set
			{
				this._gatewayBusCategoryField = value;
			}
		}
		
		public bool gatewayBusCategorySpecified
		{
			get
			{
				return this._gatewayBusCategorySpecified;
			}
			set
			{
				this._gatewayBusCategorySpecified = value;
			}
		}
		
		public bool statusChannel
		{
			get
			{
				return this._statusChannelField;
			}
			set
			{
				this._statusChannelField = value;
			}
		}
		
		public bool statusChannelSpecified
		{
			get
			{
				return this._statusChannelSpecified;
			}
			set
			{
				this._statusChannelSpecified = value;
			}
		}
		
		public BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation fdt_VersionInformation
		{
			get
			{
				return this._VersionInformationField;
			}
			set
			{
				this._VersionInformationField = value;
			}
		}
		
		#region Serialization
		
		/// <summary>
		/// Get the schema of this type.
		/// </summary>
		/// <returns>Always null.</returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		
		/// <summary>
		/// Read from the current xml reader object and populate this instance.
		/// </summary>
		/// <param name="reader">The current XmlReader being used for reading.</param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			BelneVel.Dtms.Common.SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTChannelType", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			bool isEmptyElement = reader.IsEmptyElement;
			for (int i = reader.AttributeCount - 1; i >= 0; i -= 1)
			{
				reader.MoveToAttribute(i);
				string localName = reader.Name;
				if ((string.Intern(localName) == "xmlns"))
				{
					continue;
				}
				if ((string.Intern(localName) == "fdt:nodeId"))
				{
					 fdt_nodeId = string.Intern(reader.Value); 
					continue;
				}
				if ((string.Intern(localName) == "gatewayBusCategory"))
				{
					 gatewayBusCategory = new System.Guid(string.Intern(reader.Value)); gatewayBusCategorySpecified = true; 
					continue;
				}
				if ((string.Intern(localName) == "statusChannel"))
				{
					 statusChannel = System.Xml.XmlConvert.ToBoolean(string.Intern(reader.Value)); statusChannelSpecified = true; 
					continue;
				}
				if ((reader.Prefix == "xmlns"))
				{
					continue;
				}
				BelneVel.Dtms.Common.SerializerHelper.UnexpectedAttribute(reader);
			}
			if ((isEmptyElement == false))
			{
				while (reader.Read())
				{
					System.Xml.XmlNodeType nodeType = reader.NodeType;
					if ((nodeType == System.Xml.XmlNodeType.EndElement))
					{
						break;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Element))
					{
						string localName = reader.LocalName;
						if ((localName == "VersionInformation"))
						{
							fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation();
							fdt_VersionInformation.ReadXml(reader);
							continue;
						}
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedElement(reader);
					}
					else if ((nodeType == System.Xml.XmlNodeType.Comment))
					{
						continue;
					}
					else if ((nodeType == System.Xml.XmlNodeType.Whitespace))
					{
						continue;
					}
					else
					{
						BelneVel.Dtms.Common.SerializerHelper.UnexpectedNodeType(reader);
					}
				}
			}
			BelneVel.Dtms.Common.SerializerHelper.ExpectElement((fdt_VersionInformation == null), "VersionInformation");
		}
		
		/// <summary>
		/// Write the current state of this instance to the current xml writer object.
		/// </summary>
		/// <param name="writer">The current XmlWriter being used for writing.</param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("FDTChannelType", @"x-schema:FDTInterbusChannelParameterSchema.xml");
			if ((fdt_nodeId != null))
			{
				writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", fdt_nodeId);
			}
			if ((this.gatewayBusCategorySpecified == true))
			{
				writer.WriteAttributeString("gatewayBusCategory", null, gatewayBusCategory.ToString());
			}
			if ((this.statusChannelSpecified == true))
			{
				writer.WriteAttributeString("statusChannel", null, BelneVel.Dtms.Common.SerializerHelper.ToString(statusChannel));
			}
			if ((fdt_VersionInformation != null))
			{
				fdt_VersionInformation.WriteXml(writer);
			}
			writer.WriteEndElement();
		}
		#endregion
	}
}
