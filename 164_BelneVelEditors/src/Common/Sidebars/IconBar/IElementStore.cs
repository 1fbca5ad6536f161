/*
 * Persistence for sidebar elements: load all, save all or one, delete one, and export to a path.
 */
using System.Collections.Generic;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    public interface IElementStore
    {
        IEnumerable<ISidebarElement> Load();

        void Save(IEnumerable<ISidebarElement> elements);

        void Save(ISidebarElement element);

        void Delete(ISidebarElement elementToRemove);

        void Export(string path);
    }
}
