// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's list of allowed values a property editor offers.</summary>
    public class ObservableCollectionProxy : ObservableCollection<PropertyAllowedValueModel>
    {
    }
}
