// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    public class BaseActionItem : PropertyChangedBase
    {
        private string attachTo;

        /// <summary>
        /// Message binding text of the item, e.g. "[Shortcut Ctrl+S] = [Action Execute]".
        /// </summary>
        public string AttachTo
        {
            get => attachTo;
            set => Set(ref attachTo, value);
        }
    }
}
