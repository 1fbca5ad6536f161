// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class NodeMouseButtonEventArgs
    {
        /// <summary>Set by a handler that has dealt with the click; the tree then does nothing more.</summary>
        public bool Handled { get; set; }
    }
}
