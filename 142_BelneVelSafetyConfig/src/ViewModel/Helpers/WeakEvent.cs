using System;

namespace BelneVel.SafetyConfig.ViewModel.Helpers
{
    /// <summary>
    /// Subscribes a listener to an event of another object without the event keeping the listener
    /// alive: once the listener is collected, the next event unsubscribes the handler.
    /// </summary>
    public static class WeakEvent
    {
        public static void Register<TTarget, TArgs>(TTarget target, Action<EventHandler<TArgs>> subscribe,
            Action<EventHandler<TArgs>> unsubscribe, Action<TTarget, TArgs> action)
            where TTarget : class
            where TArgs : EventArgs
        {
            Register<TTarget, EventHandler<TArgs>, TArgs>(target, h => (sender, e) => h(sender, e), subscribe, unsubscribe, action);
        }

        public static void Register<TTarget, THandler, TArgs>(TTarget target, Func<EventHandler<TArgs>, THandler> convert,
            Action<THandler> subscribe, Action<THandler> unsubscribe, Action<TTarget, TArgs> action)
            where TTarget : class
            where TArgs : EventArgs
        {
            var reference = new WeakReference(target);
            THandler handler = default(THandler);
            handler = convert((sender, e) =>
            {
                if (reference.Target is TTarget alive)
                {
                    action(alive, e);
                }
                else
                {
                    unsubscribe(handler);
                }
            });
            subscribe(handler);
        }
    }
}
