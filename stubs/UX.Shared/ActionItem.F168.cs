// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>The action Execute runs.</summary>
        protected Action executeAction;

        protected ActionItem(string id)
            : this(id, id, null)
        {
        }

        /// <summary>Text of the command's tool tip.</summary>
        public string ToolTipContent { get; set; }

        /// <summary>Name of the icon shown for the command.</summary>
        public string Icon { get; protected set; }
    }
}
