using System;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// The CFCoreAxisElement is a helper class for managing the Axis element from CFCore.xml.
    /// The class contains the instance of an Axis xml element, with its sub-elements.
    /// This class exposes methods to transform all the elements into a collection of from the underlying XML, and transform back to the underlying XML.
    /// </summary>
    public class CFCoreAxisElement
    {
        private readonly XElement element;
        /// <summary>
        /// These child wrappers are built lazily from the XML. Once built, they are the source of
        /// truth for ToXElement.
        /// </summary>
        private CFCoreControlElement control;
        private CFCoreWaggonDriverInterfacesElement waggondriverinterfaces;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreAxisElement" />.
        /// This constructor can be called when you do want to create a new Axis element for CFCore configuration.
        /// The document instance will have the underlying <see cref="XElement"/> created and the <see cref="XElement"/> will be an simple instance of Axis element.
        /// </summary>
        public CFCoreAxisElement()
        {
            // Gives a new axis the child elements that the Control and WaggonDriverInterfaces
            // getters look for, so they do not get null.
            this.element = new XElement(
                "Axis",
                new XElement("Control", new XElement("Controller")),
                new XElement("WaggonDriverInterfaces"));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreAxisElement" />.
        /// The constructor is provided when the axis element is available, like when reading an existing CFCore.xml.
        /// The class serves as a helper for creating and editing a new Axis element for CFCore configuration.
        /// </summary>
        /// <param name="element">The axis element.</param>
        /// <exception cref="ArgumentNullException">If the element is null.</exception>
        public CFCoreAxisElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the control element of the Axis element.
        /// </summary>
        public CFCoreControlElement Control
        {
            get
            {
                if (this.control == null)
                {
                    // If the wrapped element has no Control child, the wrapper's constructor
                    // throws ArgumentNullException here.
                    var controlElement = this.element.Element("Control");
                    this.control = new CFCoreControlElement(controlElement);
                }

                return this.control;
            }
        }

        /// <summary>
        /// Gets or sets CFCore passive attribute.
        /// </summary>
        public bool Passive
        {
            get
            {
                // No default is passed here, so a missing attribute falls back to the extension
                // method's default.
                return this.element.GetAttributeValue<bool>("Passive");
            }

            set
            {
                this.element.SetAttributeValue("Passive", value);
            }
        }

        /// <summary>
        /// Gets the WaggonDriverInterfaces element for the Axis element. The WaggonDriverInterfaces is the wrapper for two subelements DriveInterfaceEncoder1 and DriveInterfaceEncoder2 .
        /// </summary>
        public CFCoreWaggonDriverInterfacesElement WaggonDriverInterfaces
        {
            get
            {
                if (this.waggondriverinterfaces == null)
                {
                    var encoderSettingsElement = this.element.Element("WaggonDriverInterfaces");
                    this.waggondriverinterfaces = new CFCoreWaggonDriverInterfacesElement(encoderSettingsElement);
                }

                return this.waggondriverinterfaces;
            }
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// When this method is called all current <see cref="Control"/> and <see cref="WaggonDriverInterfaces"/> elements will be added to the underlying XElement. 
        /// Calling this will resolve the state of the Axis element and it's children.
        /// </summary>
        /// <returns>The Axis element element for this instance.</returns>
        public XElement ToXElement()
        {
            // Both children are built before RemoveNodes. Their getters read from this.element,
            // which would be empty after the removal.
            var controlElement = this.Control.ToXElement();
            var waggonDriverInterfacesElement = this.WaggonDriverInterfaces.ToXElement();

            // remove any previous elements if exists.
            this.element.RemoveNodes();

            // add the previous control and driveinterface encoder elements
            this.element.Add(controlElement, waggonDriverInterfacesElement);

            return this.element;
        }
    }
}
