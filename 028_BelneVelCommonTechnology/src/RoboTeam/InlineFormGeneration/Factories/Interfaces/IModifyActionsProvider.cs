/*
 * Provides modify actions for a given modification type and its injection parameters.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories.Interfaces
{
    public interface IModifyActionsProvider
    {
        IEnumerable<IIlfModifyAction> GetModifyActions(ModificationType modificationType, InjectionParameters injectionParameters);
    }

    /// <summary>
    /// Numbering starts at 1, so FirstUsage is 1 and OnPasteBefore is 8. The default value 0 is not
    /// a named member.
    /// </summary>
    public enum ModificationType
    {
        FirstUsage = 1, Before, After, OnDisplayBefore, OnCodeGen, OnClose, GetParameters, OnPasteBefore
    }
}
