using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Tells the DTM types of the catalog before the container updates it.
    /// </summary>
    public class CatalogUpdatingEventArgs : EventArgs
    {
        public CatalogUpdatingEventArgs(IList<IDtmProxy> dtmTypes)
        {
            this.DtmTypes = new ReadOnlyCollection<IDtmProxy>(dtmTypes);
        }

        /// <summary>
        /// The DTM types of the catalog before the update.
        /// </summary>
        public ReadOnlyCollection<IDtmProxy> DtmTypes { get; }
    }
}
