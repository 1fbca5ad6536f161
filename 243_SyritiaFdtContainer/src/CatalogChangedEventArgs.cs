/*
 * Carries a DTM catalog with a catalog-change event; the catalog can only be set at construction.
 */
using System;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    public class CatalogChangedEventArgs : EventArgs
    {
        /// <summary>
        /// DtmCatalog stays null with this constructor.
        /// </summary>
        public CatalogChangedEventArgs()
        {
        }

        public CatalogChangedEventArgs(IDtmCatalog dtmCatalog)
        {
            this.DtmCatalog = dtmCatalog;
        }

        /// <summary>
        /// The catalog after the change.
        /// </summary>
        public IDtmCatalog DtmCatalog { get; }
    }
}
