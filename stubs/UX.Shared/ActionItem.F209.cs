// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>
        /// The constructor of the host's newer action items (kLib settings, 209): the tool tip and whether the item runs
        /// again when the model or a property changes. The last parameter only keeps this signature apart from the
        /// older constructor of the same types.
        /// </summary>
        protected ActionItem(string id, string content, string two32PixelImageFilename, Action execute, string toolTip, bool executesOnModelChange, bool executesOnPropertyChange, object owner = null)
            : this(id, content, two32PixelImageFilename, execute)
        {
            this.ToolTip = toolTip;
        }

        public string ToolTip { get; }
    }
}
