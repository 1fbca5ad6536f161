using System.ComponentModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Base of the container component; DTMs reach the component framework through its site.
    /// </summary>
    public class SyritiaFdtContainer : Component
    {
    }
}
