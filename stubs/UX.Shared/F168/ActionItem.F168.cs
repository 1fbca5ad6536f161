// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem
    {
        /// <summary>The action Execute runs.</summary>
        protected Action executeAction;

        protected ActionItem(string id)
            : this(id, id, null, null)
        {
        }

        protected ActionItem(string id, string content, string icon)
            : this(id, content, icon, null)
        {
        }

        protected ActionItem(string id, string content, string icon, Action execute)
            : this(id, content, icon, execute, "Button", true, true)
        {
        }

        protected ActionItem(string id, string content, string icon, Action execute, string controlType, bool getIconPathFromFile, bool isColoredIcon)
            : this(id, content, icon, (string)null, controlType, false, true)
        {
            Icon = icon;
            executeAction = execute;
        }

        /// <summary>Name of the icon shown for the command.</summary>
        public string Icon { get; protected set; }
    }
}
