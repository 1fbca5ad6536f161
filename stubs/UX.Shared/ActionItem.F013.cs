// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>An action item whose content is shown centred (the positioner buttons of 013).</summary>
        public ActionItem(string id, string content, string image, Action clickAction, string uiVariant, bool centerDisplay, bool enabled, bool isInitiallyVisible = true)
            : this(id, content, image, clickAction, uiVariant, enabled, isInitiallyVisible)
        {
        }
    }
}
