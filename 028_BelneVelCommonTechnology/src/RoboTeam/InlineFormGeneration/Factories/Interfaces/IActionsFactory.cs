/*
 * Builds the inline form modify actions for a set of injection parameters; callers run each action
 * by calling Execute.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories.Interfaces
{
    public interface IActionsFactory
    {
        IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters);
    }
}
