/*
 * Exposes a filter node's identifier and configuration file name as string properties, each a
 * PropertyDescription over the base class's accessor and access rights manager, created on first
 * read and cached in its field.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class Filter : NodeParameters, IFilter
    {
        private IProperty<string> id;
        private IProperty<string> configFileName;

        public Filter(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        public IProperty<string> Id
        {
            // The key passed is ID in capitals, although the property is named Id.
            get { return id ?? (id = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "ID")); }
        }

        public IProperty<string> ConfigFileName
        {
            get { return configFileName ?? (configFileName = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "ConfigFileName")); }
        }
    }
}
