/*
 * Holds listeners through weak references to their targets and invokes each live one with the same
 * arguments when raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Editors.Events
{
    internal class WeakDelegatesManager
    {
        private readonly List<DelegateReference> listeners = new List<DelegateReference>();

        public void AddListener(Delegate listener)
        {
            listeners.Add(new DelegateReference(listener, false));
        }

        /// <summary>
        /// Iterates over a copy, so listeners that add or remove listeners during the raise do not
        /// disturb the loop.
        /// </summary>
        public void Raise(params object[] args)
        {
            // Drops entries whose target object has been collected before anything is invoked.
            listeners.RemoveAll(listener => listener.Target == null);

            (from listener in listeners.ToList()
             select listener.Target into action
             where action != null
             select action).ToList().ForEach(source => source.DynamicInvoke(args));
        }

        /// <summary>
        /// Along with entries equal to the listener, this also removes any dead entries it passes.
        /// </summary>
        public void RemoveListener(Delegate listener)
        {
            listeners.RemoveAll(reference =>
            {
                var target = reference.Target;

                return listener.Equals(target) || target == null;
            });
        }
    }
}
