/*
 * A bus category: its name, GUID value, and required and supported flags.
 */
using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IBusCategory
    {
        string BusCategoryName { get; }

        Guid BusCategoryValue { get; }

        bool Required { get; }

        bool Supported { get; }
    }
}
