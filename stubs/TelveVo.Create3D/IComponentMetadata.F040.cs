// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Drawing;

namespace TelveVo.Create3D
{
    public partial interface IComponentMetadata
    {
        string Name { get; }

        Bitmap IconBitmap { get; }
    }
}
