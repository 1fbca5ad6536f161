using System;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Syritia.Internal
{
    /// <summary>
    /// Handler of a Syritia configuration section. The section element names the data type
    /// (attribute "type", assembly-qualified) and whether it holds one object ("singleInstance");
    /// each child element is one XML-serialized object of that type.
    /// </summary>
    public class ConfigurationSectionHandler : ConfigurationSection
    {
        public ConfigurationSectionHandler()
        {
            this.Elements = new SyritiaConfigElementCollection();
        }

        /// <summary>
        /// Gets the name of the section element read last.
        /// </summary>
        public string Name { get; private set; }

        public string TypeName { get; set; }

        public bool IsSingleInstance { get; set; }

        public SyritiaConfigElementCollection Elements { get; }

        /// <summary>
        /// Reads the section from the reader, which stands on the section element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            this.DeserializeSection(reader);
        }

        /// <summary>
        /// Reads the section from its element.
        /// </summary>
        public void ReadXml(XElement element)
        {
            this.Name = element.Name.LocalName;
            this.TypeName = (string)element.Attribute("type");
            this.IsSingleInstance = string.Equals((string)element.Attribute("singleInstance"), "true", StringComparison.OrdinalIgnoreCase);
            this.Elements.Clear();
            foreach (XElement child in element.Elements())
            {
                this.Elements.Add(new SyritiaConfigElement(child, this.TypeName));
            }
        }

        /// <summary>
        /// Builds the section element holding the given elements.
        /// </summary>
        public XElement ToXml()
        {
            var element = new XElement(this.Name);
            if (!string.IsNullOrEmpty(this.TypeName))
            {
                element.SetAttributeValue("type", this.TypeName);
            }

            if (this.IsSingleInstance)
            {
                element.SetAttributeValue("singleInstance", "true");
            }

            element.Add(this.Elements.Cast<SyritiaConfigElement>().Select(e => new XElement(e.Xml)));
            return element;
        }

        protected override void DeserializeSection(XmlReader reader)
        {
            reader.MoveToContent();
            this.ReadXml(XElement.Load(reader.ReadSubtree()));
        }

        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            this.Name = name;
            return this.ToXml().ToString();
        }
    }
}
