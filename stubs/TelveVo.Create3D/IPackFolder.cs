// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The folder of a pack folder layout item.</summary>
    public partial interface IPackFolder
    {
        string PackFolderLocalPath { get; }

        void MapFolder(string localPath);

        /// <summary>Whether the folder's data are there, and packed into the layout or not.</summary>
        PackFolderState State { get; }
    }
}
