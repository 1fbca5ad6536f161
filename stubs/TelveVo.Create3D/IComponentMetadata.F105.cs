// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Drawing;

namespace TelveVo.Create3D
{
    public partial interface IComponentMetadata : IModelMetadata
    {
        Bitmap PreviewBitmap { get; }

        /// <summary>The file the component was loaded from.</summary>
        string Path { get; }
    }
}
