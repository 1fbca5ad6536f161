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
	#region Type: DriverInstance

	/// <summary>
	/// Dok für <see cref="DriverInstance" />.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
	internal class DriverInstance : IXmlSerializable
	{
		/// <summary>
		/// Gibt das <see cref="LandaliaVersion" /> zurück oder legt dieses fest.
		/// </summary>
		internal Byte LandaliaVersion{ get; set; }

		/// <summary>
		/// Gibt das <see cref="BusInstanceName" /> zurück oder legt dieses fest.
		/// </summary>
		internal String BusInstanceName{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Interbus" /> zurück oder legt dieses fest.
		/// </summary>
		internal Interbus Interbus{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Slave" /> zurück oder legt dieses fest.
		/// </summary>
		internal Slave Slave{ get; set; }

		/// <summary>
		/// Gibt das <see cref="CmdConfiguration" /> zurück oder legt dieses fest.
		/// </summary>
		internal CmdConfiguration CmdConfiguration{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Configuration" /> zurück oder legt dieses fest.
		/// </summary>
		internal Configuration Configuration{ get; set; }

		/// <summary>
		/// Gibt das <see cref="DiagnosticRegister" /> zurück oder legt dieses fest.
		/// </summary>
		internal DiagnosticRegister DiagnosticRegister{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Task" /> zurück oder legt dieses fest.
		/// </summary>
		internal Task Task{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="DriverInstance" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="dtmProxy" />
		internal DriverInstance( IXmlGenerationContext context, IDtmProxy dtmProxy ) {
			// landaliaVersion is a Byte here and set to 1, while the enclosing Driver element
			// carries version 4.
			this.LandaliaVersion = 1;
			// The bus instance name is always the fixed value IBS1 and is not taken from the
			// project.
			this.BusInstanceName = "IBS1";
			// All child sections are built from the same dtmProxy, and the context is passed on to
			// them.
			this.Interbus = new Interbus( context, dtmProxy );
			this.Slave = new Slave( context, dtmProxy );
			this.CmdConfiguration = new CmdConfiguration( context, dtmProxy );
			this.Configuration = new Configuration( context, dtmProxy );
			this.DiagnosticRegister = new DiagnosticRegister( context, dtmProxy );
			this.Task = new Task( context, dtmProxy );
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
			writer.WriteStartElement( "DriverInstance" );
			writer.WriteStartAttribute( "busInstanceName" );
			writer.WriteValue( this.BusInstanceName );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "landaliaVersion" );
			writer.WriteValue( this.LandaliaVersion );
			writer.WriteEndAttribute();
			// The sections are written in a fixed order, INTERBUS, SLAVE, CMD_CONFIGURATION,
			// CONFIGURATION, DIAGNOSTIC_REGISTERS and TASK, which the schema may expect.
			this.Interbus.WriteXml( writer );
			this.Slave.WriteXml( writer );
			this.CmdConfiguration.WriteXml( writer );
			this.Configuration.WriteXml( writer );
			this.DiagnosticRegister.WriteXml( writer );
			this.Task.WriteXml( writer );
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
