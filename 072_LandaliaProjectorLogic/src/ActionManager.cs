/*
 * Resolves a requested action type by asking each provider in turn. The providers are copied into
 * an array at construction, which fixes their order; the first provider whose TryGetAction
 * succeeds supplies the action, and UnknownActionException is thrown when none does.
 */
namespace Landalia.Projector.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;
    using Landalia.Projector.ActionsCore;

    public class ActionManager : IGeneratorActionManager
    {
        private readonly IList<IGeneratorActionProvider> actionProviders;

        public ActionManager([NotNull] IEnumerable<IGeneratorActionProvider> actionProviders)
        {
            if (actionProviders == null)
            {
                throw new ArgumentNullException(nameof(actionProviders));
            }

            this.actionProviders = actionProviders.ToArray();
        }

        public T GetAction<T>()
            where T : class, IGeneratorAction
        {
            foreach (var provider in this.actionProviders)
            {
                if (provider.TryGetAction(out T action))
                {
                    return action;
                }
            }

            throw new UnknownActionException();
        }
    }
}
