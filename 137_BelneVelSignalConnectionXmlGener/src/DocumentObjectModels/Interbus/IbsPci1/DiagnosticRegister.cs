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
	#region Type: DiagnosticRegister

	/// <summary>
	/// Dok für <see cref="DiagnosticRegister" />.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
	internal class DiagnosticRegister : IXmlSerializable
	{
		/// <summary>
		/// Gibt das <see cref="SlaveStatus" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 SlaveStatus{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Status" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Status{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Parameter1" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Parameter1{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Parameter2" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Parameter2{ get; set; }

		/// <summary>
		/// Gibt das <see cref="SlaveParameter" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 SlaveParameter{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="DiagnosticRegister" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="dtmProxy" />
		internal DiagnosticRegister( IXmlGenerationContext context, IDtmProxy dtmProxy ) {
			// Each register value is read once, when the object is built, through the get methods
			// on dtmProxy.
			this.SlaveStatus = dtmProxy.GetDiagnosticRegistersSlaveStatus();
			this.Status = dtmProxy.GetDiagnosticRegistersStatus();
			this.Parameter1 = dtmProxy.GetDiagnosticRegistersParameter1();
			this.Parameter2 = dtmProxy.GetDiagnosticRegistersParameter2();
			this.SlaveParameter = dtmProxy.GetDiagnosticRegistersSlaveParameter();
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
			// The element and attribute names are upper case to match the controller schema and
			// must not be renamed.
			writer.WriteStartElement( "DIAGNOSTIC_REGISTERS" );
			writer.WriteStartAttribute( "SLAVE_STATUS" );
			writer.WriteValue( this.SlaveStatus );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "STATUS" );
			writer.WriteValue( this.Status );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "PARAMETER1" );
			writer.WriteValue( this.Parameter1 );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "PARAMETER2" );
			writer.WriteValue( this.Parameter2 );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "SLAVE_PARAMETER" );
			writer.WriteValue( this.SlaveParameter );
			writer.WriteEndAttribute();
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
