/*
 * Registers ribbon actions with the host UI when the plug-in starts. For each action id,
 * RegisterUiAction first registers a ribbon site at the given path, then finds the action item in
 * the command registry and attaches it to that site. Initialize uses the same site path for all
 * three ids.
 */
using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using Landalia.Logging;
using UX.LanviTix.ProcessLayer.Visualization3D.Ux;
using TelveVo.UX.Shared;


namespace UX.LanviTix.ProcessLayer.Visualization3D
{
	[Export(typeof(IPlugin))]
	public class PlugIn : IPlugin
	{
		private static readonly ILogger log = LoggerFactory.GetLogger<PlugIn>();

		public void Initialize()
		{
			RegisterUiAction("VcTabTeach/VcRibbonShow", "ShowPathVisualizationConfigurationCommand");

			// The other two ids come from the action items' own static fields, so renaming an id
			// there keeps this registration in step.
			RegisterUiAction("VcTabTeach/VcRibbonShow", PathVisuActionItem.actionID);
			RegisterUiAction("VcTabTeach/VcRibbonShow", ProcessVisuActionItem.actionID);
		}

		public void Exit() { }

		public void RegisterUiAction(string siteIdPath, string actionId)
		{
			try
			{
				// get ICommandRegistry  (using Caliburn IoC container)
				var cmdReg  = IoC.Get<ICommandRegistry>();
				var uxSetup = IoC.Get<IUXConfiguration>();

				// register site to add the action entries to
				var uxSiteSetup = new UXSiteSetup
				                  {
					                  UXSiteIdPath = siteIdPath,
					                  UXSiteType   = UXSiteType.RibbonSite
				                  };

				uxSetup.RegisterSite(uxSiteSetup);

				// find action item by id in a registry
				var actionItem   = cmdReg.FindItem(actionId);
				var newEntrySite = new UXSiteSetup
				                   {
					                   UXSiteIdPath = siteIdPath,
					                   EntryId      = actionItem.Id
				                   };

				// register the command to the site
				cmdReg.RegisterActionItem(actionItem, newEntrySite);
			}
			catch (SystemException ex)
			{
				// Only SystemException-derived errors are caught, for example a null actionItem
				// when FindItem finds nothing. They are logged at debug level, so a failed action
				// does not stop the later registrations in Initialize.
				log.Debug(ex.Message, ex);
			}
		}
	}
}
