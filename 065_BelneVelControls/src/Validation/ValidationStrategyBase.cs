/*
 * Base for pluggable validation checks; as Freezables, instances declared in XAML can take part in
 * inheritance context and bindings.
 */
namespace BelneVel.Controls.Validation
{
    using System;

    using System.Windows;

    public abstract class ValidationStrategyBase : Freezable
    {
        public abstract string OnValidation(object value);

        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }

        protected override Freezable CreateInstanceCore()
        {
            // Creates a new instance of the concrete subtype, which therefore needs a public
            // parameterless constructor.
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
