/*
 * Resolves localized names from LocalizedNameAttribute metadata. The attribute names an assembly
 * and a resource set; the assembly is loaded from the application directory or its DTMs subfolder.
 * A ResourceManager for the first defined type whose name contains the resource set name is kept
 * per assembly path and set. Any failure on that path falls back to the attribute's own GetString
 * with an identity mapping. The object-and-property overload finds the attribute by reflection and
 * returns the property name whenever no localization is found.
 */
using BelneVel.Dtms.Common.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace BelneVel.FieldbusMerge.Utils
{
    public class ResourceCollector : IResourceCollector
    {
        /// <summary>
        /// Keyed by full assembly path and resource set joined with "//", so the same set name in
        /// different assemblies stays separate.
        /// </summary>
        private readonly Dictionary<String, ResourceManager> resourceManagers;

        public ResourceCollector()
        {
            resourceManagers = new Dictionary<String, ResourceManager>();
        }
        public string GetVariableLocalizedName(LocalizedNameAttribute localizedNameInfo)
        {
            if (localizedNameInfo != null)
            {
                // Unless both names are set, no resource lookup is tried and the identity fallback
                // is used directly.
                if (localizedNameInfo.Assemblyname != null && localizedNameInfo.ResourceSetName != null)
                {
                    try
                    {
                        var assembly = GetAssemplyWithFullPath(localizedNameInfo.Assemblyname);
                        var resourceManager = GetResourceManager(assembly, localizedNameInfo.ResourceSetName);
                        if (resourceManager != null)
                        {
                            return localizedNameInfo.GetString(resourceManager);
                        }
                    }
                    catch (Exception)
                    {
                        // ignored, return the default name
                    }
                }
                // Reached after an exception, a missing resource type, or a missing assembly or
                // set name.
                return localizedNameInfo.GetString(x => x);
            }
            return null;
        }

        public static LocalizedNameAttribute GetLocalizedNameInfo(object obj, String propertyName)
        {
            // Name matching is case-sensitive, and only the first LocalizedNameAttribute of the
            // first matching property is returned.
            var propertyInfos = DifferenceHelpers.GetPublicProperties(obj.GetType()).Where(x => x.Name.Equals(propertyName));

            foreach (var propertyInfo in propertyInfos)
            {
                var attrs = propertyInfo.GetCustomAttributes(true);
                foreach (var objAttr in attrs)
                {
                    var localizedAttr = objAttr as LocalizedNameAttribute;
                    if (localizedAttr != null)
                    {
                        return localizedAttr;
                    }
                }
            }

            return null;
        }

        public string GetVariableLocalizedName(Object obj, String propertyName)
        {
            if (obj == null)
            {
                return propertyName;
            }
            var info = GetLocalizedNameInfo(obj, propertyName);
            if (info != null)
            {
                return GetVariableLocalizedName(info) ?? propertyName;
            }

            return propertyName;
        }

        private string CreateDictionaryKey(string assembly, string resourceSet)
        {
            return $"{assembly}//{resourceSet}";
        }

        /// <summary>
        /// Tries to derive the full path for a given user assembly name.
        /// </summary>
        /// <param name="assemblyname">Assembly name</param>
        private string GetAssemplyWithFullPath(string assemblyname)
        {
            var assemblyWithFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyname);
            if (File.Exists(assemblyWithFullPath))
            {
                return assemblyWithFullPath;
            }

            // The DTMs path is returned without a check; if the file is not there, the load throws
            // and the caller falls back.
            return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DTMs"), assemblyname);
        }

        private ResourceManager GetResourceManager(string assembly, string resourceSet)
        {
            var key = CreateDictionaryKey(assembly, resourceSet);
            if (!resourceManagers.TryGetValue(key, out var resourceManager))
            {
                // A null typeInfo is not cached, so the assembly is searched again on the next
                // call with the same key.
                var typeInfo = Assembly.LoadFrom(assembly).DefinedTypes.FirstOrDefault(x => x.Name.Contains(resourceSet));
                if (typeInfo != null)
                {
                    resourceManager = new ResourceManager(typeInfo.AsType());
                    resourceManagers.Add(key, resourceManager);
                }
            }

            return resourceManager;
        }
    }
}
