using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.AtomsServicesInterfaces.CollisionDetection
{
    /// <summary>
    /// Introduction: A query provider provides the important infomations about how to integrate a collision query in LanviTix.
    /// Mainly it contains the name of the factory component, with which it's able to create this collision query.
    /// </summary>
    [XmlRoot("CollisionQueryProvider")]
    public class CollisionQueryProvider : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Every string field starts out as the empty string, to match the DefaultValue attributes.
        /// XmlSerializer then leaves out an attribute that still holds that value.
        /// </summary>
        private string internalName;
        private string displayName;
        private string componentName;
        /// <summary>
        /// This flag has no assignment in the constructor, so it starts at false, which matches its
        /// DefaultValue attribute.
        /// </summary>
        private bool selectableByUser;
        /// <summary>
        /// Internal CollisionQueryProvider Name
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        [Description("Internal Provider Name.")]
        [Category("General")]
        public string InternalName
        {
            get
            {
                return internalName;
            }
            set
            {
                internalName = value;
            }
        }


        /// <summary>
        /// Eye-friendly Display Provider Name.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        [Description("Eye-friendly Provider Name.")]
        [Category("General")]
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }


        /// <summary>
        /// The Factory Component path, which can create one of the instances, specified in the InternalName (Parameter) of this node.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        [Description("The path of the Factory Component, which can create the specified query.")]
        [Category("General")]
        public string ComponentName
        {
            get
            {
                return componentName;
            }
            set
            {
                componentName = value;
            }
        }

        /// <summary>
        /// Flag if the provider is selectable by the User
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(false)]
        [Description("This flag is set to true, if this CollisionDetector can be selected by the User")]
        [Category("General")]
        public bool SelectableByUser
        {
            get
            {
                return selectableByUser;
            }
            set
            {
                selectableByUser = value;
            }
        }


        /// <summary>
        /// The public parameterless constructor is required by XmlSerializer. It gives the
        /// empty-string defaults that a missing XML attribute leaves unchanged.
        /// </summary>
        public CollisionQueryProvider()
        {
            internalName = string.Empty;
            displayName = string.Empty;
            componentName = string.Empty;
        }
    }
}
