/*
 * Exposes a node's integer Power setting as a typed property, built on the NodeParameters base,
 * which supplies property access and access rights.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class BallastResistorPackParameters : NodeParameters, IBallastResistorPackParameters
    {
        public BallastResistorPackParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context) : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        private IProperty<int> power;
        public IProperty<int> Power
        {
            get
            {
                // Builds the property description on the first read and returns that same instance
                // on every later read.
                if (this.power == null)
                    this.power = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "Power");

                return this.power;
            }
        }
    }
}
