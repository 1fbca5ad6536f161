// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Windows;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>A ribbon command taking five parameters; derived classes set executeAction and canExecute.</summary>
    public abstract class ActionItem<T1, T2, T3, T4, T5> : BaseActionItem, IActionItem
    {
        protected Action<T1, T2, T3, T4, T5> executeAction;

        // The visibilities are kept as numbers: a field of a WPF type would stop Mono from loading
        // the command classes (PresentationCore is not there at run time).
        private int visibility;
        private int toolTipVisibility;
        private int toolTipHeaderSeparatorVisibility;
        private int toolTipFooterSeparatorVisibility;

        protected ActionItem(string id, string content, string icon, string shortcut, string controlType, bool isDefault, bool isVisible)
        {
            Id = id;
            Content = content;
            Icon = icon;
            ControlType = controlType;
        }

        public string Id { get; }
        public string Content { get; }
        public string Icon { get; }
        public string IconName => Icon;
        public object Tag { get; set; }
        public string ControlType { get; }

        /// <summary>Whether the host shows the command.</summary>
        public Visibility Visibility { get => (Visibility)visibility; set => visibility = (int)value; }

        /// <summary>Name of the host context in which the command is offered.</summary>
        public string ContextFilter { get; set; }
        public Visibility ToolTipVisibility { get => (Visibility)toolTipVisibility; set => toolTipVisibility = (int)value; }
        public string ToolTipHeader { get; set; }
        public string ToolTipContent { get; set; }
        public Visibility ToolTipHeaderSeparatorVisibility { get => (Visibility)toolTipHeaderSeparatorVisibility; set => toolTipHeaderSeparatorVisibility = (int)value; }
        public Visibility ToolTipFooterSeparatorVisibility { get => (Visibility)toolTipFooterSeparatorVisibility; set => toolTipFooterSeparatorVisibility = (int)value; }

        protected IEventAggregator EventMng => IoC.Get<IEventAggregator>();

        /// <summary>The host application.</summary>
        protected IApplication Application => IoC.Get<IApplication>();

        /// <summary>Hook the host runs before the command; the base does nothing.</summary>
        public virtual void BeforeExecute()
        {
        }

        /// <summary>Runs the action with the parameters given.</summary>
        public virtual void Execute(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5) => executeAction?.Invoke(p1, p2, p3, p4, p5);

        /// <summary>Runs the action with default parameters.</summary>
        public virtual void Execute() => Execute(default(T1), default(T2), default(T3), default(T4), default(T5));

        /// <summary>Runs the command with the arguments a script passed; without an override, as Execute().</summary>
        public virtual void Execute(PropertyCollection args) => Execute();
    }
}
