/*
 * Stored shape of the search history: its section key, the saved addresses and the history size,
 * read and written by SearchedIpAddressCacheReaderWriter.
 */
namespace BelneVel.CoreUtil.Cache
{
    using System.Collections.Generic;

    using Syritia.Components;

    public class SearchedIpAdressCacheConfiguration : SyritiaComponentConfiguration
    {
        public static readonly string SectionName = "BelneVel.SearchedIpAdressCacheConfiguration";

        public List<string> SearchIpAddresses { get; set; }

        public int SearchIpAddressHistorySize { get; set; }
    }
}
