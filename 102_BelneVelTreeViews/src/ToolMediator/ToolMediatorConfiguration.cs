/*
 * Holds one tool entry's three string settings, read and written by XmlSerializer under a
 * ToolConfiguration root element, with each setting stored as an XML attribute. DefaultValue("")
 * makes the serializer leave out empty values, and the string.Empty field initializers turn an
 * omitted attribute back into the same empty value.
 */
using Syritia.Components;
using Syritia.Tool;
using BelneVel.Atoms;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.TreeViews.ToolMediator
{
    [XmlRootAttribute("ToolConfiguration")]
    public class ToolMediatorConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute, DefaultValue(""), Description("Name of the component that implements ITool."), Category("General")]
        public string ComponentName
        {
            get
            {
                return componentName;
            }
            set
            {
                // No check is made here, so null or any other string is stored as given.
                componentName = value;
            }
        }

        [XmlAttribute, DefaultValue(""), Description("System name of the tool."), Category("General")]
        public string SystemName
        {
            get
            {
                return systemName;
            }
            set
            {
                systemName = value;
            }
        }

        [XmlAttribute, DefaultValue(""), Description("Version of the tool."), Category("General")]
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        /// <summary>
        /// Starting at empty rather than null keeps each property equal to its declared default
        /// when the attribute is absent.
        /// </summary>
        private string componentName = string.Empty;
        private string systemName = string.Empty;
        private string version = string.Empty;
    }
}
