/*
 * Mutable value-type team member carrying its name, index and bases.
 */
using System.Collections.Generic;

namespace Landalia.TechnologyCore.InlineForms
{
    public struct TeamMember : ITeamMember
    {
        public string Name { get; set; }

        public IEnumerable<IBase> Bases { get; set; }

        public int Index { get; set; }
    }
}
