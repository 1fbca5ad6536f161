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

        /// <summary>
        /// Adds a top-level DTM at <paramref name="index"/> (at the end when out of range).
        /// </summary>
        void Add(IDtmProxy dtmProxy, int index, bool notify);

        /// <summary>
        /// Whether no node of the project has the name <paramref name="name"/>.
        /// </summary>
        bool IsUnique(string name);

        /// <summary>
        /// Renames nodes whose names repeat an earlier node's name (name, name_1, name_2 ...).
        /// </summary>
        void EnforceUniqueNames();

        /// <summary>
        /// Takes the node out of the project; false when it is not a device of the project.
        /// </summary>
        bool Remove(IProjectNode projectNode, bool withChildren, bool notify);
    }
}
