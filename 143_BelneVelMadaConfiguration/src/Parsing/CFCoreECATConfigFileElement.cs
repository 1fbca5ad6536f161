using System;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// The CFCoreECATConfigFileElement class is a helper class for managing a CFCore controller element's configuration file element from CFCore.xml.
    /// Each instance contains the ECATConfigFile XElement.
    /// This class exposes methods to transform all the elements into a collection of from the underlying XML, and transform back to the underlying XML.
    /// </summary>
    public class CFCoreECATConfigFileElement
    {
        /// <summary>
        /// Wraps the node in place. Setting Value changes the caller's XML directly.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreECATConfigFileElement" />.
        /// The constructor is provided when the ECATConfigFile element is available, like when reading an existing CFCore.xml
        /// </summary>
        /// <param name="element">The device config file element.</param>
        /// <exception cref="ArgumentNullException">If the element is null.</exception>
        public CFCoreECATConfigFileElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreECATConfigFileElement"/> class.
        /// This element is created when the element is not available, and a configuration element will be added to the axis controller element.
        /// And is named ECATConfigFile that has the encoder information as the value of the element.
        /// </summary>
        public CFCoreECATConfigFileElement()
        {
            this.element = new XElement("ECATConfigFile");
        }

        /// <summary>
        /// Gets or sets the value of this element.
        /// </summary>
        public string Value
        {
            get
            {
                // Returns the concatenated text of the element. An element that is present but
                // empty gives an empty string, not null.
                return this.element.Value;
            }

            set
            {
                // SetValue replaces all child content with the text. Passing null throws,
                // following XElement.SetValue.
                this.element.SetValue(value);
            }
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// The underlying XML element is the ECATConfigFile, it contains the name for the encoder.
        /// Calling this will resolve the state of the ECATConfigFile element.
        /// </summary>
        /// <returns>The ECATConfigFile element for this instance.</returns>
        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
