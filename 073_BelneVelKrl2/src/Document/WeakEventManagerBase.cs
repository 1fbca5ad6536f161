using System;

namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Base of the managers that attach to one event of a source and pass it on.
    /// </summary>
    public abstract class WeakEventManagerBase<TManager, TEventSource>
        where TManager : WeakEventManagerBase<TManager, TEventSource>
        where TEventSource : class
    {
        protected abstract void StartListening(TEventSource source);

        protected abstract void StopListening(TEventSource source);

        protected void DeliverEvent(object sender, EventArgs e)
        {
            Delivered?.Invoke(sender, e);
        }

        protected event EventHandler Delivered;
    }
}
