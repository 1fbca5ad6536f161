using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// Lets the user choose a DTM; null when nothing was chosen.
    /// </summary>
    public interface IDtmSelectionService
    {
        IDtmProxy SelectDtm(ISyritiaFdtContainer fdtContainer, IProjectNode projectNode);

        IDtmProxy SelectDtm(IEnumerable<IDtmProxy> devices);
    }
}
