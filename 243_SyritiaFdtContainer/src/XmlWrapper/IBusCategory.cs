using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IBusCategory
    {
        Guid BusCategoryValue { get; }
    }
}
