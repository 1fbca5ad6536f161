using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// The CFCoreControlElement class is a helper class for managing the Control element in CFCore.xml.
    /// The class contains an instance of the Control element item from the CFCore.xml structure, and contains the enclosed element for the Control.
    /// </summary>
    public class CFCoreControlElement
    {
        /// <summary>
        /// Rebuilt as a new element on every ToXElement. Attributes on the original Control element
        /// and children not modelled here are not copied.
        /// </summary>
        private readonly XElement element;
        private CFCoreControllerElement controller;
        private IList<CFCorePostFilterElement> postfilter;
        private IList<CFCorePreFilterElement> prefilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFCoreControlElement" />.
        /// The constructor is provided when you want to create a new CFCore.xml Control element by element.
        /// The class serves as a helper for adding the Control element to the a new Axis element for CFCore configuration.
        /// </summary>
        /// <param name="element">The control element.</param>
        /// <exception cref="ArgumentNullException">If the element is null.</exception>
        public CFCoreControlElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the controller element from Control element.
        /// </summary>
        public CFCoreControllerElement Controller
        {
            get
            {
                if (this.controller == null)
                {
                    // If the Control element has no Controller child, the constructor throws
                    // ArgumentNullException.
                    var controllerElement = this.element.Element("Controller");
                    this.controller = new CFCoreControllerElement(controllerElement);
                }

                return this.controller;
            }
        }

        /// <summary>
        /// Gets the post-filter elements under the CFCore Control element.
        /// </summary>
        public IList<CFCorePostFilterElement> PostFilter
        {
            get
            {
                if (this.postfilter == null)
                {
                    this.postfilter = this.element.Elements("PostFilter").Select(x => new CFCorePostFilterElement(x)).ToList();
                }

                return this.postfilter;
            }
        }

        /// <summary>
        /// Gets the pre-filter elements under the CFCore Control element.
        /// </summary>
        public IList<CFCorePreFilterElement> PreFilter
        {
            get
            {
                if (this.prefilter == null)
                {
                    this.prefilter = this.element.Elements("PreFilter").Select(x => new CFCorePreFilterElement(x)).ToList();
                }

                return this.prefilter;
            }
        }

        /// <summary>
        /// Gets the PreFilter element for the Control, and it's controlled by the id parameter.
        /// </summary>
        /// <param name="id">The prefilter id</param>
        /// <returns>If the id matches a CFCorePreFilterElement it's returned otherwise it will return null.</returns>
        public CFCorePreFilterElement GetPreFilter(string id)
        {
            // Matching ignores case. Returns the first match if IDs repeat, and a filter with no
            // ID attribute throws here.
            return this.PreFilter.FirstOrDefault(p => p.ID.Equals(id, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Gets the PostFilter element for the Control, and it's controlled by the id parameter.
        /// </summary>
        /// <param name="id">The PostFilter id</param>
        /// <returns>If the id matches a CFCorePostFilterElement it's returned otherwise it will return null.</returns>
        public CFCorePostFilterElement GetPostFilter(string id)
        {
            return this.PostFilter.FirstOrDefault(p => p.ID.Equals(id, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns the underlying XML representation for this instance, which will reflect the current state of the instance.
        /// When this method is called, all current post filters, prefilters and the controller will contribute to resolving the returned Element.
        /// Calling this will resolve the state of the Control element for the System.Xml.Linq.XElement.
        /// </summary>
        /// <returns>The Control element element for this instance, and it's current state.</returns>
        public XElement ToXElement()
        {
            // A new element is created, so the wrapped XML is not changed. The caller has to put
            // the result in place, as CFCoreAxisElement does.
            var control = new XElement("Control");

            // The output order is always all PreFilters, then the Controller, then all
            // PostFilters, whatever order the source had.
            foreach (var preFilter in this.PreFilter)
            {
                control.Add(preFilter.ToXElement());
            }

            control.Add(this.Controller.ToXElement());

            foreach (var postFilter in this.PostFilter)
            {
                control.Add(postFilter.ToXElement());
            }

            return control;
        }
    }
}
