// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>A ribbon command without parameter, running its click action; derived classes set canExecute and override Execute.</summary>
    public partial class ActionItem : BaseActionItem, IActionItem
    {
        public ActionItem(string id, string content, string image, Action clickAction = null, string uiVariant = "Button", bool isEnabled = true, bool isInitiallyVisible = true)
        {
            Id = id;
            Content = content;
            ControlType = uiVariant;
            Icon = image;
            executeAction = clickAction;
        }

        public string Id { get; }
        public string Content { get; }
        public string ControlType { get; protected set; }

        /// <summary>Name of the host context in which the command is offered.</summary>
        public string ContextFilter { get; set; }

        /// <summary>Runs the action given at construction; derived commands override it.</summary>
        public virtual void Execute() => executeAction?.Invoke();
    }
}
