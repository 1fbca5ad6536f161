// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Shared
{
    public partial interface IDockAwareWindowManager
    {
        /// <summary>Shows the view model's view in a floating window of the size, under the key.</summary>
        void ShowFloatingWindow(string key, object viewModel, Size size);
    }
}
