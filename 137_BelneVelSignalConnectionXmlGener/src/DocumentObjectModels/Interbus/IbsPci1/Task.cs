using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.IbsPci1
{
	#region Type: Task

	/// <summary>
	/// Dok für <see cref="Task" />.
	/// </summary>
	internal class Task : IXmlSerializable
	{
		/// <summary>
		/// Gibt das <see cref="Autorestart" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Autorestart{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="Task" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="dtmProxy" />
		internal Task( IXmlGenerationContext context, IDtmProxy dtmProxy ) {
			// The restart value is read once from dtmProxy; the context is not used.
			this.Autorestart = dtmProxy.GetTaskAutorestart();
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
			// The element is written last inside DriverInstance, and its names are upper case to
			// match the controller schema.
			writer.WriteStartElement( "TASK" );
			writer.WriteStartAttribute( "AUTORESTART" );
			writer.WriteValue( this.Autorestart );
			writer.WriteEndAttribute();
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
