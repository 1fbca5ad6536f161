/*
 * Wraps a Control element. Its Controller child is wrapped on first read and cached, and its
 * PreFilter and PostFilter children are each gathered into cached lists that the Get methods
 * search by ID.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CFCoreControlElement
    {
        private readonly XElement element;

        public CFCoreControlElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        private CFCoreControllerElement controller;

        public CFCoreControllerElement Controller
        {
            get
            {
                if (controller == null)
                {
                    // A missing Controller child makes the wrapper constructor throw
                    // ArgumentNullException; nothing is cached then, so each later read throws
                    // again.
                    var e = element.Element("Controller");
                    controller = new CFCoreControllerElement(e);
                }
                return controller;
            }
        }
        private List<CfCoreFilterElement> postfilter;

        /// <summary>
        /// Snapshot of the direct PostFilter children taken at first read; an empty list when there
        /// are none.
        /// </summary>
        public List<CfCoreFilterElement> PostFilter => postfilter ?? (postfilter = element.Elements("PostFilter").Select(x => new CfCoreFilterElement(x)).ToList());

        private List<CfCoreFilterElement> prefilter;

        public List<CfCoreFilterElement> PreFilter => prefilter ?? (prefilter = element.Elements("PreFilter").Select(x => new CfCoreFilterElement(x)).ToList());

        /// <summary>
        /// Returns the first filter whose Id matches while ignoring case under the invariant
        /// culture, so "pf1" finds ID="PF1"; returns null when nothing matches.
        /// </summary>
        public CfCoreFilterElement GetPreFilter(string id) => PreFilter.FirstOrDefault(p => p.Id.Equals(id, StringComparison.InvariantCultureIgnoreCase));

        public CfCoreFilterElement GetPostFilter(string id) => PostFilter.FirstOrDefault(p => p.Id.Equals(id, StringComparison.InvariantCultureIgnoreCase));
    }
}
