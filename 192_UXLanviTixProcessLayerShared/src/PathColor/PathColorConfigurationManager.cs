/*
 * Holds one shared choice of colour configuration set (CreationPolicy.Shared). On construction it
 * collects every exported IPathColorConfigurationSet and picks the process set by its
 * ConfigurationId, falling back to the first set found. Callers can replace ActiveConfigurationSet
 * later.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Shared.PathColor.ProcessColor;

namespace UX.LanviTix.ProcessLayer.Shared.PathColor
{
    [Export(typeof(IPathColorConfigurationManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PathColorConfigurationManager : IPathColorConfigurationManager
    {
        public PathColorConfigurationManager()
        {
            ColorConfigurationSets = IoC.GetAll<IPathColorConfigurationSet>();
            if (ColorConfigurationSets != null)
            {
                // If no sets exist, both lookups return null and ActiveConfigurationSet stays
                // null.
                ActiveConfigurationSet = ColorConfigurationSets.FirstOrDefault(x => x.Id == PathColorConfigurationSet.ConfigurationId) ?? ColorConfigurationSets.FirstOrDefault();
            }
        }

        public IPathColorConfigurationSet ActiveConfigurationSet { get; set; }

        public IEnumerable<IPathColorConfigurationSet> ColorConfigurationSets { get; }
    }
}
