// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>The constructor of 021's version: a predicate for whether it can run, and where the icon comes from.</summary>
        public ActionItem(string id, string content, string image, Action execute, Func<bool> canExecute, string uiVariant, bool getIconPathFromFile, bool isColoredIcon)
            : this(id, content, image, execute, uiVariant)
        {
            this.canExecute = canExecute;
        }
    }
}
