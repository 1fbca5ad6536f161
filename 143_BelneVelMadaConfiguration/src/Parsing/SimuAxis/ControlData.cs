/*
 * Wraps a control data XML element and exposes its direct ParameterSet children as ParameterSet
 * objects.
 */
namespace BelneVel.MadaConfiguration.Parsing.SimuAxis
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// The <see cref="ControlData"/> class.
    /// </summary>
    public class ControlData
    {

        private readonly XElement element;
        private IList<ParameterSet> parameterset;

        public ControlData(XElement element)
        {
            // A null element throws ArgumentNullException.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        /// <summary>
        /// Created on first read and cached, so later changes to the element's children are not
        /// reflected. Edits made through each ParameterSet still go straight to the XML.
        /// </summary>
        public IList<ParameterSet> ParameterSet => parameterset ?? (parameterset = element
                                                       .Elements("ParameterSet")
                                                       .Select(x => new ParameterSet(x))
                                                       .ToList());
        
    }
}
