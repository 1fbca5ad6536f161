// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>A trigger that invokes its actions when it fires.</summary>
    public abstract class TriggerBase : Animatable
    {
        private readonly Type associatedType;

        internal TriggerBase(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject { get; private set; }

        /// <summary>The actions invoked when the trigger fires.</summary>
        public IList<TriggerAction> Actions { get; } = new List<TriggerAction>();

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == this.AssociatedObject)
            {
                return;
            }

            if (dependencyObject != null && !this.associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException($"The trigger can only be attached to a {this.associatedType.Name}.");
            }

            // Attaching to a second object just moves the trigger and its actions here, where the
            // Blend SDK throws InvalidOperationException while the trigger is still attached
            // elsewhere.
            this.AssociatedObject = dependencyObject;
            foreach (var action in this.Actions)
            {
                action.Attach(dependencyObject);
            }

            this.OnAttached();
        }

        public void Detach()
        {
            this.OnDetaching();
            foreach (var action in this.Actions)
            {
                action.Detach();
            }

            this.AssociatedObject = null;
        }

        /// <summary>Invokes each action with the parameter.</summary>
        protected void InvokeActions(object parameter)
        {
            // Actions run with no PreviewInvoke event raised first, unlike the Blend SDK, whose
            // PreviewInvoke handlers can cancel the call.
            foreach (var action in this.Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(this.GetType());
    }
}
