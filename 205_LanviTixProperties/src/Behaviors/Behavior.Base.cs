/*
 * Base of behaviours bound to one object of a fixed type, which the derived constructor supplies.
 * Attach accepts a new owner only while detached and only if the owner is an instance of that
 * type. Detach runs OnDetaching while AssociatedObject is still set. Freezable cloning recreates
 * derived instances through CreateInstanceCore.
 */
namespace LanviTix.Properties.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;

    /// <summary>
    /// A piece of behaviour attached to one <see cref="DependencyObject"/> through
    /// <see cref="Interaction.GetBehaviors"/>. Being a freezable, it takes bindings.
    /// </summary>
    internal abstract class Behavior : Animatable, IAttachedObject
    {
        private readonly Type associatedType;

        private DependencyObject associatedObject;

        internal Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        DependencyObject IAttachedObject.AssociatedObject => this.AssociatedObject;

        protected DependencyObject AssociatedObject
        {
            get
            {
                this.ReadPreamble();
                return this.associatedObject;
            }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == this.associatedObject)
            {
                return;
            }

            if (this.associatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another object.");
            }

            // Null skips the type check. Example: with associatedType FrameworkElement, a Button
            // passes and a plain DependencyObject throws.
            if (dependencyObject != null && !this.associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(this.GetType().Name + " can only be attached to " + this.associatedType.Name + ".");
            }

            this.WritePreamble();
            this.associatedObject = dependencyObject;
            this.WritePostscript();
            this.OnAttached();
        }

        public void Detach()
        {
            // Called before the field is cleared, so derived code can still unhook from the owner.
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
            // Needs a parameterless constructor on the derived type; passing true lets that
            // constructor be non-public.
            return (Freezable)Activator.CreateInstance(this.GetType(), true);
        }
    }
}
