using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus2
{
	#region Type: InterbusRoot

	/// <summary>
	/// Doc for <see cref="InterbusRoot" />.
	/// </summary>
	internal class InterbusRoot : IConfigurationDom
	{
		/// <summary>
		/// Gets or sets the <see cref="Version" />.
		/// </summary>
		internal Version Version
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="DriverInstance" />.
		/// </summary>
		internal Collection<InterbusInstance> DriverInstance
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="LandaliaVersion" />.
		/// </summary>
		internal Int32 LandaliaVersion
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="BusName" />.
		/// </summary>
		internal String BusName
		{
			get;
			set;
		}

		#region IConfigurationDom

		/// <summary>
		/// Initializes this instance using given context and target.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="target">The target.</param>
		/// <exception cref="ArgumentNullException">context != null</exception>
		public void Initialize(IXmlGenerationContext context, Object target)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// Version 2 keeps landaliaVersion the same as in the Interbus1 layout; the difference
			// from that layout is the extra Version element.
			this.LandaliaVersion = 2;
			// The Version created here is written as a child of Driver before the driver
			// instances.
			this.Version = new Version(string.Empty, string.Empty, 100);

			// The Interbus1 InterbusInstance is reused, so signal collection and merging work the
			// same as in the Interbus1 layout.
			IBusType bus = context.Fieldbusses[Fieldbus.Interbus];
			this.BusName = bus.Name;

			// The target argument is ignored, and each bus instance becomes one DriverInstance
			// element.
			this.DriverInstance = new Collection<InterbusInstance>();
			foreach (IBusInstance instance in bus.Instances)
			{
				this.DriverInstance.Add(new InterbusInstance(context, instance));
			}
		}


		/// <summary>
		/// This method is reserved and should not be used.
		/// When implementing the <see cref="T:System.Xml.Serialization.IXmlSerializable"/>
		/// interface, you should return null (Nothing in Visual Basic) from this method,
		/// and instead, if specifying a custom schema is required, apply the
		/// <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/> to the class.
		/// </summary>
		/// <returns>An <see cref="T:System.Xml.Schema.XmlSchema" />
		/// that describes the XML representation of the object that is produced by the
		///
		/// <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)" />
		/// method
		/// and consumed by the
		/// <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)" />
		/// method.</returns>
		public XmlSchema GetSchema()
		{
			// Returning null is what IXmlSerializable expects when no schema is supplied through
			// this method.
			return null;
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader"></see>
		///  stream from which the object is deserialized.</param>
		public void ReadXml(XmlReader reader)
		{
			// This DOM is only written to XML and is never read back from it.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Converts an object into its XML representation.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"></see>
		///  stream to which the object is serialized.</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Driver");
			writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "/Roboter/Config/System/Common/Schemes/Interbus.xsd");
			// Here landaliaVersion is written with ToString, while the Interbus1 root writes the
			// same value with WriteValue.
			writer.WriteAttributeString("landaliaVersion", this.LandaliaVersion.ToString());
			writer.WriteAttributeString("busName", this.BusName);
			// Version is checked for null because it is set only by Initialize; a root that was
			// never initialized still writes without it.
			if (this.Version != null)
			{
				// The Version element must come before the DriverInstance elements, which sets the
				// child order inside Driver.
				this.Version.WriteXml(writer);
			}
			foreach (InterbusInstance driver in this.DriverInstance)
			{
				writer.WriteStartElement("DriverInstance");
				writer.WriteAttributeString("busInstanceName", driver.BusInstanceName);

				writer.WriteStartElement("Signals");
				// The signal elements are written the same way as in the Interbus1 root, so a
				// change to either writer should be made in both.
				foreach (InterbusSignal signal in driver.Signals)
				{
					writer.WriteStartElement("Signal");

					writer.WriteStartElement("Type");
					writer.WriteAttributeString("inoutType", signal.Type.InOutType.ToString());
					writer.WriteAttributeString("direction", signal.Type.Direction.ToString());
					writer.WriteStartAttribute("byteWidth");
					writer.WriteValue(signal.Type.ByteWidth);
					writer.WriteEndAttribute();
					writer.WriteEndElement();

					writer.WriteStartElement("ProcessData");
					writer.WriteStartAttribute("byteOffset");
					writer.WriteValue(signal.ProcessData.ByteOffset);
					writer.WriteEndAttribute();
					writer.WriteEndElement();

					writer.WriteStartElement("Bus");
					writer.WriteStartAttribute("byteOffset");
					writer.WriteValue(signal.Bus.ByteOffset);
					writer.WriteEndAttribute();
					writer.WriteEndElement();

					writer.WriteEndElement();
				}

				// The first end tag closes Signals and the second closes DriverInstance.
				writer.WriteEndElement();
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		#endregion
	}

	#endregion
}
