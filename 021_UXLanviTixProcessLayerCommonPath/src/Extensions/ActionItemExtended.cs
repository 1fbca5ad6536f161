/*
 * Lets the enable predicate be given as a delegate: the base ActionItem constructor receives null
 * for it, and this constructor then stores the caller's predicate in canExecute.
 */
using Caliburn.Micro;
using System;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.Extensions
{
    public partial class ActionItemExtended : ActionItem
    {
        public ActionItemExtended(string id, string translatedTextId, string iconName, Action execute, Func<bool> canExecute, string controlType = "Button", bool getIconPathFromFile = true, bool isColoredIcon = true)
            : base(id, translatedTextId, iconName, execute, null, controlType, getIconPathFromFile, isColoredIcon)
        {
            this.canExecute = canExecute;
        }
    }
}
