/*
 * Exposes a fraction-valued parameter (a Fra with fields N and D) to the UI as separate Numerator
 * and Denominator properties plus a read-only text form. Both constructors mark the parameter type
 * as "NumericInt". Each setter does nothing when the new part equals the current one. Otherwise it
 * writes the whole fraction back through Value and then raises its own change notification.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    ///     Parameter view model for the GARLATIX type "FRA".
    /// </summary>
    /// <seealso
    ///     cref="BelneVel.MadaConfiguration.ViewModel.PropertyViewModelGeneric{BelneVel.MadaConfiguration.KrcTypes.Fra}" />
    public sealed class DividerParameterViewModel : PropertyViewModelGeneric<Fra>
    {
        /// <summary>
        /// Builds the view model from a properties node; the other constructor takes a property
        /// description instead.
        /// </summary>
        public DividerParameterViewModel(IPropertiesNode node, [NotNull] IServiceProvider serviceProvider,
            Func<string, string> resolveResource, LockCondition canParameterEditCondition)
            : base(node, serviceProvider, resolveResource, canParameterEditCondition)
        {
            ParameterType = "NumericInt";
        }
        public DividerParameterViewModel(IPropertyDescription propertyDescription, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
            : base(propertyDescription, serviceProvider, resolveResource, canParameterEditCondition)
        {
            ParameterType = "NumericInt";
        }

        public int Denominator
        {
            get { return Value.D; }
            set
            {
                // Leaving early when nothing changed keeps Value from being reassigned and stops a
                // change notification for an equal value.
                if (Value.D == value)
                {
                    return;
                }

                // Reads the fraction, changes only the denominator and assigns it back, so the
                // update goes through the base Value setter.
                var fra = Value;
                fra.D = value;
                Value = fra;

                FirePropertyChanged(() => Denominator);
            }
        }

        public int Numerator
        {
            get { return Value.N; }
            set
            {
                if (Value.N == value)
                {
                    return;
                }

                // Same read, change and write-back as Denominator, here for the numerator field.
                var fra = Value;
                fra.N = value;
                Value = fra;

                FirePropertyChanged(() => Numerator);
            }
        }

        public string StringValue
        {
            // With N = 3 and D = 4 this gives "N=3, D=4".
            get { return string.Format("N={0}, D={1}", Numerator, Denominator); }
        }
    }
}
