using System.Collections.Generic;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Dtms.Base.Base.Upgrade
{
    /// <summary>
    ///     The Catalog index is used to accelerate the search for dtm catalog models
    ///     need for the DtmCatalogUpgrader implementation
    /// </summary>
    internal class DtmCatalogIndex
    {
        private readonly Dictionary<string, IDtmProxy> internalIndex;

        public DtmCatalogIndex()
        {
            internalIndex = new Dictionary<string, IDtmProxy>();
        }

        /// <summary>
        ///     Holds the reference to all dtms in the catalog
        /// </summary>
        /// <param name="dtmModels">List of catalog dtms</param>
        public void Build(IEnumerable<IDtmProxy> dtmModels)
        {
            foreach (IDtmProxy dtmNode in dtmModels)
            {
                string key = BuildKey(dtmNode);
                // On a duplicate key the first DTM seen wins and later ones are ignored.
                if (!internalIndex.ContainsKey(key))
                {
                    internalIndex.Add(key, dtmNode);
                }
            }
        }

        /// <summary>
        ///     Searches for a dtm by identical key
        /// </summary>
        /// <param name="query"> dtm to search for </param>
        /// <returns></returns>
        public IDtmProxy Search(IDtmProxy query)
        {
            string key = BuildKey(query);
            IDtmProxy searchResult;
            // Returns null when no catalog entry has the same key.
            internalIndex.TryGetValue(key, out searchResult);
            return searchResult;
        }

        /// <summary>
        ///     Builds a naming conversion constraint for search
        /// </summary>
        /// <param name="dtmNode"> dtm proxy </param>
        /// <returns></returns>
        private static string BuildKey(IDtmProxy dtmNode)
        {
            // Key rule: without a usable device type id (empty, whitespace or "0"), or for
            // communication DTMs, the original name is appended; otherwise the version is.
            // Example: id "17" with version "2.0" gives "172.0".
            var key = dtmNode.DeviceTypeId;

            if (key.IsNullOrWhiteSpace() || key == "0" || dtmNode.DtmType == DtmType.Communication)
                key += dtmNode.OriginalName;
            else
                key += dtmNode.Version;
            return key;
        }
    }
}
