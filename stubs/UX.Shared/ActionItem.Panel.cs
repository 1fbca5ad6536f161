// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>A command with its text, icon, action and ribbon tool type, and its keyboard shortcut.</summary>
        protected ActionItem(string id, string content, string image, System.Action executeAction, string controlType, bool isDefault, bool isVisible, string shortcut = null)
            : this(id, content, image, executeAction, controlType, isDefault, isVisible)
        {
        }

        public ToolSizingMode ToolSize { get; set; }

        /// <summary>The host's event aggregator.</summary>
        protected IEventAggregator EventMng => IoC.Get<IEventAggregator>();

        /// <summary>The host's texts of the add-on.</summary>
        protected HostLocalization Localization { get; } = new HostLocalization();
    }
}
