// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Windows;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    /// <summary>A ribbon command taking a parameter of type T; derived classes set executeAction and canExecute.</summary>
    public abstract partial class ActionItem<T> : BaseActionItem, IActionItem
    {
        protected Action<T> executeAction;

        protected ActionItem(string id, string content, string icon, string shortcut, string controlType, bool isDefault, bool isVisible)
        {
            Id = id;
            Content = content;
            ControlType = controlType;
        }

        public string Id { get; }
        public string Content { get; }
        public string ControlType { get; }
        // The visibilities are kept as numbers: a field of a WPF type would stop Mono from loading the command classes.
        private int toolTipVisibility;
        private int toolTipHeaderSeparatorVisibility;
        private int toolTipFooterSeparatorVisibility;

        public Visibility ToolTipVisibility { get => (Visibility)toolTipVisibility; set => toolTipVisibility = (int)value; }
        public string ToolTipHeader { get; set; }
        public string ToolTipContent { get; set; }
        public Visibility ToolTipHeaderSeparatorVisibility { get => (Visibility)toolTipHeaderSeparatorVisibility; set => toolTipHeaderSeparatorVisibility = (int)value; }
        public Visibility ToolTipFooterSeparatorVisibility { get => (Visibility)toolTipFooterSeparatorVisibility; set => toolTipFooterSeparatorVisibility = (int)value; }
        public ToolSizingMode ToolSize { get; set; }

        protected IEventAggregator EventMng => IoC.Get<IEventAggregator>();

        public virtual void Execute(T parameter) => executeAction?.Invoke(parameter);

        /// <summary>Runs the action without a parameter.</summary>
        public void Execute() => Execute(default(T));

        /// <summary>A visible command.</summary>
        protected ActionItem(string id, string content, string icon, string shortcut, string controlType, bool background)
            : this(id, content, icon, shortcut, controlType, background, true)
        {
        }

        /// <summary>Name of the icon shown for the command.</summary>
        public string IconName { get; protected set; }

        public object Tag { get; set; }

        /// <summary>A visible button command without icon or shortcut.</summary>
        protected ActionItem(string id, string content)
            : this(id, content, null, null, "Button", false, true)
        {
        }

        protected ActionItem(string id, string content, string icon, string shortcut, string controlType)
            : this(id, content, icon, shortcut, controlType, false, true)
        {
        }

        /// <summary>The application context (e.g. "Configure") in which the ribbon shows the item.</summary>
        public string ContextFilter { get; set; }
    }
}
