// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A node of the host's tree model: the item it shows and its parent node.</summary>
    public interface ITreeNode
    {
        object Source { get; }

        ITreeNode Parent { get; }
    }
}
