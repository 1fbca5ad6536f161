using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1
{
	#region Type: InterbusRoot

	/// <summary>
	/// Dok für <see cref="InterbusRoot" />.
	/// </summary>
	internal class InterbusRoot : IConfigurationDom
	{
		/// <summary>
		/// Gibt den <see cref="DriverInstance" /> zurück oder legt diesen fest.
		/// </summary>
		public Collection<InterbusInstance> DriverInstance{ get; set; }

		/// <summary>
		/// Gibt die <see cref="LandaliaVersion" /> zurück oder legt diese fest.
		/// </summary>
		public Int32 LandaliaVersion{ get; set; }

		/// <summary>
		/// Gibt den <see cref="BusName" /> zurück oder legt diesen fest.
		/// </summary>
		public String BusName{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="InterbusRoot" />-Klasse.
		/// </summary>
		[UseAsMockUp]
		public InterbusRoot() {}

		#endregion

		#region Interfaces

		#region IConfigurationDom

		/// <seealso cref="IConfigurationDom.Initialize" />
		public void Initialize( IXmlGenerationContext context, Object target ) {
			// The null check comes first because the bus lookup and every InterbusInstance need
			// the context.
			if( context == null ) {
				throw new ArgumentNullException( "context" );
			}

			// The landaliaVersion attribute of the written Driver element is always 2 for this
			// layout.
			LandaliaVersion = 2;

			// Only the Interbus entry of the fieldbus table is used, and the target argument is
			// ignored.
			IBusType bus = context.Fieldbusses[ Fieldbus.Interbus ];
			BusName = bus.Name;

			DriverInstance = new Collection<InterbusInstance>();
			// Each bus instance becomes one DriverInstance element, and its signals are collected
			// and merged in the InterbusInstance constructor.
			foreach( IBusInstance instance in bus.Instances ) {
				DriverInstance.Add( new InterbusInstance( context, instance ) );
			}
		}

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
			writer.WriteStartElement( "Driver" );
			// The schema location is written with the xsi prefix of the standard XML Schema
			// instance namespace and points to a path on the controller.
			writer.WriteAttributeString( "xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/Interbus.xsd" );
			writer.WriteStartAttribute( "landaliaVersion" );
			writer.WriteValue( LandaliaVersion );
			writer.WriteEndAttribute();
			writer.WriteAttributeString( "busName", BusName );

			// Elements are written by hand, not through the XmlSerializer attributes on the
			// element classes, so the names here decide the output.
			foreach( InterbusInstance driver in DriverInstance ) {
				writer.WriteStartElement( "DriverInstance" );
				writer.WriteAttributeString( "busInstanceName", driver.BusInstanceName );

				writer.WriteStartElement( "Signals" );
				foreach( InterbusSignal signal in driver.Signals ) {
					writer.WriteStartElement( "Signal" );

					writer.WriteStartElement( "Type" );
					// The enum names are written with ToString, so renaming an enum member changes
					// the XML.
					writer.WriteAttributeString( "inoutType", signal.Type.InOutType.ToString() );
					writer.WriteAttributeString( "direction", signal.Type.Direction.ToString() );
					writer.WriteStartAttribute( "byteWidth" );
					// The values are written as Int32 so that the unsigned 16-bit values appear as
					// plain decimal numbers.
					writer.WriteValue( signal.Type.ByteWidth );
					writer.WriteEndAttribute();
					writer.WriteEndElement();

					writer.WriteStartElement( "ProcessData" );
					writer.WriteStartAttribute( "byteOffset" );
					writer.WriteValue( signal.ProcessData.ByteOffset );
					writer.WriteEndAttribute();
					writer.WriteEndElement();

					writer.WriteStartElement( "Bus" );
					writer.WriteStartAttribute( "byteOffset" );
					writer.WriteValue( signal.Bus.ByteOffset );
					writer.WriteEndAttribute();
					writer.WriteEndElement();

					writer.WriteEndElement();
				}

				// The first end tag closes Signals and the second closes DriverInstance; this
				// order must match the start tags above.
				writer.WriteEndElement();
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
