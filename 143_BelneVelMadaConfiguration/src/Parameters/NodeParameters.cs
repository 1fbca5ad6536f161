/*
 * Base for the parameter classes: holds the access rights manager and environment context and
 * builds the property handles that subclasses cache. Both helpers join a root and a name with a
 * forward slash, so ("Mada", "PositionLag") becomes "Mada/PositionLag", and an empty root gives
 * "/Position".
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
    public abstract class NodeParameters : PropertiesNodeModelBase
    {
        public const string RootPath = "Mada";
        public const string RootPathKrc = "Mada/Krc";
        protected readonly IAccessRightsManager accessRightsManager;

        protected NodeParameters(
            IPropertiesAccessor propertiesAccessor, 
            IAccessRightsManager accessRightsManager,
            IEnvironmentContext context)
            : base(propertiesAccessor, false)
        {
            this.accessRightsManager = accessRightsManager;
            this.Context = context;
        }
            
        protected IEnvironmentContext Context { get; private set; }
        
        protected IProperty<T> GetPropertyDescription<T>(string rootPath, string name)
        {
            return new PropertyDescription<T>(PropertiesAccessor, accessRightsManager, rootPath + @"/" + name);
        }

        /// <summary>
        /// Unlike GetPropertyDescription, the handle is built from PropertiesAccessor.DomainObject
        /// rather than the accessor, and T is limited to value types.
        /// </summary>
        protected IProperty<T> GetStrucPropertyDescription<T>(string rootPath, string name) where T : struct
        {
            return new StructPropertyDescription<T>(PropertiesAccessor.DomainObject, accessRightsManager, rootPath + @"/" + name);
        }
    }
}
