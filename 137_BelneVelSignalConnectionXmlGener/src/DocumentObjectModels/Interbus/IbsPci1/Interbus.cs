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
	#region Type: Interbus

	/// <summary>
	/// Dok für <see cref="Interbus" />.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
	internal class Interbus : IXmlSerializable
	{
		/// <summary>
		/// Gibt das <see cref="Boardnumber" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Boardnumber{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="Interbus" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="dtmProxy" />
		internal Interbus( IXmlGenerationContext context, IDtmProxy dtmProxy ) {
			// The board number is read once from dtmProxy; the context is not used.
			this.Boardnumber = dtmProxy.GetInterbusBoardnumber();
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
			// The element and attribute names are upper case to match the controller schema.
			writer.WriteStartElement( "INTERBUS" );
			writer.WriteStartAttribute( "BOARDNUMBER" );
			writer.WriteValue( this.Boardnumber );
			writer.WriteEndAttribute();
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
