using System;
using System.Xml.Linq;

namespace BelneVel.SignalConnection.Common.Synchronization
{
	/// <summary>
	///     Encapsulates the parameters of an EtherCAT Device.
	/// </summary>
	public class EtherCATDeviceParameters
	{
		/// <summary>
		/// Parsing happens lazily. The document, identity element and previous port are each parsed
		/// or looked up once on first access and then cached.
		/// </summary>
		private readonly string parametersAsString;

		private readonly bool validParameter;

		private XDocument document;

		private XElement identityElement;

		private XElement previousPort;

		/// <summary>
		///     Initializes a new instance of the <see cref="EtherCATDeviceParameters" /> class.
		/// </summary>
		/// <param name="parametersAsString">The XML as string.</param>
		public EtherCATDeviceParameters(string parametersAsString)
		{
			this.parametersAsString = parametersAsString;
			// A null or empty string marks the instance invalid. Every accessor then returns null
			// or false and every setter does nothing, without parsing.
			this.validParameter = !String.IsNullOrEmpty(parametersAsString);
		}

		/// <summary>
		///     Indicates that the current configuration is valid.
		/// </summary>
		public bool IsValid
		{
			// Reading this forces the parse, so malformed XML or a missing or duplicated identity
			// element throws here instead of returning false.
			get { return IdentityElement != null; }
		}

		/// <summary>
		///     Gets/Sets the GUID of the parent device.
		/// </summary>
		public string ParentGuid
		{
			get { return GetAttributeValue(PreviousPort, DtmHelper.FdtNameSpace + "systemTag"); }
			// Setters change the cached document in memory; GetParameterString returns the changed
			// XML.
			set { SetAttributeValue(PreviousPort, DtmHelper.FdtNameSpace + "systemTag", value); }
		}

		/// <summary>
		///     Gets/Sets the parent device-port.
		/// </summary>
		public string ParentPort
		{
			get { return GetAttributeValue(PreviousPort, "port"); }
			set { SetAttributeValue(PreviousPort, "port", value); }
		}

		/// <summary>
		///     Gets/Sets a value indicating whether the DTM is disconnectable from its parent.
		/// </summary>
		public bool Disconnectable
		{
			// Only the exact value "1" counts as true; a missing attribute reads as false.
			get { return GetAttributeValue(IdentityElement, "disconnectable") == "1"; }
			set { SetAttributeValue(IdentityElement, "disconnectable", value ? "1" : "0"); }
		}

		/// <summary>
		///     Gets/Sets the alias name.
		/// </summary>
		public string Alias
		{
			get { return GetAttributeValue(IdentityElement, "alias"); }
			set { SetAttributeValue(IdentityElement, "alias", value); }
		}

		/// <summary>
		///     Gets the physics.
		/// </summary>
		public string Physics
		{
			get { return GetAttributeValue(IdentityElement, "physics"); }
		}

		private XDocument Document
		{
			get
			{
				if (document == null && validParameter)
				{
					document = XDocument.Parse(parametersAsString);
				}

				return document;
			}
		}

		private XElement IdentityElement
		{
			get
			{
				if (identityElement == null && validParameter)
				{
					identityElement = DtmHelper.GetEtherCATDeviceIdentityElement(Document);
				}
				return identityElement;
			}
		}

		private XElement PreviousPort
		{
			get
			{
				if (previousPort == null && validParameter)
				{
					// Can stay null if there is no PreviousPort child; because of the null check
					// it is looked up again on each access, and the getters and setters then treat
					// it as absent.
					previousPort = IdentityElement.Element(DtmHelper.EcatNameSpace + "PreviousPort");
				}
				return previousPort;
			}
		}

		/// <summary>
		///     Gets the parameter string.
		/// </summary>
		/// <returns>the parameter string.</returns>
		public string GetParameterString()
		{
			// Throws if the parameter string was null or empty, because Document is then null.
			return Document.ToString();
		}

		private static string GetAttributeValue(XElement element, XName name)
		{
			if (element == null)
			{
				return null;
			}

			var attribute = element.Attribute(name);
			if (attribute != null)
			{
				return attribute.Value;
			}

			return null;
		}

		private static void SetAttributeValue(XElement element, XName name, string value)
		{
			if (element == null)
			{
				return;
			}

			var attribute = element.Attribute(name);
			if (attribute == null)
			{
				element.Add(new XAttribute(name, value));
			}
			else
			{
				attribute.Value = value;
			}
		}
	}
}
