using System.Collections;

namespace Syritia.Components
{
    /// <summary>
    /// Supplies the commands of a component.
    /// </summary>
    public interface ISyritiaCommandProvider
    {
        IEnumerable Commands { get; }
    }
}
