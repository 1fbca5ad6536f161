// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Media;

namespace TelveVo.UX.Shared
{
    /// <summary>A contextual tab group of the ribbon (tabs shown only in a context).</summary>
    public interface IContextualTabGroup
    {
        string Key { get; }

        string Caption { get; }

        bool IsVisible { get; }

        Color? BaseBackColor { get; }

        /// <summary>The host's ribbon control for this group, set by the host.</summary>
        object IgContextualTabGroup { get; set; }
    }
}
