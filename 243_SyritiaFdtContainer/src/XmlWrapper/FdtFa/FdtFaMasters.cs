/*
 * Collects the child elements whose local name is Master, in any namespace, into a read-only list
 * of master wrappers in document order. A null element gives an empty list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Syritia.Fdt.Container.XmlWrapper.FdtFa
{
    /// <summary>
    /// The masters of an FDT-FA process image.
    /// </summary>
    public class FdtFaMasters
    {
        public FdtFaMasters(XElement element)
        {
            this.Master = (element == null ? Enumerable.Empty<XElement>() : element.Elements().Where(e => e.Name.LocalName == "Master"))
                .Select(e => new FdtFaMaster(e)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<FdtFaMaster> Master { get; }
    }
}
