// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A panel the host asks to apply or cancel when its command ends.</summary>
    public partial interface ICommandViewModel
    {
        void Cancel();
        bool Apply();

        /// <summary>The id of the command whose panel shows this view model.</summary>
        string AssociatedCommandId { get; }
    }
}
