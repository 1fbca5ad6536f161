using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    /// <summary>
    /// Cache for all created signal providers, all existing groups and all signals of each provider
    /// </summary>
    public class ProvidersCache
    {
        #region Fields

        private readonly ISignalConnectionService connectionService;

        /// <summary>
        /// All existing signal providers
        /// </summary>
        private readonly Dictionary<string, ProviderSignalCache> providers;

        /// <summary>
        /// All existing Groups
        /// </summary>
        private readonly IList<GroupSignal> existingGroups;

        #endregion

        /// <summary>
        /// Caches all existing signal providers with their signals and all existing groups
        /// </summary>
        public ProvidersCache(ISignalConnectionService connectionService, IConnectionToolPersistence connectionPersistence)
        {
            this.connectionService = connectionService;

            // Keyed by the short provider name and ignoring case, so two providers whose system
            // names end in the same last segment (for example "A.Io" and "B.IO") make Add throw.
            this.providers = new Dictionary<string, ProviderSignalCache>(this.connectionService.SignalProviders.Count, StringComparer.InvariantCultureIgnoreCase);
            foreach (ISignalProvider provider in this.connectionService.SignalProviders)
            {
                ProviderSignalCache tmp = new ProviderSignalCache(provider);
                this.providers.Add(tmp.ProviderName, tmp);
            }

            this.existingGroups = connectionPersistence.SaveGroupInfo();
        }

        #region Properties

        /// <summary>
        /// All existing signal providers by name
        /// </summary>
        public IDictionary<string, ProviderSignalCache> Providers
        {
            get
            {
                return this.providers;
            }
        }

        /// <summary>
        /// All existing signal groups
        /// </summary>
        public IList<GroupSignal> ExistingGroups
        {
            get
            {
                return this.existingGroups;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets every signal named signalName of a specific provider including unsorted signals
        /// </summary>
        /// <param name="providerName">provider name</param>
        /// <param name="signalName">signal name</param>
        /// <returns>returns all signals of the specific provider</returns>
        public IList<IIOSignal> GetSignals(string providerName, string signalName)
        {
            ProviderSignalCache provider;
            // The lookup ignores case. An unknown provider gives an empty list, never null.
            if (this.providers.TryGetValue(providerName, out provider))
            {
                return provider.GetSignals(signalName);
            }

            return new List<IIOSignal>(0);
        }

        /// <summary>
        /// Gets a group with an existing member
        /// </summary>
        /// <param name="providerFullName">provider name</param>
        /// <param name="signalSystemFullName">existing member</param>
        /// <returns>a group with the member or null</returns>
        public GroupSignal GetGroupForSignal(string providerFullName, string signalSystemFullName)
        {
            // Scans in list order and returns the first group that has the member. The provider
            // name is matched with == (ordinal, case-sensitive), unlike the provider dictionary.
            foreach (GroupSignal group in this.existingGroups)
            {
                if (group.SignalProviderSystemName == providerFullName && group.GroupMemberSystemNames.Contains(signalSystemFullName))
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Passes the signals straight to the connection service; this cache adds nothing to the
        /// result.
        /// </summary>
        public IList<ConnectableSignal> GetConnectableSignals(IEnumerable<IIOSignal> signals)
        {
            return this.connectionService.GetConnectableSignalsFromOriginalSignals(signals);
        }
        #endregion
    }
}
