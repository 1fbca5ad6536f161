using System;

namespace Syritia.Fdt.Container
{
    public class ParameterChangedEventArgs : EventArgs
    {
    }
}
