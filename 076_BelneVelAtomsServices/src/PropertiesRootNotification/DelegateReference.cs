/*
 * Holds a callback without keeping its target object alive. It stores a weak reference to the
 * target together with the method and delegate type, and rebuilds a delegate on each access. A
 * static method counts as always alive. Call invokes the rebuilt delegate dynamically with a
 * domain object and a change type, and MatchedSignature decides from the delegate's first generic
 * argument whether an object fits the callback. Two references are equal when they share target
 * and method.
 */
using Syritia.ObjectStore.DomainObjects;
using System;
using System.Linq;
using System.Reflection;

namespace BelneVel.AtomsServices.PropertiesRootNotification
{
    public class DelegateReference : IDelegateReference
    {
        private readonly Type delegateType;
        private readonly MethodInfo methodInfo;

        /// <summary>
        /// A weak reference lets the subscriber be collected while still registered; once it is,
        /// IsAlive turns false and Target returns null.
        /// </summary>
        private readonly WeakReference weakReference;

        public DelegateReference(Delegate @delegate)
        {
            if (@delegate == null)
            {
                throw new ArgumentNullException("delegate");
            }
            this.weakReference = new WeakReference(@delegate.Target);
            this.methodInfo = @delegate.Method;
            this.delegateType = @delegate.GetType();
        }

        public bool IsAlive
        {
            get
            {
                return this.methodInfo.IsStatic || this.weakReference.IsAlive;
            }
        }

        public Delegate Target
        {
            get
            {
                return this.TryGetDelegate();
            }
        }

        public void Call(IDomainObject parameter, PropertyChangeType changeType)
        {
            var target = this.Target;
            if (target != null)
            {
                // DynamicInvoke wraps an exception thrown by the callback in a
                // TargetInvocationException, which reaches the caller.
                target.DynamicInvoke(new object[] { parameter, changeType });
            }
        }

        /// <summary>
        /// Reads the first generic argument of the rebuilt delegate's type, which is T for an
        /// Action&lt;T, PropertyChangeType&gt;; for Action&lt;IPath, PropertyChangeType&gt; only
        /// IPath instances match. Target must be alive, since it is null otherwise.
        /// </summary>
        public bool MatchedSignature(IDomainObject changedObject)
        {
            var argType = Target.GetType().GetGenericArguments().FirstOrDefault();
            if (argType == null)
                return false;

            return argType.IsInstanceOfType(changedObject);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // if reference are the same they are equal
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // if types are different they are not equal
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DelegateReference)obj);
        }

        /// <summary>
        /// Equality depends on the target object and the method; the hash depends only on the target object.
        /// </summary>
        public override int GetHashCode()
        {
            // A reference whose target is gone hashes to 0.
            if (this.weakReference == null || this.weakReference.Target == null)
            {
                return 0;
            }

            return this.weakReference.Target.GetHashCode();
        }

        protected bool Equals(DelegateReference other)
        {
            return
                object.Equals(
                this.weakReference.Target, other.weakReference.Target)
                && object.Equals(this.methodInfo, other.methodInfo);
        }

        /// <summary>
        /// Static methods are rebound with a null target; instance methods are rebound only while
        /// the weak target still exists, otherwise null comes back.
        /// </summary>
        private Delegate TryGetDelegate()
        {
            if (this.methodInfo.IsStatic)
            {
                return Delegate.CreateDelegate(this.delegateType, null, this.methodInfo);
            }

            var target = this.weakReference.Target;
            if (target != null)
            {
                return Delegate.CreateDelegate(this.delegateType, target, this.methodInfo);
            }
            return null;
        }
    }
}
