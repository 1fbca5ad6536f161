using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The DTM types of the catalog: read-only for adding, but entries can be taken out (e.g. before
    /// one DTM is scanned again) or all cleared before a new scan.
    /// </summary>
    public class DtmTypeCollection : ReadOnlyCollection<IDtmProxy>
    {
        public DtmTypeCollection(IList<IDtmProxy> list)
            : base(list)
        {
        }

        /// <summary>Takes the DTM type out of the catalog; false when it was not in it.</summary>
        public bool Remove(IDtmProxy dtmType)
        {
            return this.Items.Remove(dtmType);
        }

        /// <summary>Empties the catalog.</summary>
        public void Clear()
        {
            this.Items.Clear();
        }
    }
}
