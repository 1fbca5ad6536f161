/*
 * Exposes a boolean parameter for binding through BooleanValue, which forwards to the inherited
 * Value.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class BooleanParameterViewModel : PropertyViewModelGeneric<bool>
  {
    public BooleanParameterViewModel(IPropertyDescription propertyDescription, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition) : base(propertyDescription, serviceProvider, resolveResource, canParameterEditCondition)
    {
    }

    public bool BooleanValue
    {
      get { return Value; }
      set
      {
        if (Value == value)
          return;

        Value = value;
        FirePropertyChanged(() => BooleanValue);

        // Inside a validation context, a change reruns validation and then refreshes IsValid and
        // Error; without a context only BooleanValue is notified.
        if (ValidationContext != null)
        {
          ValidationContext.Validate(this);
          FirePropertyChanged(() => IsValid);
          FirePropertyChanged(() => Error);
        }
      }
    }
  }
}
