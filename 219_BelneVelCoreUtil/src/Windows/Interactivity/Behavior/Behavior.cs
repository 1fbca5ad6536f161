/*
 * Base for freezable behaviours that attach to one object of a given type and notify subclasses
 * through OnAttached and OnDetaching.
 */
namespace BelneVel.CoreUtil.Windows.Interactivity.Behavior
{
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;

    /// <summary>
    /// A piece of behaviour attached to one <see cref="DependencyObject"/> through
    /// <see cref="Interaction.GetBehaviorCollection"/>. Being a freezable, it takes bindings.
    /// </summary>
    public abstract class Behavior : Animatable
    {
        private readonly Type associatedType;

        private DependencyObject associatedObject;

        protected Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject
        {
            get { return this.associatedObject; }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            // Attaching to the current object again does nothing, and that includes null when
            // nothing is attached.
            if (dependencyObject == this.associatedObject)
            {
                return;
            }

            if (this.associatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another object.");
            }

            if (dependencyObject != null && !this.associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(this.GetType().Name + " can only be attached to " + this.associatedType.Name + ".");
            }

            // WritePreamble throws if the behaviour is frozen or used off its thread;
            // WritePostscript then raises the freezable's Changed notification.
            this.WritePreamble();
            this.associatedObject = dependencyObject;
            this.WritePostscript();
            this.OnAttached();
        }

        public void Detach()
        {
            // OnDetaching runs first, while AssociatedObject is still set, and it runs even when
            // nothing is attached.
            this.OnDetaching();
            this.WritePreamble();
            this.associatedObject = null;
            this.WritePostscript();
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            // Activator needs a public parameterless constructor, so each subclass must have one;
            // a clone starts detached because the field is not a dependency property.
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }
}
