/*
 * Declares lookups of technologies, all or one by name, and of an inline form by provider, command
 * and variant.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore
{
	public interface IControllerTechnologyManager
	{
		IEnumerable<ITechnology> GetTechnologies();

		ITechnology GetTechnology(string name);


		IInlineForm GetInlineForm(string provider, string command, string variant);
	}
}
