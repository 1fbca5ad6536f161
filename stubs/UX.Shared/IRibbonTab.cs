// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.UX.Shared
{
    /// <summary>A ribbon tab an add-on exports; the host shows it with its groups, ordered by Order.</summary>
    public interface IRibbonTab
    {
        string Header { get; }

        string Id { get; }

        string Name { get; }

        double Order { get; }

        /// <summary>Key of the contextual tab group the tab belongs to, or null for a plain tab.</summary>
        string ContextualTabGroupKey { get; }

        ObservableCollection<IRibbonGroup> RibbonGroups { get; }
    }
}
