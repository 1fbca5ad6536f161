// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Drawing;

namespace TelveVo.Create3D
{
    public partial interface IComponentMetadata : IModelMetadata
    {
        /// <summary>Catalogue type of the component, e.g. "Robots" or "Controllers".</summary>
        string Type { get; }

        string Name { get; }

        Bitmap IconBitmap { get; }

        Bitmap PreviewBitmap { get; }

        /// <summary>The file the component was loaded from.</summary>
        string Path { get; }
    }
}
