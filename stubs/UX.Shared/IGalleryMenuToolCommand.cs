// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.UX.Shared
{
    /// <summary>A ribbon command shown as a gallery menu: the host reads its groups and items.</summary>
    public interface IGalleryMenuToolCommand
    {
        ObservableCollection<GalleryGroup> GroupItems { get; }

        ObservableCollection<GalleryItemEx> GalleryItems { get; }
    }
}
