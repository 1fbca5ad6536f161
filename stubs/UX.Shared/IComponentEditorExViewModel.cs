// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.ComponentModel;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's extended component editor.</summary>
    public interface IComponentEditorExViewModel : INotifyPropertyChanged
    {
    }
}
