using System;

namespace Syritia.Fdt.Container
{
    public class CatalogChangedEventArgs : EventArgs
    {
    }
}
