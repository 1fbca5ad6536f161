/*
 * A sidebar tied to one editor and holding elements, which can be added, removed and queried per
 * line, including the topmost one there; redraws are signalled through RedrawRequested.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    public interface ISidebar
    {
        event EventHandler RedrawRequested;

        LandaliaTextEditor Editor { get; }

        IEnumerable<ISidebarElement> Elements { get; }

        void Add(ISidebarElement elementToAdd);

        void Redraw();
        
        void Remove(ISidebarElement elementToRemove);

        IEnumerable<ISidebarElement> GetElements(int line);

        ISidebarElement GetTopmostElement(int line);
    }
}
