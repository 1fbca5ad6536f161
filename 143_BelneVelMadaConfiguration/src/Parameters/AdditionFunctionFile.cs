/*
 * Exposes an additional function file node's Content, IsActive and Name as typed properties. Each
 * is a PropertyDescription bound to the base class's properties accessor and access rights manager
 * under a fixed key, created on first read and then reused.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class AdditionFunctionFile : NodeParameters, IAdditionalFunctionFile
    {
        private IProperty<string> content;
        private IProperty<bool> isActive;
        private IProperty<string> name;

        public AdditionFunctionFile(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        public IProperty<string> Content
        {
            // The null-coalescing assignment stores the wrapper in its field, so every later read
            // returns the same instance.
            get { return content ?? (content = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "Content")); }
        }

        public IProperty<bool> IsActive
        {
            get { return isActive ?? (isActive = new PropertyDescription<bool>(PropertiesAccessor, accessRightsManager, "IsActive")); }
        }

        public IProperty<string> Name
        {
            get { return name ?? (name = new PropertyDescription<string>(PropertiesAccessor, accessRightsManager, "Name")); }
        }
    }
}
