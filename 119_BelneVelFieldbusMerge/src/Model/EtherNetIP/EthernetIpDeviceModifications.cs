/*
 * Describes, for XmlSerializer, the XML tree that lists what differs in an EtherNet/IP device: a
 * Device root with an address setting, a list of connections and a chassis of modules, whose
 * connections carry keying, general and configuration parameters. Every leaf Param holds the same
 * attributes (Name, OldValue, NewValue, Unit and State), but each position in the tree has its own
 * class because the types are anonymous and bound to where they appear. Properties without
 * XmlAttribute become child elements named after the property, and arrays marked XmlElement repeat
 * their items directly without a wrapper element.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP
{
    /// <summary>
    /// The modifications an EtherNet/IP device DTM reports between its configuration and another one: the &lt;Device&gt;
    /// element with its address setting, its connections and the modules of its chassis.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "Device")]
    public class EthernetIpDeviceModifications
    {
        /// <summary>
        /// Each of the three parts is an optional child element, and a null property leaves that
        /// element out when writing.
        /// </summary>
        public DeviceAddressSetting AddressSetting { get; set; }

        public DeviceConnections Connections { get; set; }

        public DeviceChassis Chassis { get; set; }
    }

    /// <summary>
    /// Holds the single address parameter of the device together with the setting's name.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceAddressSetting
    {
        public DeviceAddressSettingParam Param { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>
    /// One changed value with its old and new text, unit and change state; all attributes are
    /// strings, so numbers are kept exactly as written.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceAddressSettingParam
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>"Modified", "Removed", "Added" or "New"; absent when unchanged.</summary>
        [XmlAttribute]
        public string State { get; set; }
    }

    /// <summary>
    /// Wraps the repeated Connection elements of the device.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnections
    {
        [XmlElement("Connection")]
        public DeviceConnectionsConnection[] Connection { get; set; }
    }

    /// <summary>
    /// A connection reports its own change in attributes, like a Param does, and reports its
    /// parameters in three child sections.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnection
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>"Modified", "Removed", "Added" or "New"; absent when unchanged.</summary>
        [XmlAttribute]
        public string State { get; set; }

        /// <summary>
        /// Label is an extra attribute that the Param classes lack.
        /// </summary>
        [XmlAttribute]
        public string Label { get; set; }

        /// <summary>
        /// Keying holds just one Param, unlike the keying of a chassis module connection, which is
        /// a list.
        /// </summary>
        public DeviceConnectionsConnectionKeying Keying { get; set; }

        public DeviceConnectionsConnectionConfigParamList ConfigParamList { get; set; }

        public DeviceConnectionsConnectionGeneral General { get; set; }
    }

    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionKeying
    {
        public DeviceConnectionsConnectionKeyingParam Param { get; set; }
    }

    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionKeyingParam
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>"Modified", "Removed", "Added" or "New"; absent when unchanged.</summary>
        [XmlAttribute]
        public string State { get; set; }
    }

    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionConfigParamList
    {
        /// <summary>
        /// The configuration list holds one named parameter group, not an array.
        /// </summary>
        public DeviceConnectionsConnectionConfigParamListParamGroup ParamGroup { get; set; }
    }

    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionConfigParamListParamGroup
    {
        /// <summary>
        /// The group's parameters repeat as Param elements directly inside it.
        /// </summary>
        [XmlElement("Param")]
        public DeviceConnectionsConnectionConfigParamListParamGroupParam[] Param { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>
    /// A parameter of the configuration group, with the common Param attributes.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionConfigParamListParamGroupParam
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>"Modified", "Removed", "Added" or "New"; absent when unchanged.</summary>
        [XmlAttribute]
        public string State { get; set; }
    }

    /// <summary>
    /// General mixes loose Param elements and named ParamGroup elements; the two arrays are written
    /// in declaration order, with loose parameters first.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionGeneral
    {
        [XmlElement("Param")]
        public DeviceConnectionsConnectionGeneralParam[] Param { get; set; }

        [XmlElement("ParamGroup")]
        public DeviceConnectionsConnectionGeneralParamGroup[] ParamGroup { get; set; }
    }

    /// <summary>
    /// A loose general parameter with the common Param attributes.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionGeneralParam
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>"Modified", "Removed", "Added" or "New"; absent when unchanged.</summary>
        [XmlAttribute]
        public string State { get; set; }
    }

    /// <summary>
    /// A named group of general parameters of a connection.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionGeneralParamGroup
    {
        [XmlElement("Param")]
        public DeviceConnectionsConnectionGeneralParamGroupParam[] Param { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>
    /// A parameter inside a general group.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceConnectionsConnectionGeneralParamGroupParam
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>"Modified", "Removed", "Added" or "New"; absent when unchanged.</summary>
        [XmlAttribute]
        public string State { get; set; }
    }

    /// <summary>
    /// Lists the modules of the device's chassis as repeated Module elements.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassis
    {
        [XmlElement("Module")]
        public DeviceChassisModule[] Module { get; set; }
    }

    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModule
    {
        /// <summary>
        /// The module's own connections; the module itself carries no old or new values, only Name
        /// and State.
        /// </summary>
        public DeviceChassisModuleConnections Connections { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>Set when the whole module was added or removed.</summary>
        [XmlAttribute]
        public string State { get; set; }
    }

    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnections
    {
        [XmlElement("Connection")]
        public DeviceChassisModuleConnectionsConnection[] Connection { get; set; }
    }

    /// <summary>
    /// A connection of a chassis module; unlike a device connection, it has no attributes of its
    /// own, only child sections.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnection
    {
        /// <summary>
        /// XmlArrayItem keeps a Keying wrapper element with one Param element per entry; the
        /// initializer gives a new connection an empty array instead of null.
        /// </summary>
        [XmlArrayItem("Param", IsNullable = false)]
        public DeviceChassisModuleConnectionsConnectionParam[] Keying { get; set; } = new DeviceChassisModuleConnectionsConnectionParam[0];

        public DeviceChassisModuleConnectionsConnectionGeneral General { get; set; }

        /// <summary>
        /// The module connection's configuration section, typed separately from the device
        /// connection's.
        /// </summary>
        public DeviceChassisModuleConnectionsConnectionConfigParamList ConfigParamList { get; set; }
    }

    /// <summary>
    /// Same attributes as the other Param classes, used here for keying entries.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionParam
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string OldValue { get; set; }

        [XmlAttribute]
        public string NewValue { get; set; }

        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>"Modified", "Removed", "Added" or "New"; absent when unchanged.</summary>
        [XmlAttribute]
        public string State { get; set; }
    }

    /// <summary>
    /// The general section of a module connection, holding loose parameters and named groups like
    /// the device connection's section.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    [Serializable]
    public class DeviceChassisModuleConnectionsConnectionGeneral
    {
        /// <summary>
        /// Starts as an empty array, so a newly created section never holds null here.
        /// </summary>
        [XmlElement("Param")]
        public DeviceChassisModuleConnectionsConnectionGeneralParam[] Param { get; set; } = new DeviceChassisModuleConnectionsConnectionGeneralParam[0];

        [XmlElement("ParamGroup")]
        public DeviceChassisModuleConnectionsConnectionGeneralParamGroup[] ParamGroup { get; set; }
    }
}
