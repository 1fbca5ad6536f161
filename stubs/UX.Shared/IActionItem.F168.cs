// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface IActionItem
    {
        /// <summary>Asks the command again whether it can run and tells bound views.</summary>
        void EvaluateCanExecute();
    }
}
