using System;

namespace Syritia.Fdt.Container
{
    public class CatalogUpdatedEventArgs : EventArgs
    {
    }
}
