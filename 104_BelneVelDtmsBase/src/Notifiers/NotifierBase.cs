using System;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Invokation;

namespace BelneVel.Dtms.Base.Notifiers
{
    /// <summary>
    /// Sends one notification of the owner DTM to its container, when the container has the
    /// interface <typeparamref name="T"/>; errors of the container go to the owner's message notifier.
    /// </summary>
    public abstract class NotifierBase<T> : INotifier where T : class
    {
        protected NotifierBase(IDtmBase owner)
        {
            Owner = owner;
        }

        protected IDtmBase Owner { get; private set; }

        public bool Notify()
        {
            var target = Owner.Container as T;
            return target != null && Owner.Invoke(new Func<T, bool>(Send), target);
        }

        protected abstract bool Send(T target);
    }
}
