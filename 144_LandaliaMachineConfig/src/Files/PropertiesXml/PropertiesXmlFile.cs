using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files.PropertiesXml
{
    /// <summary>
    /// The machine's Properties.xml: product name, placement behavior and additional properties (Uri and Value).
    /// </summary>
    internal class PropertiesXmlFile : XmlMadaFile
    {
        private BehaviorElement behavior;
        private IList<PropertyElement> properties;

        public PropertiesXmlFile(IFileInfo fileInfo) : base(fileInfo)
        {
        }

        /// <summary>
        /// The Behavior element; null when the file has none.
        /// </summary>
        public BehaviorElement Behavior
        {
            get
            {
                if (this.behavior == null)
                {
                    var element = this.Document.Descendants("Behavior").FirstOrDefault();
                    if (element != null)
                    {
                        this.behavior = new BehaviorElement(element);
                    }
                }

                return this.behavior;
            }
        }

        /// <summary>
        /// The text of the ProductName element; null when the file has none.
        /// </summary>
        public string ProductName => this.Document.Descendants("ProductName").FirstOrDefault()?.Value;

        /// <summary>
        /// Every Property element of the file, in document order.
        /// </summary>
        public IList<PropertyElement> Properties
        {
            get
            {
                return this.properties ?? (this.properties = this.Document.Descendants("Property").Select(e => new PropertyElement(e)).ToList());
            }
        }
    }
}
