// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface IActionItem
    {
        string Id { get; }

        /// <summary>How the item is shown (text button, image button ...).</summary>
        string ControlType { get; }

        void Execute();
    }
}
