/*
 * Runs one named command from the command manager as an action item. When nothing is selected, it
 * first selects the cell's first device controller. It then runs the command only if it reports
 * itself enabled, and raises UserInteraction while it runs.
 */
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using System.Linq;

namespace LanviTix.WoVIntegration.ActionItems
{
    public class WoVCommandInfoCaller : ActionItemCommandBase
    {
        private readonly string commandName;

        public WoVCommandInfoCaller(string commandName, string displayName) : this(commandName, displayName, string.Empty) { }

        public WoVCommandInfoCaller(string commandName, string displayName, string iconName) : base(commandName, displayName, iconName)
        {
            this.commandName = commandName;
        }

        /// <summary>
        /// True only while Execute runs the command. The finally block resets it even if the
        /// command throws.
        /// </summary>
        internal static bool UserInteraction { get; private set; }

        public override void Execute()
        {
            // If the command manager service is absent or the name is unknown, this is null and
            // the action does nothing.
            var commandInfo = Utils.GetAfService<ISyritiaCommandManager>()?.GetCommandInfo(commandName);
            if (commandInfo == null)
            {
                return;
            }

            var framework = Utils.GetAfService<IUIFramework2>();
            if (framework.SelectedObject == null)
            {
                // This runs before the state query, so the enabled check sees the default
                // selection. With no cell or controllers, the selection wraps null.
                framework.SelectedObject = new SelectionObject(Utils.GetAfService<IAtomsServices>().TheCell?.DeviceControllers.FirstOrDefault());
            }

            if (!commandInfo.GetCommandState(string.Empty, null).HasFlag(CommandState.Enabled))
            {
                return;
            }

            UserInteraction = true;
            try
            {
                commandInfo.Execute(string.Empty, null);
            }
            finally
            {
                UserInteraction = false;
            }
        }
    }
}
