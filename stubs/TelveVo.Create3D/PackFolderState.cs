// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The state of a pack folder's data.</summary>
    public enum PackFolderState
    {
        /// <summary>The folder holds no data.</summary>
        NotAvailable,

        /// <summary>The data are packed into the layout and not mapped to a local folder.</summary>
        Packed
    }
}
