using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// The class provides access to the configured post-filter element.
    /// CFCore contains a list of configured post-filters. This class provides access to a single instance of the post filter element from the file.
    /// It's ID attribute is the link to another CFCore element.
    /// </summary>
    public class CFCorePostFilterElement
    {
        /// <summary>
        /// As with the Controller, ToXElement copies only ID and ConfigFileName into a fresh
        /// element.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCorePostFilterElement" />.
        /// The constructor is provided when you want to create a new CFCore.xml PostFilter element by element.
        /// The class serves as a helper for adding the PostFilter element to the a new Control element for CFCore configuration.
        /// </summary>
        /// <param name="element">The Filter element.</param>
        /// <exception cref="ArgumentNullException">If the element is null.</exception>
        public CFCorePostFilterElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCorePostFilterElement" />.
        /// This constructor can be called when you do want to create a new PostFilter element for CFCore configuration.
        /// The document instance will have the underlying <see cref="XElement"/> created with the ConfigId.
        /// </summary>
        public CFCorePostFilterElement(string id)
            : this(new XElement("PostFilter"))
        {
            // Sets ID through the property, so an ID of null leaves the new element without that
            // attribute.
            this.ID = id;
        }

        /// <summary>
        /// Gets or sets the ConfigFileName. This is optional, if it's null then this value will be omitted.
        /// </summary>
        public string ConfigFileName
        {
            get
            {
                // Null means absent. Setting null removes the attribute, so ToXElement leaves it
                // out.
                return this.element.GetAttributeValue("ConfigFileName", null);
            }

            set
            {
                this.element.SetAttributeValue("ConfigFileName", value);
            }
        }

        /// <summary>
        /// Gets or sets the ID attribute of the PostFilter element, this identify a specific PostFilter filter configuration in the CFCore.xml.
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
        /// Returns an XElement that contains the ID attribute and (optionally) the ConfigFileName.
        /// Calling this will resolve the state of the PostFilter element for the System.Xml.Linq.XElement.
        /// </summary>
        /// <returns>The PostFilter element for this instance.</returns>
        public XElement ToXElement()
        {
            // GetControl matches filters by this ID, ignoring case. The ID is written even when it
            // is empty.
            var attributeId = new XAttribute("ID", this.ID);

            var preFilterElement = new XElement("PostFilter", attributeId);
            if (this.ConfigFileName != null)
            {
                var attributeConfigFileId = new XAttribute("ConfigFileName", this.ConfigFileName);
                preFilterElement.Add(attributeConfigFileId);
            }

            return preFilterElement;
        }
    }
}
