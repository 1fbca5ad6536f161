using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.Common
{
    /// <summary>
    /// Helper Class for xml import, export
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Gets the obj by XML.
        /// </summary>
        /// <typeparam name="T">type of object</typeparam>
        /// <param name="xml">string from xml file as xsml document</param>
        /// <returns>object from xml file</returns>
        public static T GetObjByXml<T>(string xml) where T : class, new()
        {
            // The serializer is built for T, so the root element of the text must match how T
            // serializes, or Deserialize throws.
            XmlSerializer xs = new XmlSerializer(typeof(T));
            XmlReader xr = XmlReader.Create(new StringReader(xml));

            // The cast with as cannot throw here; a document of the wrong shape makes Deserialize
            // throw instead.
            return xs.Deserialize(xr) as T;
        }

        /// <summary>
        /// Gets the object by file.
        /// </summary>
        /// <typeparam name="T">type of object</typeparam>
        /// <param name="filename">path and name of the xml file</param>
        /// <returns>object from xml file</returns>
        public static T GetObjByFile<T>(string filename) where T : class, new()
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            // The using block closes the file even when Deserialize throws on malformed XML.
            using (XmlReader xr = XmlReader.Create(filename))
            {
                return xs.Deserialize(xr) as T;
            }
        }


        /// <summary>
        /// Gets an string in xml document format with information about the object.
        /// </summary>
        /// <param name="obj">object that should be serialized</param>
        /// <returns>string in xml document format</returns>
        public static string GetXml(object obj)
        {
            // The defaults drop both the XML declaration and the xmlns:xsi and xmlns:xsd
            // attributes, which gives a bare element.
            return GetXml(obj, true, true);
        }

        /// <summary>
        /// Writes the serialized object to a file.
        /// </summary>
        /// <param name="obj">object that should be serialized</param>
        ///  <param name="filename">full path and name of the file to which the serialized object be saved</param>
        public static void WriteToFile(object obj, string filename)
        {
            // The serializer uses the runtime type of obj, so a derived type writes its own
            // members; a null obj throws here.
            XmlSerializer xs = new XmlSerializer(obj.GetType());
            using (XmlWriter xw = XmlWriter.Create(filename))
            {
                xs.Serialize(xw, obj);
            }
        }

        /// <summary>
        /// Gets an string in xml document format with information about the object.
        /// Flags for the decision whether xml information to namespaces and declarations are omitted.
        /// </summary>
        /// <param name="obj">object that should be serialized</param>
        /// <param name="omitXmlDecl">flas if xml declaration should be omitted</param>
        /// <param name="omitXmlNs">flag if default namespaces should be omitted</param>
        /// <returns></returns>
        public static string GetXml(object obj, bool omitXmlDecl, bool omitXmlNs)
        {
            StringBuilder sb = new StringBuilder();
            XmlSerializer xs = new XmlSerializer(obj.GetType());

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = omitXmlDecl;

            XmlSerializerNamespaces xns = new XmlSerializerNamespaces();
            if (omitXmlNs)
            {
                // Mapping the empty prefix to the empty namespace stops the serializer from
                // writing the default xsi and xsd namespace attributes.
                xns.Add("", "");
            }

            // Writing into a StringBuilder makes a kept declaration report utf-16, because the
            // result is a .NET string.
            XmlWriter xw = XmlWriter.Create(sb, settings);
            xs.Serialize(xw, obj, xns);

            return sb.ToString();
        }
    }
}
