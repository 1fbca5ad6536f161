using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    /// <summary>
    /// Caches all existing signals of a provider
    /// </summary>
    public class ProviderSignalCache
    {
        #region Fields

        private readonly ISignalProvider provider;

        private readonly string providerName;

        /// <summary>
        /// All sorted signals by their display path
        /// </summary>
        private readonly Dictionary<string, IIOSignal> signalsByDisplayPath;

        /// <summary>
        /// All sorted signals by their system name
        /// </summary>
        private readonly Dictionary<string, IIOSignal> signalsBySystemName;

        #endregion

        /// <summary>
        /// Gets all signals of a provider sorted by their system name or by their display path 
        /// </summary>
        public ProviderSignalCache(ISignalProvider provider)
        {
            this.provider = provider;

            // The short name is the text after the last dot: "X.Y.Z" becomes "Z". A name with no
            // dot is kept whole.
            this.providerName = provider.SystemName.Split('.').Last();

            // Both dictionaries use the default ordinal, case-sensitive comparer. Only the suffix
            // search at the end of GetSignals ignores case.
            this.signalsByDisplayPath = new Dictionary<string, IIOSignal>();
            this.signalsBySystemName = new Dictionary<string, IIOSignal>();

            // Each tree is walked twice, once for each dictionary, so GetIOSignals runs twice for
            // every tree item.
            foreach (var treeItem in provider.TreeItems)
            {
                this.FillSignalDictionary(treeItem, this.AddItemToSignalsByDisplayPathDict);
                this.FillSignalDictionary(treeItem, this.AddItemToSignalsBySystemNameDict);
            }
        }

        #region Properties

        /// <summary>
        /// Gets all available signals by their their display path per IO System node type
        /// </summary>
        public IDictionary<string, IIOSignal> SignalsByDisplayPath
        {
            get
            {
                return this.signalsByDisplayPath;
            }
        }

        /// <summary>
        /// Gets all available signals by their their system name per IO System node type
        /// </summary>
        public IDictionary<string, IIOSignal> SignalsBySystemName
        {
            get
            {
                return this.signalsBySystemName;
            }
        }

        /// <summary>
        /// Gets the instance of the loaded Provider
        /// </summary>
        public ISignalProvider Provider
        {
            get
            {
                return this.provider;
            }
        }

        /// <summary>
        /// Gets the short system name of the provider
        /// </summary>
        public string ProviderName
        {
            get
            {
                return this.providerName;
            }
        }

        #endregion

        /// <summary>
        /// Gets all signals by their system name or by their display path
        /// </summary>
        /// <param name="signalName">signal name</param>
        /// <returns>all signals by their system name or by their display path</returns>
        public IList<IIOSignal> GetSignals(string signalName)
        {
            IIOSignal ioSignal;
            // An exact system name wins over an exact display path. Either exact match gives a
            // one-element list.
            if (this.SignalsBySystemName.TryGetValue(signalName, out ioSignal))
            {
                return new List<IIOSignal>(1)
                       {
                           ioSignal
                       };
            }

            if (this.SignalsByDisplayPath.TryGetValue(signalName, out ioSignal))
            {
                return new List<IIOSignal>(1)
                       {
                           ioSignal
                       };
            }

            // always add root prefix for faster checks
            if (!signalName.StartsWith("/"))
            {
                // The slash makes the suffix match a whole path segment: "B" becomes "/B", which
                // matches "/Dev/B" but not "/Dev/AB".
                signalName = "/" + signalName;
            }

            // Scans every display path. The result may hold several signals, or none.
            return
                this.SignalsByDisplayPath.Where(
                    p => p.Key.EndsWith(signalName, StringComparison.InvariantCultureIgnoreCase)).Select(p => p.Value).ToList();
        }

        #region Private Methods

        /// <summary>
        /// Depth first: the signals of an item are added before those of its sub-items.
        /// </summary>
        private void FillSignalDictionary(ITreeItem treeItem, Action<IIOSignal> addItemToDictionary)
        {
            foreach (IIOSignal ioSignal in this.provider.GetIOSignals(treeItem))
            {
                addItemToDictionary.Invoke(ioSignal);
            }

            foreach (ITreeItem subItem in treeItem.SubItems)
            {
                this.FillSignalDictionary(subItem, addItemToDictionary);
            }
        }

        private void AddItemToSignalsByDisplayPathDict(IIOSignal ioSignal)
        {
            string signalDisplayPath = this.provider.GetDisplayPath(ioSignal);
            // On a duplicate key the first signal found is kept and later ones are dropped.
            if (!this.signalsByDisplayPath.ContainsKey(signalDisplayPath))
            {
                this.signalsByDisplayPath.Add(signalDisplayPath, ioSignal);
            }
        }

        private void AddItemToSignalsBySystemNameDict(IIOSignal ioSignal)
        {
            string systemName = ioSignal.FullName;
            if (!this.signalsBySystemName.ContainsKey(systemName))
            {
                this.signalsBySystemName.Add(systemName, ioSignal);
            }
        }

        #endregion
    }
}
