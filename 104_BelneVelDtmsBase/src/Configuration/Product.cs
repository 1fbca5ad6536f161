using System.Xml;
using System.Xml.Serialization;

using BelneVel.CoreUtil.Misc;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Configuration
{
	/// <summary>
	/// Defines a product and its firmware compatibility.
	/// </summary>
	public class Product : IXmlReadable
	{
		/// <summary>
		/// Gets the product's class in which it is applicable firmware-depended.
		/// </summary>
		/// <seealso cref="ProductClass"/>
		public string Class { get; set; }

		/// <summary>
		/// Gets a flag that represents the products in which this product is applicable firmware-depended.  
		/// </summary>
        public ProductClass ProductClass { get; internal set; }

		/// <summary>
		/// Gets the version range.
		/// </summary>
		/// <remarks>
		/// A version range can be defined through the following patterns:
		/// <list type="bullet">
		/// <item><description><c>1.0.0.0</c> the only version given will be the only version this product is applicable to</description></item>
		/// <item><description><c>1.0.0.0-3.0.0.0</c> both versions are given forming a range in which this product is applicable to</description></item>
		/// <item><description><c>1.0.0.0,2.0.0.0,3.0.0.0</c> a set of versions in which this product is applicable to</description></item>
		/// <item><description><c>1.0.0.0-3.0.0.0,4.0.0.0-6.0.0.0</c> a combination of the two last features in which this product is applicable to</description></item>
		/// </list>
		/// </remarks>
		public string Version { get; set; }

		/// <summary>
		/// Determines whether the specified firmware information matches the 
		/// defined <see cref="Version"/> and <see cref="Class"/>
		/// </summary>
		/// <param name="infoFirmwareVersion">The firmware version the product is joined with.</param>
		/// <param name="infoProductClass">The flag that represents the product's class the <paramref name="infoFirmwareVersion"/> belongs to.</param>
		/// <returns>
		///   <see langword="true"/> if the version of the firmware satisfies the firmware requirements of the product; otherwise <see langword="false"/>.
		/// </returns>
		public bool Matches(string infoFirmwareVersion, ProductClass infoProductClass)
        {
            // Every flag of the given class must be set in ProductClass; an info class of zero
            // therefore always passes the class test.
            return (this.ProductClass & infoProductClass) == infoProductClass && new VersionRangeParser().IsInRange(infoFirmwareVersion, Version);
		}

		/// <summary>
		/// Deserializes this instance from the current node of the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> that represents a sub tree.</param>
		public void ReadXml(XmlReader reader)
		{
			SerializerHelper.Expect(reader, XmlNodeType.Element, "Product");

			// IsEmptyElement must be read while the reader is still on the element, before
			// attribute navigation moves it.
			var empty = reader.IsEmptyElement;

			// Child elements are skipped; only the attributes carry data.
			ReadProductElement(reader);

			if (!empty)
			{
				ReadElement(reader);	
			}
		}

		private static void ReadElement(XmlReader reader)
		{
			// Stops at the first end element, so nested children would end reading early.
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					return;
				}

				if (reader.NodeType != XmlNodeType.Whitespace
                    && reader.NodeType != XmlNodeType.Comment
                    && reader.NodeType != XmlNodeType.Element)
				{
					SerializerHelper.UnexpectedNodeType(reader);
				}
			}
		}

		private void ReadProductElement(XmlReader reader)
		{
			// Attributes are walked by index; any name other than xmlns, a namespace declaration,
			// Version or Class is reported as unexpected.
			for (int i = reader.AttributeCount - 1; i >= 0; i--)
			{
				reader.MoveToAttribute(i);

				switch (reader.Name)
				{
					case "xmlns":
						continue;
					case "Version":
						Version = reader.ReadContentAsString();
						continue;
                    case "Class":
                        Class = reader.ReadContentAsString();
                        // Throws when Class is not a name of ProductClass; comma-separated names
                        // combine flags.
                        ProductClass = (ProductClass) System.Enum.Parse(typeof (ProductClass), Class);
                        continue;
				}

				if (reader.Prefix == "xmlns")
				{
					continue;
				}

				SerializerHelper.UnexpectedAttribute(reader);
			}
		}
	}
}
