/*
 * Builds the list of access-rights providers from the BelneVel.AccessRightsProvider configuration
 * section. It gets the configuration service from the component framework and reads the section as
 * an array of AccessRightsProviderConfiguration. For each entry it loads the named component and
 * finds an IAccessRightsProviderFactory, either on the component itself or through
 * IServiceProvider. It then appends the providers that factory returns for the names
 * GetProviderNames derives from the entry's filter, in configuration order. Problems are logged,
 * not thrown: a missing service or section gives an empty list, and a bad entry is skipped.
 */
using Syritia.Components;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Diagnostics;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.AtomsServices.AccessRights.Implementation
{
    internal static class AccessRightsConfigurationReader
    {
        private const string section = "BelneVel.AccessRightsProvider";

        public static IList<IAccessRightsProvider> CreateAccessRightsProviderList(ISyritiaComponentFramework componentFramework)
        {
            List<IAccessRightsProvider> ProviderList = new List<IAccessRightsProvider>();

            ISyritiaConfigurationService configurationService = GetConfigurationService(componentFramework);
            // An empty list, not null, is returned, so callers can always enumerate the result.
            if (componentFramework == null || configurationService == null)
            {
                DebugLogger.WriteError("BelneVel.Services", "ISyritiaConfigurationService not found!", 0);
                return ProviderList;
            }

            // The as-cast yields null both when the section is absent and when it holds another
            // type, and both cases take the warning path below.
            AccessRightsProviderConfiguration[] readWriteConfigurations = configurationService.ReadConfiguration(section) as AccessRightsProviderConfiguration[];
            if (readWriteConfigurations == null)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "{0} section not found in configuration! The default AccessRightsProvider will be used.", section);
                DebugLogger.WriteWarning("BelneVel.AccessRights", message, 0);
                return ProviderList;
            }

            foreach (var aconf in readWriteConfigurations)
            {
                // Null entries in the array are skipped.
                if (aconf == null)
                {
                    continue;
                }

                var componentService = componentFramework.GetComponent(aconf.ComponentName);
                // A missing component is only logged. The null component then fails both factory
                // lookups, so the entry also gets the "doesn't implement" warning and adds
                // nothing.
                if (componentService == null)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Invalid configuration! The component {0} can't be load!", aconf.ComponentName);
                    DebugLogger.WriteWarning("BelneVel.AccessRights", message, 1);
                }

                var providerFactory = componentService as IAccessRightsProviderFactory;
                // A component that does not implement the factory itself may still supply one as a
                // service.
                if (providerFactory == null && componentService is IServiceProvider)
                {
                    providerFactory = ((IServiceProvider)componentService).GetService(typeof(IAccessRightsProviderFactory)) as IAccessRightsProviderFactory;
                }

                if (providerFactory != null)
                {
                    var providerNames = GetProviderNames(aconf.ProviderFilter);
                    ProviderList.AddRange(providerFactory.GetProviders(providerNames));
                    continue;
                }
                else
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Invalid configuration! The component {0} doesn't implement 'IAccessRightsProviderFactory'!", aconf.ComponentName);
                    DebugLogger.WriteWarning("BelneVel.AccessRights", message, 1);
                }
            }

            return ProviderList;
        }

        private static ISyritiaConfigurationService GetConfigurationService(IServiceProvider componentFramework)
        {
            ISyritiaConfigurationService configurationService = null;
            if (componentFramework != null)
            {
                configurationService = componentFramework.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            }

            return configurationService;
        }

        /// <summary>
        /// Turns a filter string into the name list passed to the factory. Items are split on
        /// commas, semicolons and spaces, then trimmed; empty items and "*" are dropped. "+name" is
        /// stored as "name", "-name" keeps its sign, and a bare name is stored as is and marks the
        /// list as not purely additive. For example, "+A, -B" gives ["*", "A", "-B"], "A -B" gives
        /// ["A", "-B"], and null or "" gives ["*"].
        /// </summary>
        private static IList<string> GetProviderNames(string providerFilter)
        {
            List<string> names = new List<string>();
            if (!String.IsNullOrEmpty(providerFilter))
            {
                var providerNames = providerFilter.Split(new char[] { ',', ';', ' ' });
                bool onlyAllowingList = true;
                foreach (var providerName in providerNames)
                {
                    string item = providerName.Trim();
                    if (item == string.Empty || item == "*")
                    {
                        continue;
                    }

                    if (item.StartsWith("+"))
                    {
                        // explicit allow (not needed, standard behavior)
                        names.Add(item.Substring(1));
                    }
                    else if (item.StartsWith("-"))
                    {
                        // excplicit forbid
                        names.Add(item);
                    }
                    else
                    {
                        // implicit allow (default behvaior)
                        onlyAllowingList = false;
                        names.Add(item);
                    }
                }

                // A list made only of "+" and "-" items (or only of "*") gets a leading "*", so
                // the wildcard request is still made.
                if (onlyAllowingList)
                {
                    if (!names.Contains("*"))
                    {
                        // add wild card as it starts with allowing!
                        names.Insert(0, "*");
                    }
                }
            }
            else
            {
                // if no filter is given (empty) than all providers should be returned! Only default provider will work, because of missing contract between DataProviderFactory and a special global DataProvider
                names.Add("*");
            }

            return names;
        }
    }
}
