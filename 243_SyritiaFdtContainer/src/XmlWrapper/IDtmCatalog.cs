using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The DTMs installed for the container.
    /// </summary>
    public interface IDtmCatalog
    {
        DtmTypeCollection DtmTypes { get; }

        /// <summary>
        /// The DTM types by their <see cref="IDtmProxy.HashKey"/> (the first of equal keys).
        /// </summary>
        System.Collections.Generic.IDictionary<string, IDtmProxy> DtmHashKeyToDtmProxyTable { get; }

        /// <summary>
        /// Whether the catalog holds the device type of <paramref name="dtmProxy"/> (a catalog entry or a project node made from one).
        /// </summary>
        bool Contains(IDtmProxy dtmProxy);

        /// <summary>
        /// The DTM types one of whose device identifications has this manufacturer id and device type id.
        /// </summary>
        System.Collections.Generic.IEnumerable<IDtmProxy> FindDevices(string manufacturerId, string typeId);
    }
}
