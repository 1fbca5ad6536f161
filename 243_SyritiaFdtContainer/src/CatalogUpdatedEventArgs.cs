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
        {
            this.DtmTypes = new ReadOnlyCollection<IDtmProxy>(dtmTypes);
        }

        /// <summary>
        /// The DTM types of the updated catalog.
        /// </summary>
        public ReadOnlyCollection<IDtmProxy> DtmTypes { get; }
    }
}
