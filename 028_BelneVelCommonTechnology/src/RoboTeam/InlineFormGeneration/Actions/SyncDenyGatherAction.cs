/*
 * Reads the deny and sync mark injection values for the movement and writes them into the current
 * sync setting before the form uses it.
 */
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
	public class SyncDenyGatherAction : IIlfModifyAction
	{
		private readonly IInjectionFacade injectionFacade;

		private readonly MovementBase movementBase;

		private readonly ISyncSettingManager syncSettingManager;

		public SyncDenyGatherAction(ISyncSettingManager syncSettingManager, IInjectionFacade injectionFacade, MovementBase movementBase)
		{
			this.syncSettingManager = syncSettingManager;
			this.injectionFacade = injectionFacade;
			this.movementBase = movementBase;
		}

		public void Execute()
		{
			// The flag is reset first, so a deny from an earlier run does not persist when the
			// injection no longer denies.
			syncSettingManager.ActualSyncSetting.IsSyncDenied = false;
			if (injectionFacade.GetDenySynchronization(movementBase))
			{
				syncSettingManager.ActualSyncSetting.IsSyncDenied = true;
				// Returning early leaves IsSyncChangeDenied, IsSyncActive and SyncMark at their
				// previous values.
				return;
			}
			syncSettingManager.ActualSyncSetting.IsSyncChangeDenied = injectionFacade.IsSyncChangeDenied(movementBase);
			string syncMarkOverride = injectionFacade.GetSyncMarkOverride(movementBase);
			if (!string.IsNullOrEmpty(syncMarkOverride))
			{
				syncSettingManager.ActualSyncSetting.IsSyncActive = true;
				// An existing mark wins over the override: mark "A" with override "B" stays "A",
				// while an empty mark becomes "B".
				if (string.IsNullOrEmpty(syncSettingManager.ActualSyncSetting.SyncMark))
				{
					syncSettingManager.ActualSyncSetting.SyncMark = syncMarkOverride;
				}
			}
		}
	}
}
