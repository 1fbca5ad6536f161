/*
 * Declares a technology name and a way to get the ITechnology for a given context.
 */
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore
{
	public interface ISimTechnologyProvider
	{
		string TechnologyName { get; }

		ITechnology GetTechnology(ISimTechnologyContext context);
	}
}
