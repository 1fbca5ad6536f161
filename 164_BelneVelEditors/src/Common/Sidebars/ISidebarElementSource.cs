/*
 * A sidebar element that also yields child elements and reports whether it has been rendered.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace BelneVel.Editors.Common.Sidebars
{
    public interface ISidebarElementSource : ISidebarElement
    {
        bool IsRendered { get; }

        IEnumerable<ISidebarElement> GetChildren();
    }
}
