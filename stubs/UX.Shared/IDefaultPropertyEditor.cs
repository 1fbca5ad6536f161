// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.ComponentModel;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's default component editor and its current layout.</summary>
    public interface IDefaultPropertyEditor : INotifyPropertyChanged
    {
        PropertyLayout Layout { get; }
    }
}
