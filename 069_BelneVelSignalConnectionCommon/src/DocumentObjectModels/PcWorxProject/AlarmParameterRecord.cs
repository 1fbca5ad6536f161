/*
 * XML serialization model for alarm parameter, alarm record parameter, API parameter and API
 * submodule entries of a project document. XmlSerializer maps each property to a short attribute
 * or element name through the Xml attributes. The plural wrapper classes hold a Collection that
 * the serializer fills one child element at a time. Two of them also write a count attribute that
 * is computed from that collection rather than stored.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using BelneVel.CodeGeneration;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
	/// <summary>
	/// Marked not CLS-compliant because its public properties expose ushort, which is not a CLS
	/// type.
	/// </summary>
	[CLSCompliant(false)]
	public class AlarmParameterRecord
	{

		ushort blockVersion;
		AlarmParameterType alarmParameterType;
		AlarmPriority alarmPriority;
		ushort timeout;
		ushort numberOfRetries;
		ushort localAlarmReference;
		ushort maxAlarmLength;

		/// <summary>
		/// The XML attribute names are the file format, not the property names. Renaming a property
		/// is harmless, but changing a string such as "BlVers" breaks reading of existing
		/// documents.
		/// </summary>
		[XmlAttribute("BlVers")]
		public ushort BlockVersion
		{

			[DebuggerStepThrough]
			get
			{
				return this.blockVersion;
			}
			[DebuggerStepThrough]
			set
			{
				this.blockVersion = value;

			}
		}
		
		[XmlAttribute("AlCRPrTp")]
		public AlarmParameterType AlarmParameterType
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.alarmParameterType;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.alarmParameterType = value;

			}
		}
		
		[XmlAttribute("Prio")]
		public AlarmPriority AlarmPriority
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.alarmPriority;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.alarmPriority = value;

			}
		}
		
		[XmlAttribute("RTATmout")]
		public ushort Timeout
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.timeout;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.timeout = value;

			}
		}
		
		[XmlAttribute("Retr")]
		public ushort NumberOfRetries
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.numberOfRetries;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.numberOfRetries = value;

			}
		}
		
		[XmlAttribute("LocAlRef")]
		public ushort LocalAlarmReference
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.localAlarmReference;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.localAlarmReference = value;

			}
		}
		
		[XmlAttribute("MaxAlLen")]
		public ushort MaxAlarmLength
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.maxAlarmLength;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.maxAlarmLength = value;

			}
		}
	}
	
	[CLSCompliant(false)]
	public class AlarmParameterRecords
	{
		/// <summary>
		/// The collection is created at construction, so Content never returns null. XmlSerializer
		/// adds parsed items to this instance, since the property has no setter.
		/// </summary>
		System.Collections.ObjectModel.Collection<AlarmParameterRecord> content = new System.Collections.ObjectModel.Collection<AlarmParameterRecord>();

		/// <summary>
		/// Each record is written as a repeated AlCRPara element directly inside this element, with
		/// no extra wrapper element.
		/// </summary>
		[XmlElement("AlCRPara")]
		public System.Collections.ObjectModel.Collection<AlarmParameterRecord> Content
		{
			[DebuggerStepThrough]
			get
			{
				return this.content;
			}
		}

		/// <summary>
		/// Reports the number of records currently in Content. For example, three AlCRPara children
		/// serialize as AlCRCnt="3".
		/// </summary>
		[XmlAttribute("AlCRCnt")]
		public int Count
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.Content.Count;
			}
			// The setter is deliberately empty. XmlSerializer only writes properties that have a
			// setter, and on reading the stored count is discarded so Count always matches the
			// parsed elements.
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{

			}
		}
	}
	
	[CLSCompliant(false)]
	public class AlarmRecordParameter
	{

		/// <summary>
		/// When Data is null, XmlSerializer omits the Para element instead of writing an empty one.
		/// </summary>
		byte[] data;
		ushort slotNumber;
		ushort subslotNumber;
		ushort index;
		ushort length;

		/// <summary>
		/// hexBinary writes each byte as two hex digits. For example, the bytes 0x0A and 0xFF
		/// become "0AFF".
		/// </summary>
		[XmlElement("Para", DataType = "hexBinary")]
		public byte[] Data
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.data;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.data = value;

			}
		}
		
		[XmlAttribute("SlNr")]
		public ushort SlotNumber
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.slotNumber;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.slotNumber = value;

			}
		}
		
		[XmlAttribute("SSlNr")]
		public ushort SubSlotNumber
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.subslotNumber;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.subslotNumber = value;

			}
		}
		
		[XmlAttribute("Idx")]
		public ushort Index
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.index;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.index = value;

			}
		}
		
		/// <summary>
		/// Length is stored on its own and is not computed from Data. Assigning Data therefore
		/// leaves ParaLen unchanged.
		/// </summary>
		[XmlAttribute("ParaLen")]
		public ushort Length
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.length;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.length = value;

			}
		}
	}
	
	[CLSCompliant(false)]
	public class AlarmRecordParameters
	{
		/// <summary>
		/// Unlike the other wrappers, this collection has no count attribute, so only the ARPara
		/// elements are written.
		/// </summary>
		System.Collections.ObjectModel.Collection<AlarmRecordParameter> content = new System.Collections.ObjectModel.Collection<AlarmRecordParameter>();

		[XmlElement("ARPara")]
		public System.Collections.ObjectModel.Collection<AlarmRecordParameter> Content
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.content;
			}
		}
	}
	
	[CLSCompliant(false)]
	public class ApiParameter
	{

		uint id;
		/// <summary>
		/// Both nested objects stay null until assigned, and a null one produces no element.
		/// </summary>
		RelatedIoData relatedIoData;
		RelatedStateData relatedStateData;

		[XmlAttribute("API")]
		public uint Id
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.id;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.id = value;

			}
		}
		
		[XmlElement("RelDatas")]
		public RelatedIoData RelatedIoData
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.relatedIoData;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.relatedIoData = value;

			}
		}
		
		[XmlElement("RelIOCSs")]
		public RelatedStateData RelatedStateData
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.relatedStateData;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.relatedStateData = value;

			}
		}
	}
	
	[CLSCompliant(false)]
	public class ApiParameters
	{
		/// <summary>
		/// Like AlarmParameterRecords, the collection is created up front and filled in place by
		/// the serializer.
		/// </summary>
		System.Collections.ObjectModel.Collection<ApiParameter> content = new System.Collections.ObjectModel.Collection<ApiParameter>();

		[XmlElement("APICR")]
		public System.Collections.ObjectModel.Collection<ApiParameter> Content
		{
			[DebuggerStepThrough]
			get
			{
				return this.content;
			}
		}

		/// <summary>
		/// Computed from Content. An empty collection writes APICnt="0".
		/// </summary>
		[XmlAttribute("APICnt")]
		public int Count
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.Content.Count;
			}
			// Discards deserialized values so the count cannot disagree with the APICR elements
			// actually read.
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{

			}
		}
	}
	
	[CLSCompliant(false)]
	public class ApiSubModule
	{
		/// <summary>
		/// Starts as null. Callers must assign SubModules before expecting an SMs element in the
		/// output.
		/// </summary>
		SubModules submodules;
		uint apiId;
		ushort slotNumber;
		uint moduleId;
		ushort moduleProperties;

		[XmlElement("SMs")]
		public SubModules SubModules
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.submodules;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.submodules = value;

			}
		}
		
		/// <summary>
		/// Uses the same "API" attribute name as ApiParameter.Id, so both elements carry the API
		/// number in the same form.
		/// </summary>
		[XmlAttribute("API")]
		public uint ApiId
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.apiId;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.apiId = value;

			}
		}
		
		[XmlAttribute("SlNr")]
		public ushort SlotNumber
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.slotNumber;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.slotNumber = value;

			}
		}
		
		[XmlAttribute("ModID")]
		public uint ModuleId
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.moduleId;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.moduleId = value;

			}
		}
		
		[XmlAttribute("ModProp")]
		public ushort ModuleProperties
		{

			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this.moduleProperties;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				this.moduleProperties = value;

			}
		}
	}
}
