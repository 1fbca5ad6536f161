/*
 * Gives notifiers that carry one data value a common path. Notify casts the owner's container to T
 * and hands Send to the owner's Invoke, so a derived class only maps the call onto T.
 */
using System;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Invokation;

namespace BelneVel.Dtms.Base.Notifiers
{
    /// <summary>
    /// Sends a notification with data to the container of the owner DTM.
    /// </summary>
    public abstract class ParametrizedNotifierBase<T, D> : IParametrizedNotifier<D> where T : class
    {
        protected ParametrizedNotifierBase(IDtmBase owner)
        {
            Owner = owner;
        }

        protected IDtmBase Owner { get; private set; }

        public void Notify(D data)
        {
            var target = Owner.Container as T;
            // A container that does not implement T turns Notify into a silent no-op.
            if (target != null)
                Owner.Invoke(new Action<T, D>(Send), target, data);
        }

        protected abstract void Send(T target, D data);
    }
}
