using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Tells the DTM types of the catalog after the container updated it.
    /// </summary>
    public class CatalogUpdatedEventArgs : EventArgs
    {
        public CatalogUpdatedEventArgs(IList<IDtmProxy> dtmTypes)
            : this(dtmTypes, OperationResult.Succeeded)
        {
        }

        public CatalogUpdatedEventArgs(IList<IDtmProxy> dtmTypes, OperationResult operationResult)
        {
            this.DtmTypes = new ReadOnlyCollection<IDtmProxy>(dtmTypes);
            this.OperationResult = operationResult;
        }

        /// <summary>
        /// The DTM types of the updated catalog.
        /// </summary>
        public ReadOnlyCollection<IDtmProxy> DtmTypes { get; }

        /// <summary>
        /// How the update ended.
        /// </summary>
        public OperationResult OperationResult { get; }
    }
}
