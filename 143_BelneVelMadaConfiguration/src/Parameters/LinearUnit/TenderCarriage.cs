/*
 * One tender carriage, with its weight and load weight read as float properties from its own
 * properties node.
 */
#region

using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Interfaces.LinearUnit;
using BelneVel.MadaConfiguration.Model;

#endregion

namespace BelneVel.MadaConfiguration.Parameters.LinearUnit
{
    public class TenderCarriage : NodeParameters, ITenderCarriage
    {
        public TenderCarriage(IPropertiesAccessor propertiesAccessor,
                              IAccessRightsManager accessRightsManager,
                              IEnvironmentContext context) : base(propertiesAccessor,
                                                                  accessRightsManager,
                                                                  context)
        {
        }

        private IProperty<float> weight;
        /// <summary>
        /// Created on first use from the "Weight" property and then cached.
        /// </summary>
        public IProperty<float> Weight => weight ?? (weight = new PropertyDescription<float>(PropertiesAccessor, accessRightsManager, "Weight"));

        private IProperty<float> loadWeight;
        /// <summary>
        /// Read from "LoadWeight", a separate property from Weight.
        /// </summary>
        public IProperty<float> LoadWeight => loadWeight ?? (loadWeight = new PropertyDescription<float>(PropertiesAccessor, accessRightsManager, "LoadWeight"));
    }
}
