/*
 * Loads the stored search history settings and saves the list of searched addresses.
 */
namespace BelneVel.CoreUtil.Cache
{
    using System.Collections.Generic;

    public interface ISearchedIpAddressCacheReaderWriter
    {
        SearchedIpAdressCacheConfiguration LoadConfigurationValues();

        void SaveConfigurationValues(List<string> searchedIpAddresses);
    }
}
