using System;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Invokation;

namespace BelneVel.Dtms.Base.Notifiers
{
    /// <summary>
    /// Sends the result of an action to the container; the action's id is the invoke id the
    /// container sent the request with.
    /// </summary>
    public abstract class ParametrizedActionNotifierBase<T, D> where T : class
    {
        protected ParametrizedActionNotifierBase(IDtmBase owner)
        {
            Owner = owner;
        }

        protected IDtmBase Owner { get; private set; }

        public void Notify(IAction action, D data)
        {
            var target = Owner.Container as T;
            if (target != null)
                Owner.Invoke(new Action<T, string, D>(Send), target, action.Id.ToString(), data);
        }

        protected abstract void Send(T target, string invokeId, D data);
    }
}
