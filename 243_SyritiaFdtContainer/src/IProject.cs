using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The FDT project of the container, with its top-level nodes.
    /// </summary>
    public interface IProject : IProjectNode
    {
        string Date { get; set; }

        string Notes { get; set; }

        bool IsUniqueNames { get; }

        bool ProjectChanged { get; set; }

        string UniqueNamesPattern { get; set; }

        string Version { get; set; }

        void Add(IDtmProxy dtmProxy, bool notify);

        void Remove(IProjectNode projectNode, bool withChildren, bool notify);
    }
}
