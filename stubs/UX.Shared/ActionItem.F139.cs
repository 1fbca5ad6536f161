// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using Caliburn.Micro;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>A ribbon command with its text and icon ids.</summary>
        protected ActionItem(string id, string textId, string iconName, string shortcut)
            : this(id, textId, iconName)
        {
        }

        /// <summary>The host application.</summary>
        protected IApplication Application => IoC.Get<IApplication>();

        /// <summary>Runs the command with the arguments a script passed; without an override, as Execute().</summary>
        public virtual void Execute(PropertyCollection args) => this.Execute();
    }
}
