/*
 * Reads the Name and ProductCode attributes of a LandaliaEtherCatDevice element; child content is
 * not read.
 */
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCat.DeviceModel;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    /// <summary>
    /// Minimum Object-Model for Landalia Ethercat Devices: Name, ProductCode
    /// </summary>
    class LandaliaEtherCatDevice : IXmlReadable
    {
        internal string Name
        {
            get; set;
        }

        internal uint ProductCode
        {
            get; set;
        }

        #region IXmlReadable-Implementierung

        public void ReadXml(XmlReader reader)
        {
            reader.Expect(XmlNodeType.Element, "LandaliaEtherCatDevice");
            // Every other attribute, namespace declarations included, goes to UnexpectedAttribute.
            // The reader is left on the last attribute, and a missing attribute leaves Name null
            // or ProductCode 0 on a new instance.
            for (int i = 0; i < reader.AttributeCount; ++i)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                case "Name":
                        this.Name = reader.ReadContentAsString();
                        break;
                case "ProductCode":
                        this.ProductCode = reader.ReadContentAsUInt();
                        break;
                    default:
                        reader.UnexpectedAttribute();
                        break;
                }
            }
        }

        #endregion
    }
}
