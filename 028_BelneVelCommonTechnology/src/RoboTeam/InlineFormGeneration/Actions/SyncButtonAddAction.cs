/*
 * Adds the sync softkey command to each softkey bar of the inline form, but only when the form
 * supports a sync button and the movement's behaviour allows RoboTeam.
 */
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
	public class SyncButtonAddAction : IIlfModifyAction
	{
		private readonly ICommandFactory commandFactory;

		private readonly IIlfInformationFacade ilfInfoFacade;

		private readonly ISoftKeyBarManager softKeyBarManager;

		public SyncButtonAddAction(IIlfInformationFacade ilfInfoFacade, ISoftKeyBarManager softKeyBarManager, ICommandFactory commandFactory)
		{
			this.ilfInfoFacade = ilfInfoFacade;
			this.softKeyBarManager = softKeyBarManager;
			this.commandFactory = commandFactory;
		}

		public void Execute()
		{
			if (ilfInfoFacade.IsSynchronizableForSyncButton && ilfInfoFacade.MovementBase.MovementBehaviour.IsRoboTeamAllowed)
			{
				char[] separator = new char[1] { ';' };
				// The bar names are split the same way as in the other bar actions: "A;;B" yields
				// two bars, and empty segments are skipped.
				string[] barNames = ilfInfoFacade.SoftkeyBarName.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
				foreach (string barName in barNames)
				{
					// A command is requested from the factory once per bar and registered with the
					// fixed value 4.
					ISoftKeyCommand command = commandFactory.GetCommand("SoftKeyBar#TPSync");
					softKeyBarManager.RegisterCommand(barName, 4, command);
				}
			}
		}
	}
}
