/*
 * Holds one AccessRightsProvider entry, readable from XML or the configuration system: the
 * component to load and which of its providers to take. AccessRightsConfigurationReader reads an
 * array of these entries, resolves ComponentName to a provider factory and hands it the names
 * split from ProviderFilter.
 */
using System.ComponentModel;
using System.Configuration;
using System.Xml.Serialization;

using BelneVel.Atoms;
using BelneVel.CoreUtil.Diagnostics;
using Syritia.Atom;
using Syritia.Components;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.AccessRights
{
    [XmlRoot("AccessRightsProvider")]
    public class AccessRightsProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        #region ComponentName 

        /// <summary>
        /// This setting is required. If the component can't be loaded or exposes no provider
        /// factory, the reader logs a warning and skips the entry.
        /// </summary>
        [XmlAttribute, DefaultValue("")]
        [Description("The name of the component to load. The component has to provide the IReadWriteAccessHandlerFactory interface.")]
        [ConfigurationProperty("ComponentName", IsRequired = true)]
        [Category("AccessRights")]
        public string ComponentName { get; set; }

        #endregion

        #region ProviderFilter 

        [XmlAttribute, DefaultValue("")]
        [Description("Comma separated list of provider names to load from the factory. An empty list will load all providers.")]
        [ConfigurationProperty("ProviderFilter", IsRequired = false)]
        [Category("AccessRights")]
        public string ProviderFilter { get; set; }

        #endregion
    }
}
