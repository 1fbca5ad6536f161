/*
 * Exposes a bus category list as an enumerable of categories.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IBusCategories
    {
        IEnumerable<IBusCategory> BusCategoryList { get; }
    }
}
