/*
 * Numbers every team member of the current sync setting's team for display, in ascending IpAddress
 * order starting at 1.
 */
using BelneVel.Common.Technology.RoboTeam.Interfaces;
using System.Linq;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
	public class SetDisplayPosAction : IIlfModifyAction
	{
		private readonly ISyncSettingManager syncSettingManager;

		public SetDisplayPosAction(ISyncSettingManager syncSettingManager)
		{
			this.syncSettingManager = syncSettingManager;
		}

		public void Execute()
		{
			int displayPos = 1;
			foreach (TeamConfiguration.TeamMember item in from t in syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers
			orderby t.IpAddress
			select t)
			{
				// Any earlier position is overwritten; for example, three members get 1, 2 and 3
				// in address order.
				item.DisplayPos = displayPos++;
			}
		}
	}
}
