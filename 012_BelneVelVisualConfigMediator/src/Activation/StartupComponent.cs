/*
 * Subscribes to the framework's startup-completing event and, when it fires, requests the user
 * login component and the mediator component from the framework by name.
 */
using System;
using Syritia.Components;

namespace Activation
{
	public class StartupComponent : SyritiaComponent
	{
		public override void Initialize()
		{
			// The lookups run only once the framework raises this event, not during Initialize
			// itself.
			ComponentFramework.StartupCompleting += new EventHandler(ComponentFramework_StartupCompleting);
		}

		private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
		{
			ComponentFramework.GetComponent("Syritia.UserManagement.UserLogin");
			ComponentFramework.GetComponent("Syritia.Fdt.Mediator.FdtMediator");
		}
	}
}
