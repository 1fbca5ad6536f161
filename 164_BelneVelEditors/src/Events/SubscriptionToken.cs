/*
 * Identifies a subscription by a fresh random Guid and ends it on disposal by calling the
 * unsubscribe callback given at construction.
 */
using System;

namespace BelneVel.Editors.Events
{
    public class SubscriptionToken : IEquatable<SubscriptionToken>, IDisposable
    {
        private readonly Guid token;
        private Action<SubscriptionToken> unsubscribeAction;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction)
        {
            this.unsubscribeAction = unsubscribeAction;
            this.token = Guid.NewGuid();
        }

        /// <summary>
        /// The callback is cleared after its first call, so a second Dispose does not unsubscribe
        /// again. A null callback leaves only the finalizer suppression.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.unsubscribeAction != null)
            {
                this.unsubscribeAction(this);
                this.unsubscribeAction = null;
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Equality depends only on the Guids, never on the callback.
        /// </summary>
        public bool Equals(SubscriptionToken other)
        {
            if (other == null)
            {
                return false;
            }

            return this.token.Equals(other.token);
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            return this.Equals(obj as SubscriptionToken);
        }

        public override int GetHashCode()
        {
            return this.token.GetHashCode();
        }
    }
}
