/*
 * An event subscription with its token and a strategy that runs it with an argument array.
 */
using System;

namespace BelneVel.Editors.Events
{
    public interface IEventSubscription
    {
        SubscriptionToken SubscriptionToken { get; set; }

        Action<object[]> GetExecutionStrategy();
    }
}
