/*
 * Adds no properties of its own and only forwards its dependencies to NodeParameters, serving as
 * the base class that ControllerParametersKrc extends.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class ControllerParameters : NodeParameters, IControllerParameters
    {
        public ControllerParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context) : base(propertiesAccessor, accessRightsManager, context)
        {
        }
    }
}
