/*
 * Team member with index, name and bases; ITpBasisConfiguration.TeamMembers lists them.
 */
using System.Collections.Generic;

namespace Landalia.TechnologyCore
{
	public interface ITeamMember
	{
		IEnumerable<IBase> Bases { get; }
		int Index { get; }
		string Name { get; }
	}
}
