/*
 * Asks the softkey bar manager to refresh each softkey bar named in the inline form's
 * semicolon-separated bar list.
 */
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
	public class SoftkeyBarUpdateAction : IIlfModifyAction
	{
		private readonly IIlfInformationFacade ilfInformationFacade;

		private readonly ISoftKeyBarManager softKeyBarManager;

		public SoftkeyBarUpdateAction(IIlfInformationFacade ilfInformationFacade, ISoftKeyBarManager softKeyBarManager)
		{
			this.ilfInformationFacade = ilfInformationFacade;
			this.softKeyBarManager = softKeyBarManager;
		}

		public void Execute()
		{
			char[] separator = new char[1] { ';' };
			// Empty entries are dropped, so "A;;B;" refreshes only A and B, and an empty name
			// string refreshes nothing; the name must not be null, or Split throws.
			string[] barNames = ilfInformationFacade.SoftkeyBarName.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string barName in barNames)
			{
				softKeyBarManager.UpdateSoftkeyBar(barName);
			}
		}
	}
}
