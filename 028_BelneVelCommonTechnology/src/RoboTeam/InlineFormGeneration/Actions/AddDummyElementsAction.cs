namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    using System.Linq;
    using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    ///     Action for adding all dummy elements to the repository.
    /// </summary>
    public class AddDummyElementsAction : IIlfModifyAction
    {
        /// <summary>
        ///     The element repository.
        /// </summary>
        private readonly IIlfElementRepository elementRepository;

        /// <summary>
        ///     Reads and writes sync settings.
        /// </summary>
        private readonly ISyncSettingManager syncSettingManager;

        /// <summary>
        ///     Initializes a new instance of the <see cref="AddDummyElementsAction" /> class.
        /// </summary>
        /// <param name="syncSettingManager">Reads and writes sync settings.</param>
        /// <param name="elementRepository">
        ///     The element repository needed to make the dummy elements accessible within an action chain.
        /// </param>
        public AddDummyElementsAction(ISyncSettingManager syncSettingManager, IIlfElementRepository elementRepository)
        {
            this.syncSettingManager = syncSettingManager;
            this.elementRepository = elementRepository;
        }

        /// <summary>
        ///     Executes the action.
        /// </summary>
        public void Execute()
        {
            // Display positions start at 1 and follow the ascending IP address order, not the
            // member list order.
            int displayPos = 1;
            foreach (TeamConfiguration.TeamMember member in this.syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers.OrderBy(t => t.IpAddress))
            {
                member.DisplayPos = displayPos++;
                // One dummy element is added per team member, keyed by robot name. Duplicate names
                // produce duplicate elements.
                this.elementRepository.AddElements(new DummyInlineFormElement(member.RobName));
            }

            // The shared "SyncParam" element is added after all member elements.
            this.elementRepository.AddElements(new DummyInlineFormElement("SyncParam"));
        }
    }
}
