/*
 * Looks up localized names for properties, modules and submodules. Property names come from
 * LocalizedNameAttribute through the resource collector. Module and submodule names come from a
 * resource accessor, which is fetched through the supplied function on first need and then reused.
 * Each lookup returns the given name or id unchanged when nothing better is found.
 */
using System;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Interfaces.Profinet;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Utils
{
    class VariableLocalizedNameFinder : IVariableLocalizedNameFinder
    {
        private readonly Func<IResourceAccessor> getResourceAccessor;
        private readonly IResourceCollector resourceCollector;
        private IResourceAccessor resourceAccessor;

        public VariableLocalizedNameFinder(Func<IResourceAccessor> getResourceAccessor, IResourceCollector resourceCollector)
        {
            this.getResourceAccessor = getResourceAccessor;
            this.resourceCollector = resourceCollector;
        }

        public string GetName(object obj, string propertyName)
        {
            // The property's LocalizedName attribute names it through the resource collector; a
            // property without one, or an unknown property, keeps its own name.
            var property = obj?.GetType().GetProperty(propertyName);
            var attribute = property == null
                ? null
                : (Dtms.Common.Helpers.LocalizedNameAttribute)Attribute.GetCustomAttribute(property, typeof(Dtms.Common.Helpers.LocalizedNameAttribute));
            var name = attribute != null ? resourceCollector?.GetVariableLocalizedName(attribute) : null;
            return string.IsNullOrEmpty(name) ? propertyName : name;
        }

        public string GetSubModulName(string subModuleId)
        {
            var ra = GetResourceAccessor();
            // Without an accessor, the submodule id itself is returned as the name.
            return ra != null ? ra.GetLocalizedString(subModuleId) : subModuleId;
        }

        public string GetModulName(string moduleId)
        {
            // Module names need the accessor to also implement IModuleNameProvider; otherwise the
            // module id is returned.
            var ra = GetResourceAccessor() as IModuleNameProvider;
            return ra != null ? ra.GetModuleName(moduleId) : moduleId;
        }

        public static IResourceAccessor GetResourceAccessor(IActiveDtmTreeNode target)
        {
            // Null when the target is null or its DTM instance is not an IResourceAccessor.
            return target?.GetDtmInstance as IResourceAccessor;
        }

        private IResourceAccessor GetResourceAccessor()
        {
            // A null result is not kept, so the function is called again on the next lookup.
            if (resourceAccessor == null)
            {
                resourceAccessor = getResourceAccessor();
            }

            return resourceAccessor;
        }
    }
}
