/*
 * Reads the Slaves element's optional ProcessDataLogicalStartAddress attribute, which may be
 * decimal or 0x-prefixed hexadecimal text. No child content is read here.
 */
using System;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;

namespace BelneVel.Dtms.EtherCat.Configuration
{
    internal class Slaves : IXmlReadable
    {
        /// <summary>
        /// Null when the attribute is missing or its text cannot be parsed.
        /// </summary>
        internal uint? ProcessDataLogicalStartAddress { get; set; }

        #region IXmlReadable Members

        public void ReadXml(System.Xml.XmlReader reader)
        {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "Slaves");

            for (int i = reader.AttributeCount - 1; i >= 0; i--)
            {
                reader.MoveToAttribute(i);

                switch (reader.Name)
                {
                    case "xmlns":
                        continue;

                    case "ProcessDataLogicalStartAddress":
                        string sAttValue = reader.GetAttribute("ProcessDataLogicalStartAddress");
                        ProcessDataLogicalStartAddress = ParseStartAddress(sAttValue);
                        break;

                    default:
                        if (reader.Prefix != "xmlns")
                        {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// NumberStyles.HexNumber does not accept a 0x prefix, so the prefix is cut off first; the
        /// prefix check ignores case. Examples: "0x1000" and "4096" both give 4096, while "0x1G" or
        /// "-1" give null, because every parse exception, overflow included, becomes null.
        /// </summary>
        private static uint? ParseStartAddress(string hex)
        {
            try
            {        
                var style = System.Globalization.NumberStyles.Integer;
                if (hex.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                {
                    hex = hex.Substring(2);
                    style = System.Globalization.NumberStyles.HexNumber;
                }
                return uint.Parse(hex, style);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
