// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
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
    }
}
