/*
 * Raises the "OnBroadcastSyncSetting" injection event of "MovementSynchronization". The sync
 * setting it was built with is passed under the key "SyncSetting", so handlers can pass it on to
 * other parts of the program.
 */
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public class BroadcastSyncSettingAction : IIlfModifyAction
    {
        readonly IInjectionManager injectionManager;
        readonly SyncSetting syncSetting;

        public BroadcastSyncSettingAction(IInjectionManager injectionManager, SyncSetting syncSetting)
        {
            this.injectionManager = injectionManager;
            this.syncSetting = syncSetting;
        }

        public void Execute()
        {
            // The parameter key must match what handlers of this event read.
            var p = new InjectionParameters { { "SyncSetting", syncSetting } };
            injectionManager.Raise("MovementSynchronization", "OnBroadcastSyncSetting", p);
        }
    }
}
