// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Windows;
using Caliburn.Micro;
using TelveVo.Create3D;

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

        /// <summary>The host's full form: the command's id, text, description, the user action logged when it runs, style and what it requires.</summary>
        protected ActionItem(string actionId, string text, string description, object executedUserAction, string cssClass, bool requiresConfiguration, bool requiresLicense)
            : this(actionId, text, null, null, cssClass)
        {
            Description = description;
            ExecutedUserAction = executedUserAction;
            RequiresConfiguration = requiresConfiguration;
            RequiresLicense = requiresLicense;
        }

        /// <summary>The user action the host logs when the command runs.</summary>
        public object ExecutedUserAction { get; }

        /// <summary>The command's description (tool tip text).</summary>
        public string Description { get; }

        /// <summary>Whether the command is offered only when a configuration (cell) is loaded.</summary>
        public bool RequiresConfiguration { get; }

        // Kept as plain numbers: a field of a WPF type would stop Mono from loading every action item.
        private int toolTipVisibility;
        private int toolTipHeaderSeparatorVisibility;
        private int toolTipFooterSeparatorVisibility;

        public Visibility ToolTipVisibility
        {
            get { return (Visibility)this.toolTipVisibility; }
            set { this.toolTipVisibility = (int)value; }
        }

        public string ToolTipHeader { get; set; }

        public Visibility ToolTipHeaderSeparatorVisibility
        {
            get { return (Visibility)this.toolTipHeaderSeparatorVisibility; }
            set { this.toolTipHeaderSeparatorVisibility = (int)value; }
        }

        public Visibility ToolTipFooterSeparatorVisibility
        {
            get { return (Visibility)this.toolTipFooterSeparatorVisibility; }
            set { this.toolTipFooterSeparatorVisibility = (int)value; }
        }

        public string IconName => this.Icon;

        public object Tag { get; set; }

        /// <summary>An action item whose content is shown centred (the positioner buttons of 013).</summary>
        public ActionItem(string id, string content, string image, Action clickAction, string uiVariant, bool centerDisplay, bool enabled, bool isInitiallyVisible = true)
            : this(id, content, image, clickAction, uiVariant, enabled, isInitiallyVisible)
        {
        }

        /// <summary>The constructor of 021's version: a predicate for whether it can run, and where the icon comes from.</summary>
        public ActionItem(string id, string content, string image, Action execute, Func<bool> canExecute, string uiVariant, bool getIconPathFromFile, bool isColoredIcon)
            : this(id, content, image, execute, uiVariant)
        {
            this.canExecute = canExecute;
        }

        /// <summary>An item named after its type (e.g. "GetVersionCommand"), shown as a button.</summary>
        protected ActionItem()
            : this(string.Empty, string.Empty, null)
        {
            this.Id = this.GetType().Name;
            this.Content = this.Id;
        }

        /// <summary>A ribbon command with its text and icon ids.</summary>
        protected ActionItem(string id, string textId, string iconName, string shortcut)
            : this(id, textId, iconName)
        {
        }

        /// <summary>The host application.</summary>
        protected IApplication Application => IoC.Get<IApplication>();

        /// <summary>Runs the command with the arguments a script passed; without an override, as Execute().</summary>
        public virtual void Execute(PropertyCollection args) => this.Execute();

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

        /// <summary>Whether running the command leaves a running abortable action alone.</summary>
        public bool SkipAbortWhenExecuted { get; set; }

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
