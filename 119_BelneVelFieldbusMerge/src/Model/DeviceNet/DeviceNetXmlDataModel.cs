/*
 * XML-serializable classes that mirror the modification document. The root Device element holds an
 * optional ConnectionConfiguration, an optional DeviceTypeCheck and repeated ParamGroup elements.
 * Each group has a Label attribute and repeated Param elements, whose Name, OldValue, NewValue,
 * State and, in some types, Unit are attributes. Every value stays a raw string, and no type
 * conversion takes place.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.FieldbusMerge.Model.DeviceNet
{
    /// <summary>
    /// XmlRoot requires the document root to be an unqualified element named Device. A document
    /// with any other root name or namespace fails to deserialize.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "Device")]
    public class DeviceNetDeviceModifications
    {
        private DeviceConnectionConfiguration connectionConfigurationField;

        private DeviceDeviceTypeCheck deviceTypeCheckField;

        private DeviceParamGroup[] paramGroupField;

        /// <summary>
        /// Maps the ConnectionConfiguration child element. The extractor checks it for null before
        /// reading its groups.
        /// </summary>
        public DeviceConnectionConfiguration ConnectionConfiguration
        {
            get => connectionConfigurationField;
            set => connectionConfigurationField = value;
        }

        /// <summary>
        /// Filled in by deserialization, but DeviceNetModificationsExtractor never reads it.
        /// </summary>
        public DeviceDeviceTypeCheck DeviceTypeCheck
        {
            get => deviceTypeCheckField;
            set => deviceTypeCheckField = value;
        }

        /// <summary>
        /// XmlElement makes the ParamGroup elements repeat directly under Device, with no wrapper
        /// element. The extractor guards this array against null.
        /// </summary>
        [XmlElement("ParamGroup")]
        public DeviceParamGroup[] ParamGroup
        {
            get => paramGroupField;
            set => paramGroupField = value;
        }
    }

    /// <summary>
    /// Has the same Label plus repeated Param layout as the other group types.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DeviceDeviceTypeCheck
    {
        private string labelField;

        private DeviceDeviceTypeCheckParam[] paramField;

        [XmlAttribute]
        public string Label
        {
            get => labelField;
            set => labelField = value;
        }

        [XmlElement("Param")]
        public DeviceDeviceTypeCheckParam[] Param
        {
            get => paramField;
            set => paramField = value;
        }
    }

    /// <summary>
    /// Unlike the parameter types inside parameter groups, this one has no Unit attribute.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DeviceDeviceTypeCheckParam
    {
        private string nameField;

        private string newValueField;

        private string oldValueField;

        /// <summary>
        /// Raw state text. It is only meaningful once GetModificationState in the extractor has
        /// mapped it.
        /// </summary>
        private string stateField;

        [XmlAttribute]
        public string Name
        {
            get => nameField;
            set => nameField = value;
        }

        [XmlAttribute]
        public string NewValue
        {
            get => newValueField;
            set => newValueField = value;
        }

        [XmlAttribute]
        public string OldValue
        {
            get => oldValueField;
            set => oldValueField = value;
        }

        [XmlAttribute]
        public string State
        {
            get => stateField;
            set => stateField = value;
        }
    }

    /// <summary>
    /// The extractor reads only the groups; this Label attribute is not carried into any difference
    /// record.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DeviceConnectionConfiguration
    {
        private string labelField;

        private DeviceConnectionConfigurationParamGroup[] paramGroupField;

        [XmlAttribute]
        public string Label
        {
            get => labelField;
            set => labelField = value;
        }

        [XmlElement("ParamGroup")]
        public DeviceConnectionConfigurationParamGroup[] ParamGroup
        {
            get => paramGroupField;
            set => paramGroupField = value;
        }
    }

    /// <summary>
    /// The label of each of these groups becomes the name of the Modified record that the extractor
    /// yields for it.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DeviceConnectionConfigurationParamGroup
    {
        private string labelField;

        /// <summary>
        /// Repeated Param elements sit directly inside the group. The extractor skips the group's
        /// children when this array is null.
        /// </summary>
        private DeviceConnectionConfigurationParamGroupParam[] paramField;

        [XmlAttribute]
        public string Label
        {
            get => labelField;
            set => labelField = value;
        }

        [XmlElement("Param")]
        public DeviceConnectionConfigurationParamGroupParam[] Param
        {
            get => paramField;
            set => paramField = value;
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DeviceConnectionConfigurationParamGroupParam
    {
        private string nameField;

        private string newValueField;

        private string oldValueField;

        private string stateField;

        /// <summary>
        /// Unit is deserialized, but the extractor does not pass it into DifferenceInformation.
        /// </summary>
        private string unitField;

        [XmlAttribute]
        public string Name
        {
            get => nameField;
            set => nameField = value;
        }

        [XmlAttribute]
        public string NewValue
        {
            get => newValueField;
            set => newValueField = value;
        }

        [XmlAttribute]
        public string OldValue
        {
            get => oldValueField;
            set => oldValueField = value;
        }

        [XmlAttribute]
        public string State
        {
            get => stateField;
            set => stateField = value;
        }

        [XmlAttribute]
        public string Unit
        {
            get => unitField;
            set => unitField = value;
        }
    }

    /// <summary>
    /// A top-level group; the extractor handles it after every connection-configuration group.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DeviceParamGroup
    {
        private string labelField;

        private DeviceParamGroupParam[] paramField;

        [XmlAttribute]
        public string Label
        {
            get => labelField;
            set => labelField = value;
        }

        [XmlElement("Param")]
        public DeviceParamGroupParam[] Param
        {
            get => paramField;
            set => paramField = value;
        }
    }

    /// <summary>
    /// Carries the same attributes as DeviceConnectionConfigurationParamGroupParam, Unit included.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DeviceParamGroupParam
    {
        private string nameField;

        private string newValueField;

        private string oldValueField;

        private string stateField;

        private string unitField;

        [XmlAttribute]
        public string Name
        {
            get => nameField;
            set => nameField = value;
        }

        [XmlAttribute]
        public string NewValue
        {
            get => newValueField;
            set => newValueField = value;
        }

        [XmlAttribute]
        public string OldValue
        {
            get => oldValueField;
            set => oldValueField = value;
        }

        [XmlAttribute]
        public string State
        {
            get => stateField;
            set => stateField = value;
        }

        [XmlAttribute]
        public string Unit
        {
            get => unitField;
            set => unitField = value;
        }
    }
}
