using System;

namespace UX.LanviTix.ProcessLayer.Common.Path.Extensions
{
    public partial class ActionItemExtended
    {
        /// <summary>
        /// The constructor the path section buttons use (the other version's): the icon's path, whether it is
        /// enabled and visible at first; the caller's canExecute decides when it can run.
        /// </summary>
        public ActionItemExtended(string id, string translatedTextId, string iconPath, Action execute, Func<bool> canExecute, bool isEnabled, bool isVisible)
            : base(id, translatedTextId, iconPath, execute, "Button", isEnabled, isVisible)
        {
            this.canExecute = canExecute;
        }
    }
}
