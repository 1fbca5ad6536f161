/*
 * Reads a parameter value out of an XML description string: the value attribute of the first
 * ControlData element at any depth, or null when there is none.
 */
using System.Xml;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    class EtherNetIpParameterValueProvider : IEtherNetIpLocalSlaveParameterValueProvider
    {
        public static string GetValueFromDescription(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // Malformed XML throws XmlException here instead of returning null.
            doc.LoadXml(xml);
            XmlNodeList nodes = doc.SelectNodes("//ControlData/@value");
            if (nodes?.Count == 0)
            {
                return null;
            }
            var node = nodes?.Item(0);

            return node?.InnerText;
        }
        string IEtherNetIpLocalSlaveParameterValueProvider.GetValueFromDescription(string descriptionString)
        {
            return GetValueFromDescription(descriptionString);
        }
    }
}
