namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using Syritia.Fdt.Container;


    /// <summary>
    /// Catalog is updated if new device description is imported.
    /// In the catalog, DTMs have both HashKey as well as ProgId - typically these DTMs are Device DTMs.
    /// If a device description is reimported, catalog gets updated with new DTM versions (with possible new/updated ProgIds)
    /// Solving this problem is a hack.
    /// In the catalog, find DTMs with the same ProgIds AND not having user catalog flag.
    /// Note down HashKeys of these DTMs and remove them from catalog.
    /// Add DTM to the catalog.
    /// After adding new DTM to the catalog, loop through all DTMs in the catalog and find DTM with ProgId.
    /// Set this DTM's UserCatalogFlag to false ONLY if "the old existing DTM of the same ProgId" doesn't exist now.
    /// The old DTM could have flag set to true OR set to false (in FDT 1.2)
    /// This is done by noting down HashKey of these old DTMs.
    /// </summary>
    public class UpdateDtmsCatalogHelper
    {
        /// <summary>
        /// Class ids are handled strictly in list order, one catalog add at a time; the next add
        /// starts only after the previous one reports back.
        /// </summary>
        private readonly List<Guid> devicesClassIds;

        private readonly ISyritiaFdtContainer fdtContainer;

        /// <summary>
        /// Holds the subscription for the single pending add, so the callback can detach exactly
        /// the handler it was raised through.
        /// </summary>
        private EventHandler<CatalogUpdatedEventArgs> catalogUpdatedHandler;

        public UpdateDtmsCatalogHelper(ISyritiaFdtContainer fdtContainer, List<Guid> devicesClassIds)
        {
            if (fdtContainer == null || devicesClassIds == null)
                throw new InvalidEnumArgumentException("UpdateDtmsCatalogHelper invalid constructor's parameter.");

            this.fdtContainer = fdtContainer;
            this.devicesClassIds = devicesClassIds;
        }

        public event Action<AsyncCompletedEventArgs> UpdateCatalogFinished;

        [DllImport("ole32.dll", EntryPoint = "ProgIDFromCLSID")]
        private static extern int ProgIDFromCLSID([In] ref Guid clsid, [MarshalAs(UnmanagedType.LPWStr)] out string lplpszProgID);

        /// <summary>
        /// Starts the chain at index 0. Exceptions thrown before the first asynchronous add are
        /// reported through UpdateCatalogFinished as an error.
        /// </summary>
        public void UpdateDtmsCatalogAsync()
        {
            try
            {
                this.AddNextDtmToCatalog(0);
            }
            catch (Exception ex)
            {
                this.UpdateCatalogFinished?.Invoke(new AsyncCompletedEventArgs(ex, false, null));
            }
        }

        /// <summary>
        /// The catalog is saved only when not cancelled. Listeners are notified in both cases.
        /// </summary>
        private void AddDtmsToCatalogFinished(bool cancelled)
        {
            if (!cancelled)
                this.fdtContainer.SaveCatalog();

            this.UpdateCatalogFinished?.Invoke(new AsyncCompletedEventArgs(null, cancelled, null));
        }

        private void AddNextDtmToCatalog(int currentIndex)
        {
            string currentProgId;

            // Reached after the last id. An empty list arrives here with index 0 and is reported
            // as cancelled, so nothing is saved.
            if (currentIndex >= this.devicesClassIds.Count)
            {
                // finished - index is out of bounds
                this.AddDtmsToCatalogFinished(currentIndex == 0);
                return;
            }

            var currentClassId = this.devicesClassIds[currentIndex];
            // The HRESULT is not checked. An unknown CLSID leaves the ProgID empty, and the test
            // below skips it.
            ProgIDFromCLSID(ref currentClassId, out currentProgId);

            if (string.IsNullOrEmpty(currentProgId))
            {
                // if progid is empty - skip current dtm and try to add another one
                this.AddNextDtmToCatalog(++currentIndex);
                return;
            }

            // Make list of unused DTMs (without UserCatalogObject flag).
            // Mark the currently existing unused DTMs found in the catalog, with the same PRogId and remove them
            List<string> unusedDtms = new List<string>();
            // The keys are copied to an array because entries are removed from the table inside
            // the loop.
            var keys = this.fdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable.Keys.ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                var hashKey = keys[i];
                var dtmProxy = this.fdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable[hashKey];
                if (currentProgId.Equals(dtmProxy.ProgId, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!dtmProxy.IsUserCatalogObject)
                    {
                        // memorize all of unused DTMS (without UserCatalogObject flag)
                        unusedDtms.Add(hashKey);
                    }

                    // Every entry with this ProgId is removed, whether or not it carries the user
                    // flag. Only the hash keys of the unflagged ones are remembered.
                    this.fdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable.Remove(hashKey);
                }
            }

            // Remove all of same ProgIds of DTMS from the DtmTypes
            var dtmTypes = this.fdtContainer.DtmCatalog.DtmTypes.ToArray();
            for (int i = 0; i < dtmTypes.Length; i++)
            {
                var dtmType = dtmTypes[i];
                if (currentProgId.Equals(dtmType.ProgId, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.fdtContainer.DtmCatalog.DtmTypes.Remove(dtmType);
                }
            }

            // The lambda captures this step's index, ProgId and unused-key list. The delegate is
            // stored so it can be unsubscribed later.
            this.catalogUpdatedHandler = (sender, e) => this.FdtContainerOnCatalogUpdated(e.OperationResult, currentIndex, currentProgId, unusedDtms);
            this.fdtContainer.CatalogUpdated += this.catalogUpdatedHandler;
            this.fdtContainer.AddDtmToCatalog(currentProgId);
        }

        private void FdtContainerOnCatalogUpdated(OperationResult operationResult, int currentIndex, string progId, List<string> unusedDtms)
        {
            // Detach first; every later add attaches its own handler, so leaving this one would
            // run the step twice.
            this.fdtContainer.CatalogUpdated -= this.catalogUpdatedHandler;
            this.catalogUpdatedHandler = null;

            switch (operationResult)
            {
                case OperationResult.Failed:
                case OperationResult.MissingDTMFile:
                    // Any failure stops the whole chain. Remaining ids are not added and the
                    // catalog is not saved.
                    this.AddDtmsToCatalogFinished(true);
                    return;

                default:
                    foreach (var dtmProxy in this.fdtContainer.DtmCatalog.DtmTypes)
                    {
                        if (progId.Equals(dtmProxy.ProgId, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Example: an old unflagged DTM with key K1 was removed. If the
                            // re-added DTM comes back as K1, its flag is false; as a new key K2,
                            // its flag is true.
                            dtmProxy.IsUserCatalogObject = !unusedDtms.Contains(dtmProxy.HashKey);
                        }
                    }

                    this.AddNextDtmToCatalog(++currentIndex);
                    break;
            }
        }
    }
}
