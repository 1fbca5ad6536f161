// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimNode
    {
        string Name { get; set; }

        /// <summary>Whether the node is shown in the host's trees.</summary>
        bool IsVisibleInUI { get; }

        /// <summary>Whether the node is the root node of its component.</summary>
        bool IsComponentRoot { get; }
    }
}
