using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The DTMs installed for the container.
    /// </summary>
    public interface IDtmCatalog
    {
        ReadOnlyCollection<IDtmProxy> DtmTypes { get; }
    }
}
