/*
 * Describes a generator action that forms a named team from a list of member ids.
 */
using System.Collections.Generic;

namespace Landalia.Projector.ActionsCore.CellAction
{
    public interface ICreateRoboTeamAction : IGeneratorAction
    {
        string DisplayName { get; set; }

        IList<string> MemberIds { get; set; }
    }
}
