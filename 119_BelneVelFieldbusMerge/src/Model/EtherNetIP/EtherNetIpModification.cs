/*
 * Turns an EtherNet/IP device-modification XML document, from a file or a string, into an
 * EthernetIpDeviceModifications object graph with XmlSerializer, and declares the serializable
 * classes for the chassis-module connection part of that graph. Each class maps one XML element:
 * simple values arrive as attributes (Name, OldValue, NewValue, Unit, State), and nested groups
 * arrive as child elements. The modifications extractor reads the resulting graph and turns each
 * State attribute into an added, removed or modified difference. The two parse methods are
 * independent and keep no state between calls.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Utils;
using System.Linq;
using System.Text;
using System.Xml;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    /// <summary>
    /// Parser for an EtherNet/IP device modification
    /// </summary>
    internal static class EthernetIpModificationParser
    {
        /// <summary>
        /// Returns the parsed EtherNet/IP device modification from XML file.
        /// </summary>
        /// <param name="filePath">XML file path</param>
        /// <returns>Instance of <see cref="EthernetIpDeviceModifications"/></returns>
        internal static EthernetIpDeviceModifications ParseFromXmlFile(string filePath)
        {
            // A new serializer is built for the root type on each call; if the document's root
            // element does not match that type, Deserialize throws and the catch below turns the
            // failure into null.
            XmlSerializer deserializer = new XmlSerializer(typeof(EthernetIpDeviceModifications));

            // XmlReader.Create is outside the try, so a missing or unreadable file raises its
            // exception to the caller instead of returning null; the using closes the file on
            // every path.
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                try
                {
                    // Malformed XML or a root element that does not match lands in the catch
                    // instead of reaching the caller.
                    return deserializer.Deserialize(reader) as EthernetIpDeviceModifications;
                }
                catch (System.Exception ex)
                {
                    // A deserialization failure is only written to the console, so callers must
                    // check the result for null.
                    System.Console.WriteLine(ex.Message);
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns the parsed EtherNet/IP device modification from XML string.
        /// </summary>
        /// <param name="text">XML string</param>
        /// <returns>Instance of <see cref="EthernetIpDeviceModifications"/></returns>
        internal static EthernetIpDeviceModifications ParseFromXmlString(string text)
        {
            // This variant has no catch, so malformed XML or a root element that does not match
            // surfaces as an InvalidOperationException from Deserialize.
            XmlSerializer serializer = new XmlSerializer(typeof(EthernetIpDeviceModifications));

            // The string is turned into UTF-8 bytes and wrapped in a stream for XmlReader; a null
            // text throws ArgumentNullException from GetBytes.
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            using (XmlReader reader = XmlReader.Create(ms))
            {
                // The direct cast throws, rather than giving null, if the result has another type.
                return (EthernetIpDeviceModifications)serializer.Deserialize(reader);
            }
        }
    }

    /// <summary>
    /// One leaf parameter under a chassis-module connection's General section; all five values are
    /// XML attributes, and the State text decides whether the extractor shows OldValue, NewValue or
    /// both.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionGeneralParam
    {
        private string nameField;

        private string oldValueField;

        private string newValueField;

        private string unitField;

        /// <summary>
        /// Raw state text; the extractor treats anything other than Modified, Removed, Added or New
        /// as unchanged.
        /// </summary>
        private string stateField;

        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute()]
        public string OldValue
        {
            get
            {
                return this.oldValueField;
            }
            set
            {
                this.oldValueField = value;
            }
        }

        [XmlAttribute()]
        public string NewValue
        {
            get
            {
                return this.newValueField;
            }
            set
            {
                this.newValueField = value;
            }
        }

        [XmlAttribute()]
        public string Unit
        {
            get
            {
                return this.unitField;
            }
            set
            {
                this.unitField = value;
            }
        }

        [XmlAttribute()]
        public string State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }
    }
    /// <summary>
    /// A named group of General parameters; Param has no XmlElement attribute, so it binds a single
    /// child element named Param, not a list.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionGeneralParamGroup
    {
        /// <summary>
        /// Bound to one Param child element and left null when that element is absent.
        /// </summary>
        private DeviceChassisModuleConnectionsConnectionGeneralParamGroupParam paramField;

        private string nameField;

        public DeviceChassisModuleConnectionsConnectionGeneralParamGroupParam Param
        {
            get
            {
                return this.paramField;
            }
            set
            {
                this.paramField = value;
            }
        }

        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }
    /// <summary>
    /// The single parameter inside a General parameter group, with the same attributes as the flat
    /// parameter except Unit.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionGeneralParamGroupParam
    {
        private string nameField;

        private string oldValueField;

        private string newValueField;

        private string stateField;

        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute()]
        public string OldValue
        {
            get
            {
                return this.oldValueField;
            }
            set
            {
                this.oldValueField = value;
            }
        }

        [XmlAttribute()]
        public string NewValue
        {
            get
            {
                return this.newValueField;
            }
            set
            {
                this.newValueField = value;
            }
        }

        [XmlAttribute()]
        public string State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }
    }
    /// <summary>
    /// Wrapper for a connection's configuration parameter list, holding one optional ParamGroup
    /// child element; the extractor adds nothing from the list when the group is absent.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionConfigParamList
    {
        private DeviceChassisModuleConnectionsConnectionConfigParamListParamGroup paramGroupField;

        public DeviceChassisModuleConnectionsConnectionConfigParamListParamGroup ParamGroup
        {
            get
            {
                return this.paramGroupField;
            }
            set
            {
                this.paramGroupField = value;
            }
        }
    }
    /// <summary>
    /// A named group of configuration parameters, read by the extractor's chassis branch.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionConfigParamListParamGroup
    {
        private DeviceChassisModuleConnectionsConnectionConfigParamListParamGroupParam[] paramField;

        private string nameField;

        /// <summary>
        /// XmlElement("Param") on the array maps each repeated Param child element straight into
        /// it, with no wrapping array element.
        /// </summary>
        [XmlElement("Param")]
        public DeviceChassisModuleConnectionsConnectionConfigParamListParamGroupParam[] Param
        {
            get
            {
                return this.paramField;
            }
            set
            {
                this.paramField = value;
            }
        }

        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }
    /// <summary>
    /// One configuration parameter with its old and new value, unit and change state; the extractor
    /// reads Name, OldValue, NewValue and State but not Unit.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionConfigParamListParamGroupParam
    {
        private string nameField;

        private string oldValueField;

        private string newValueField;

        private string unitField;

        private string stateField;

        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute()]
        public string OldValue
        {
            get
            {
                return this.oldValueField;
            }
            set
            {
                this.oldValueField = value;
            }
        }

        [XmlAttribute()]
        public string NewValue
        {
            get
            {
                return this.newValueField;
            }
            set
            {
                this.newValueField = value;
            }
        }

        [XmlAttribute()]
        public string Unit
        {
            get
            {
                return this.unitField;
            }
            set
            {
                this.unitField = value;
            }
        }

        [XmlAttribute()]
        public string State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }
    }
}
