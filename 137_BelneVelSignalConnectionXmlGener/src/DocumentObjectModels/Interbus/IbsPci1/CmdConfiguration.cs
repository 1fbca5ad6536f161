using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.IbsPci1
{
	#region Type: CmdConfiguration

	/// <summary>
	/// Dok für <see cref="CmdConfiguration" />.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
	internal class CmdConfiguration : IXmlSerializable
	{
		/// <summary>
		/// Gibt das <see cref="ExternStart" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean ExternStart{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Baudrate" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Baudrate{ get; set; }

		/// <summary>
		/// Gibt das <see cref="BrkIbErr" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean BrkIbErr{ get; set; }

		/// <summary>
		/// Gibt das <see cref="UseBlockId" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean UseBlockId{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Timeout" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Timeout{ get; set; }

		/// <summary>
		/// Gibt das <see cref="CmdFile" /> zurück oder legt dieses fest.
		/// </summary>
		internal String CmdFile{ get; set; }

		/// <summary>
		/// Gibt das <see cref="MsgDelay" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 MsgDelay{ get; set; }

		/// <summary>
		/// Gibt das <see cref="ComDllPort" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 ComDllPort{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="CmdConfiguration" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="dtmProxy" />
		internal CmdConfiguration( IXmlGenerationContext context, IDtmProxy dtmProxy ) {
			// Each value is read once, when the object is built, through the get methods on
			// dtmProxy; later changes to the DTM do not show up in the XML.
			this.ExternStart = dtmProxy.GetCmdConfigurationExternStart();
			this.Baudrate = dtmProxy.GetCmdConfigurationBaudrate();
			this.BrkIbErr = dtmProxy.GetCmdConfigurationBrkIbErr();
			this.UseBlockId = dtmProxy.GetCmdConfigurationUseBlockId();
			this.Timeout = dtmProxy.GetCmdConfigurationTimeout();
			this.CmdFile = dtmProxy.GetCmdConfigurationCmdFile();
			this.MsgDelay = dtmProxy.GetCmdConfigurationMsgDelay();
			this.ComDllPort = dtmProxy.GetCmdConfigurationComDllPort();
		}

		#endregion

		#region Interfaces

		#region IXmlSerializable

		/// <seealso cref="IXmlSerializable.GetSchema" />
		public XmlSchema GetSchema() {
			// Returning null is what IXmlSerializable expects when no schema is supplied through
			// this method.
			return null;
		}

		/// <seealso cref="IXmlSerializable.ReadXml" />
		public void ReadXml( XmlReader reader ) {
			// This DOM is only written to XML and is never read back from it.
			throw new NotSupportedException();
		}

		/// <seealso cref="IXmlSerializable.WriteXml" />
		public void WriteXml( XmlWriter writer ) {
			// The element and attribute names are upper case to match the schema the controller
			// reads, so they must not be renamed.
			writer.WriteStartElement( "CMD_CONFIGURATION" );
			writer.WriteStartAttribute( "EXTERN_START" );
			// Booleans written with WriteValue come out as lowercase xs:boolean text.
			writer.WriteValue( this.ExternStart );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "BAUDRATE" );
			writer.WriteValue( this.Baudrate );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "BRK_IB_ERR" );
			writer.WriteValue( this.BrkIbErr );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "USEBLOCKID" );
			writer.WriteValue( this.UseBlockId );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "TIMEOUT" );
			writer.WriteValue( this.Timeout );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "CMD_FILE" );
			// WriteValue is given a string here, so a null CmdFile goes straight into WriteValue
			// as it stands.
			writer.WriteValue( this.CmdFile );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "MSG_DELAY" );
			writer.WriteValue( this.MsgDelay );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "COM_DLL_PORT" );
			writer.WriteValue( this.ComDllPort );
			writer.WriteEndAttribute();
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
