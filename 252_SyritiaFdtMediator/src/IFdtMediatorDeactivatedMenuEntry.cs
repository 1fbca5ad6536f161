using System.Collections.Generic;

namespace Syritia.Fdt.Mediator
{
    /// <summary>
    /// The context menu entries (e.g. "Edit.Add") switched off for a DTM, by its ProgId ("Project.Root" for the project).
    /// </summary>
    public interface IFdtMediatorDeactivatedMenuEntry
    {
        ICollection<string> GetDeactivatedMenuEntriesforDtm(string progId);
    }
}
