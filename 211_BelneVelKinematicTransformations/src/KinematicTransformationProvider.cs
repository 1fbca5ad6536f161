using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.KinematicTransformations
{
    /// <summary>
    /// Configurationsetting.
    /// </summary>
    [XmlRoot("KinematicTransformationProvider")]
    public class KinematicTransformationProvider : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Type of the maschine.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Type of the maschine.")]
        [Category("General")]
        public string MaschineType { get; set; }

        /// <summary>
        /// Name of the forward transformation (IKinTransFactory).
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Component name.")]
        [Category("General")]
        public string ForwardComponentName { get; set; }

        /// <summary>
        /// Name of the backward transformation (IKinTransFactory).
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Component name.")]
        [Category("General")]
        public string BackwardComponentName { get; set; }
    }
}
