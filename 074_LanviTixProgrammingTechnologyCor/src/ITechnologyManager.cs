/*
 * Declares technology queries keyed by robot component: whether a technology is available for a
 * robot, that robot's technologies or inline forms, and its IControllerTechnologyManager.
 */
using Landalia.TechnologyCore;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore
{
	public interface ITechnologyManager
	{
		/// <summary>
		/// Takes no robot, unlike IsTechnologyAvailable.
		/// </summary>
		bool IsTechnologyInstalled(string technologyName);

		bool IsTechnologyAvailable(ISimComponent robot, string technologyName);

		IInlineForm GetInlineForm(ISimComponent robot, string provider, string command, string variant);

		IEnumerable<ITechnology> GetTechnologies(ISimComponent robot);

		ITechnology GetTechnology(ISimComponent robot, string name);

		IControllerTechnologyManager GetTechnologyManager(ISimComponent robot);
	}
}
