// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>A group (column) of a gallery, naming its items by key.</summary>
    public class GalleryGroup
    {
        public string Title { get; set; }

        public List<string> ItemsKeys { get; set; }
    }
}
