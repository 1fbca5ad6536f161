/*
 * Works out a display name for a domain object. It uses the object's default name unless that name
 * is just its simple name and a common resource service exists; in that case it looks up a
 * localized name by type. Each instance caches one name delegate per runtime type, so the resource
 * lookup for a type runs at most once per resolver.
 */
namespace BelneVel.Diff.Components
{
    using System;
    using System.Collections.Generic;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    ///  Helper class to resolve the <see cref="IDomainObject"/> displayname from the resource files.
    /// </summary>
    public class DomainObjectDisplayNameResolver
    {
        /// <summary>
        /// Static, so it is shared by all resolvers, while each resolver keeps its own cache
        /// dictionary.
        /// </summary>
        private static readonly object lockObject = new object();

        private readonly Dictionary<Type, Func<IDomainObject, string>> displayNamesByType = new Dictionary<Type, Func<IDomainObject, string>>();

        /// <summary>
        /// Resolves the specified domain object.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <returns>The display name of a domain object.</returns>
        public string Resolve(IDomainObject? domainObject)
        {
            // A null object resolves to an empty string.
            var result = string.Empty;

            if (domainObject != null)
            {
                result = domainObject.DefaultName();

                // Resources are consulted only when the default name is no better than the simple
                // name.
                if (IsSimpleName(domainObject, result) && CommonResourceServiceExists())
                {
                    result = this.GetDisplayNameFromResourcesOrFromCache(domainObject);
                }
            }

            return result;
        }

        private static bool CommonResourceServiceExists()
        {
            return DomainObjectsHelper.CommonResourceService != null;
        }

        private static string GetDisplayNameFromResources(IDomainObject domainObject)
        {
            // The key is the type's full name plus a fixed suffix, so all objects of the same type
            // share one resource entry.
            var resourceKey = domainObject.GetType().FullName + "_DisplayName@BelneVel.Atoms.Strings";

            var resourceString = DomainObjectsHelper.GetResourceString(null, resourceKey);

            // A result that still contains "_DisplayName" counts as not found and yields an empty
            // string.
            if (!resourceString.Contains("_DisplayName"))
            {
                return resourceString;
            }

            return string.Empty;
        }

        private static bool IsSimpleName(IDomainObject domainObject, string displayName)
        {
            return displayName == domainObject.SimpleName();
        }

        private string GetDisplayNameFromResourcesOrFromCache(IDomainObject domainObject)
        {
            if (domainObject == null)
            {
                return string.Empty;
            }

            var domainObjectType = domainObject.GetType();
            // Double-checked: the second test inside the lock stops two threads from adding the
            // same type twice.
            if (!this.displayNamesByType.ContainsKey(domainObjectType))
            {
                lock (lockObject)
                {
                    if (!this.displayNamesByType.ContainsKey(domainObjectType))
                    {
                        var displayNameFromResources = GetDisplayNameFromResources(domainObject);

                        if (!string.IsNullOrEmpty(displayNameFromResources))
                        {
                            // Captures the resolved string, so every later object of this type
                            // gets that same name.
                            this.displayNamesByType.Add(domainObjectType, o => displayNameFromResources);
                            return this.displayNamesByType[domainObjectType](domainObject);
                        }

                        // Types with no resource entry are cached too, so later calls for them
                        // fall back to each object's own DefaultName without looking up the
                        // resources again.
                        this.displayNamesByType.Add(domainObjectType, o => o.DefaultName());
                    }
                }
            }

            return this.displayNamesByType[domainObjectType](domainObject);
        }
    }
}
