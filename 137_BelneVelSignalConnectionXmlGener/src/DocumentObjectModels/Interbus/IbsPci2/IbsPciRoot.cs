using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.IbsPci2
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
		/// Gets or sets the <see cref="Version" />.
		/// </summary>
		internal Version Version
		{
			get;
			set;
		}

		/// <summary>
		/// Gibt das <see cref="DriverInstance" /> zurück oder legt dieses fest.
		/// </summary>
		internal IbsPci1.DriverInstance DriverInstance{ get; set; }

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

			// A target that is not an IDtmProxy, null included, is rejected with
			// ArgumentNullException.
			if( ! ( target is IDtmProxy ) ) {
				throw new ArgumentNullException( "target" );
			}

			// The Version is set before anything else so that WriteXml, which calls it without a
			// null check, always has one after Initialize.
			this.Version = new Version(string.Empty, string.Empty, 100);

			IDtmProxy dtmProxy = (IDtmProxy)target;

			this.LandaliaVersion = 4;
			this.BusName = "IBusDrv";
			// The IbsPci1 DriverInstance is reused, so its content is the same as in the IbsPci1
			// layout, with the extra Version element before it.
			this.DriverInstance = new IbsPci1.DriverInstance( context, dtmProxy );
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
			writer.WriteAttributeString( "xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/ibspci.xsd" );
			// Unlike in the Interbus2 root, Version is not checked for null here, so WriteXml must
			// only be called after Initialize.
			this.Version.WriteXml(writer);
			this.DriverInstance.WriteXml( writer );
			writer.WriteEndElement();
		}

		#endregion
	}

	#endregion
}
