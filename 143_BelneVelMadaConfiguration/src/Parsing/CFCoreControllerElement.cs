using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// The class provides access to the configured controller element.
    /// CFCore contains a list of configured controllers. This class provides access to a single instance of the controller element from the file.
    /// It's ID attribute is the link to another CFCore element. Optionally the Controller element can have a configuration file name attribute.
    /// </summary>
    public class CFCoreControllerElement
    {
        /// <summary>
        /// ToXElement builds a copy, so edits to this wrapper change the original node, but only ID
        /// and ConfigFileName are carried into the output.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreControllerElement" />.
        /// The constructor is provided when you want to create a new CFCore.xml Controller element by element.
        /// The class serves as a helper for adding the Controller element to the a new Control element for CFCore configuration.
        /// </summary>
        /// <param name="element">The controller element.</param>
        /// <exception cref="ArgumentNullException">If the element is null.</exception>
        public CFCoreControllerElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets or sets if the ConfigFileName.
        /// </summary>
        public string ConfigFileName
        {
            get
            {
                // Null means the attribute is absent. Setting null removes the attribute,
                // following SetAttributeValue.
                return this.element.GetAttributeValue("ConfigFileName", null);
            }

            set
            {
                this.element.SetAttributeValue("ConfigFileName", value);
            }
        }

        /// <summary>
        /// Gets or sets the ID attribute of the Controller element, this identify a specific set of configuration in the CFCore.xml. Generally created with the filter id.
        /// </summary>
        public string ID
        {
            get
            {
                return this.element.GetAttributeValue("ID");
            }

            set
            {
                this.element.SetAttributeValue("ID", value);
            }
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// The return element will include the ID attribute and (optionally) the ConfigFileName.
        /// Calling this will resolve the state of the Controller element for the System.Xml.Linq.XElement.
        /// </summary>
        /// <returns>The Controller element element for this instance, and it's current state.</returns>
        public XElement ToXElement()
        {
            // Always writes ID, even when the attribute is missing from the source.
            var attributeId = new XAttribute("ID", this.ID);

            var controllerElement = new XElement("Controller", attributeId);
            // ConfigFileName is optional and is only written when it has a value.
            if (this.ConfigFileName != null)
            {
                var attributeConfigFileId = new XAttribute("ConfigFileName", this.ConfigFileName);
                controllerElement.Add(attributeConfigFileId);
            }

            return controllerElement;
        }
    }
}
