/*
 * Loads and saves the search history through ISyritiaConfigurationService under one section name.
 * Loading repairs a stored section: a size below 1 becomes the default, and a missing list becomes
 * empty. If no section of the right type exists, loading writes a default one first. Each save
 * reads the section, changes one property and writes it back, so the list and the history size are
 * updated independently.
 */
namespace BelneVel.CoreUtil.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.Components;

    using JetBrains.Annotations;

    public class SearchedIpAddressCacheReaderWriter : ISearchedIpAddressCacheReaderWriter
    {
        private readonly ISyritiaConfigurationService configurationService;

        public SearchedIpAddressCacheReaderWriter([NotNull] ISyritiaConfigurationService configurationService)
        {
            this.configurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
        }

        public SearchedIpAdressCacheConfiguration LoadConfigurationValues()
        {
            if (this.configurationService.ReadConfiguration(SearchedIpAdressCacheConfiguration.SectionName) is SearchedIpAdressCacheConfiguration configuration)
            {
                // A size of 0 becomes Constants.SearchedIpAddressDefaultCacheSize. A section first
                // created by the list save has that size, because a new configuration's int
                // property starts at 0.
                if (configuration.SearchIpAddressHistorySize < 1)
                {
                    configuration.SearchIpAddressHistorySize = Constants.SearchedIpAddressDefaultCacheSize;
                }

                // These repairs apply only to the returned object; nothing is written back in this
                // branch.
                if (configuration.SearchIpAddresses == null)
                {
                    configuration.SearchIpAddresses = new List<string>();
                }

                return configuration;
            }

            var temporaryConfiguration = new SearchedIpAdressCacheConfiguration
            {
                SearchIpAddresses = new List<string>(), SearchIpAddressHistorySize = Constants.SearchedIpAddressDefaultCacheSize,
            };

            this.configurationService.WriteConfiguration(SearchedIpAdressCacheConfiguration.SectionName, temporaryConfiguration);

            return temporaryConfiguration;
        }

        public void SaveConfigurationValues(List<string> searchedIpAddresses)
        {
            var configuration = this.configurationService.ReadConfiguration(SearchedIpAdressCacheConfiguration.SectionName) as SearchedIpAdressCacheConfiguration ?? new SearchedIpAdressCacheConfiguration();
            // ToList copies the list, so later changes by the caller do not alter the stored
            // object. The history size already in the section is kept.
            configuration.SearchIpAddresses = searchedIpAddresses.ToList();

            this.configurationService.WriteConfiguration(SearchedIpAdressCacheConfiguration.SectionName, configuration);
        }

        public void SaveConfigurationValues(int cacheSize)
        {
            var configuration = this.configurationService.ReadConfiguration(SearchedIpAdressCacheConfiguration.SectionName) as SearchedIpAdressCacheConfiguration ?? new SearchedIpAdressCacheConfiguration();
            // This overload is not part of ISearchedIpAddressCacheReaderWriter, so callers need
            // the concrete type to change the size. The stored address list is kept.
            configuration.SearchIpAddressHistorySize = cacheSize;

            this.configurationService.WriteConfiguration(SearchedIpAdressCacheConfiguration.SectionName, configuration);
        }
    }
}
