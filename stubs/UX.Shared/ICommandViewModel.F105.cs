// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface ICommandViewModel
    {
        /// <summary>The id of the command whose panel shows this view model.</summary>
        string AssociatedCommandId { get; }
    }
}
