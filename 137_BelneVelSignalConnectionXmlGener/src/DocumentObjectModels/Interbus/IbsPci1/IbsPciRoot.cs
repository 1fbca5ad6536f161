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
	#region Type: IbsPciRoot

	/// <summary>
	/// Dok für <see cref="IbsPciRoot" />.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
	internal class IbsPciRoot : IConfigurationDom
	{
		/// <summary>
		/// Gibt das <see cref="LandaliaVersion" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 LandaliaVersion{ get; set; }

		/// <summary>
		/// Gibt den <see cref="BusName" /> zurück oder legt diesen fest.
		/// </summary>
		internal String BusName{ get; set; }

		/// <summary>
		/// Gibt das <see cref="DriverInstance" /> zurück oder legt dieses fest.
		/// </summary>
		internal DriverInstance DriverInstance{ get; set; }

		#region IConfigurationDom

		/// <summary>
		/// Initializes this instance using given context and target.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="target">The target.</param>
		/// <exception cref="ArgumentNullException">context != null</exception>
		/// <exception cref="ArgumentNullException">target is IDtmProxy</exception>
		public void Initialize( IXmlGenerationContext context, Object target ) {
			if( context == null ) {
				throw new ArgumentNullException( "context" );
			}

			// A target that is not an IDtmProxy, null included, is rejected, but the exception
			// raised is ArgumentNullException even for a target of the wrong type.
			if( ! ( target is IDtmProxy ) ) {
				throw new ArgumentNullException( "target" );
			}

			IDtmProxy dtmProxy = (IDtmProxy)target;

			// The version 4 and the bus name IBusDrv are fixed values and are not read from the
			// project.
			this.LandaliaVersion = 4;
			this.BusName = "IBusDrv";
			this.DriverInstance = new DriverInstance( context, dtmProxy );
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
			writer.WriteStartAttribute( "busName" );
			writer.WriteValue( this.BusName );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "landaliaVersion" );
			writer.WriteValue( this.LandaliaVersion );
			writer.WriteEndAttribute();
			// Unlike the Interbus roots, this root writes busName and landaliaVersion before the
			// xsi attribute and points to the ibspci schema.
			writer.WriteAttributeString( "xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/ibspci.xsd" );
			this.DriverInstance.WriteXml( writer );
			writer.WriteEndElement();
		}

		#endregion
	}

	#endregion
}
