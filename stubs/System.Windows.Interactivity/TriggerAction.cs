// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>An action that a trigger invokes.</summary>
    public abstract class TriggerAction : Animatable
    {
        private readonly Type associatedType;

        internal TriggerAction(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            // Unlike the Blend SDK, which throws when the action is already attached to another
            // object, this stub replaces AssociatedObject and runs OnAttached again.
            if (dependencyObject != null && !this.associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException($"The action can only be attached to a {this.associatedType.Name}.");
            }

            this.AssociatedObject = dependencyObject;
            this.OnAttached();
        }

        public void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        /// <summary>Invokes the action.</summary>
        internal void CallInvoke(object parameter) => this.Invoke(parameter);

        protected abstract void Invoke(object parameter);

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(this.GetType());
    }
}
