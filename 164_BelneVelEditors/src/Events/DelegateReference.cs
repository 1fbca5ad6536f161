using System;
using System.Reflection;

namespace BelneVel.Editors.Events
{
    /// <summary>
    /// An <see cref="IDelegateReference"/> that holds a <see cref="WeakReference"/> to the <see cref="Delegate"/>'s target object.
    /// <remarks>
    /// Please check the "when using builtin eventing" in the webpage http://msdn.microsoft.com/en-us/magazine/ee236415.aspx
    /// to determine if <see langword="anonymous delegate"/> used should be accessed using <see cref="DelegateReference"/>,
    /// and utilize a <see langword="strong reference mechanism"/> to track the lifetime.
    /// </remarks>
    /// </summary>
    public class DelegateReference : IDelegateReference
    {
        /// <summary>
        /// Exactly one mode is filled: targetDelegate when kept alive, otherwise weakReference,
        /// method and delegateType.
        /// </summary>
        private readonly Delegate targetDelegate;
        private readonly Type delegateType;
        private readonly MethodInfo method;
        private readonly WeakReference weakReference;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateReference"/> class.
        /// </summary>
        /// <param name="delegate">Delegate to reference.</param>
        /// <param name="keepReferenceAlive">
        /// <see langword="true"/> to reference the target of the delegate directly,
        /// <see langword="false"/> to use a <see cref="WeakReference"/>.
        /// </param>
        public DelegateReference(Delegate @delegate, bool keepReferenceAlive)
        {
            if (@delegate == null)
            {
                throw new ArgumentNullException(nameof(@delegate));
            }

            if (keepReferenceAlive)
            {
                this.targetDelegate = @delegate;
            }
            else
            {
                // The delegate itself is not stored, because it holds its target strongly; only
                // the target goes into the weak reference, and the delegate is rebuilt from method
                // and type.
                this.weakReference = new WeakReference(@delegate.Target);
                this.method = @delegate.Method;
                this.delegateType = @delegate.GetType();
            }
        }

        /// <summary>
        /// Gets the delegate that this instance references.
        /// <value>The referenced delegate.</value>
        /// </summary>
        /// <remarks>
        /// If the <see cref="Delegate"/> passed to the constructor is an instance method, this property will return <see langword="null"/>
        /// if the target object has been collected. If the <see cref="Delegate"/> is a static method, then this property
        /// will always return the <see cref="Delegate"/> passed into the constructor.
        /// </remarks>
        public Delegate Target => this.targetDelegate ?? this.TryGetDelegate();

        /// <summary>
        /// Each call builds a new delegate, so results are equal by target and method but are not
        /// the same instance.
        /// </summary>
        private Delegate TryGetDelegate()
        {
            // A static method has no target, so it is rebuilt regardless of the weak reference and
            // never becomes null.
            if (this.method.IsStatic)
            {
                return Delegate.CreateDelegate(this.delegateType, null, this.method);
            }

            // The target is read once into a local so it cannot be collected between the null
            // check and its use.
            var target = this.weakReference.Target;
            if (target != null)
            {
                return Delegate.CreateDelegate(this.delegateType, target, this.method);
            }

            // Null means the target was collected; callers treat such references as dead.
            return null;
        }
    }
}
