/*
 * Configuration section that MEF exports as an ISection. It holds the process-layer element and a
 * version number. GetSection loads this section by name from a given Configuration through
 * ConfigurationHelper, and CheckVersion raises a stored version that is too low.
 */
using System;
using System.ComponentModel.Composition;
using System.Configuration;
using TelveVo.Create3D;

namespace UXAddOn.ProcessLayer
{
    [Export(typeof(ISection))]
    public class ProcessLayerAddOnSection : ConfigurationSection, IProcessLayerAddOnSection
    {
        private const string ProcessLayerAddOnElementPropertyName = "ProcessLayerAddOnElement";
        private const string sectionVersionPropertyName = "SectionVersion";

        [ConfigurationProperty(ProcessLayerAddOnElementPropertyName)]
        public ProcessLayerAddOnConfigElement ProcessLayerAddOnElement
        {
            get { return (ProcessLayerAddOnConfigElement)base[ProcessLayerAddOnElementPropertyName]; }
            set { base[ProcessLayerAddOnElementPropertyName] = value; }
        }

        public override string ToString()
        {
            // Returns the same name that GetSection uses as its lookup key.
            return SectionName;
        }

        public string SectionName => "ProcessLayerAddOnSection";

        public Type SectionType => typeof(IProcessLayerAddOnSection);

        [ConfigurationProperty(sectionVersionPropertyName, DefaultValue = "1", IsRequired = true)]
        public int SectionVersion
        {
            get { return (int)base[sectionVersionPropertyName]; }
            private set { base[sectionVersionPropertyName] = value; }
        }

        public ISection GetSection(Configuration userSettingConfiguration)
        {
            return ConfigurationHelper.GetConfigurationSection<ProcessLayerAddOnSection>(SectionName, userSettingConfiguration);
        }

        public void CheckVersion()
        {
            // A stored version of 0 or less becomes 1. A version of 1 or higher is left unchanged.
            if (1 > SectionVersion)
                SectionVersion = 1;
        }
    }
}
