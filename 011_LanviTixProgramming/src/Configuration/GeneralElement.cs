/*
 * Maps two optional boolean attributes of a configuration element onto properties, read and
 * written through the base indexer by attribute name; the programs view defaults to visible and
 * the extended view to inactive.
 */
using System.Configuration;

namespace LanviTix.Programming.Configuration
{
    public class GeneralElement : ConfigurationElement
    {
        [ConfigurationProperty("isProgramsViewVisible", DefaultValue = true, IsRequired = false)]
        public bool IsProgramsViewVisible
        {
            get => (bool)this["isProgramsViewVisible"];
            set => this["isProgramsViewVisible"] = value;
        }

        [ConfigurationProperty("isExtendedProgramsViewActive", DefaultValue = false, IsRequired = false)]
        public bool IsExtendedProgramsViewActive
        {
            get => (bool)this["isExtendedProgramsViewActive"];
            set => this["isExtendedProgramsViewActive"] = value;
        }
    }
}
