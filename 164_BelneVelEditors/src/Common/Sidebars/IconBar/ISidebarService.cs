/*
 * Service over sidebar elements: typed queries, optionally narrowed by a path, adding and removing
 * elements, export to a file, and an ElementsChanged notification.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    public interface ISidebarService
    {
        IEnumerable<T> Get<T>() where T : ISidebarElement;

        IEnumerable<T> Get<T>(string path) where T : ISidebarElement;

        void Add(ISidebarElement elementToAdd);

        void Remove(ISidebarElement elementToRemove);

        event EventHandler<SidebarElementsChangedEventArgs> ElementsChanged;

        void Export(string fileName);
    }
}
