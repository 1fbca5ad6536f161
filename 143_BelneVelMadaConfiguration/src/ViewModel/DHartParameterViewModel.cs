/*
 * Shows a DH parameter set as one float-typed parameter. One constructor takes a single property
 * description and the other a struct node, and both set the same parameter type.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// A DH parameter set (A, D, Alpha), stored as a property or as a struct node.
  /// </summary>
  public class DHartParameterViewModel : PropertyViewModelGeneric<DHart>
  {
    public DHartParameterViewModel([NotNull] IPropertyDescription propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      ParameterType = "NumericFloat";
    }

    public DHartParameterViewModel([NotNull] IPropertiesNode propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      ParameterType = "NumericFloat";
    }

    /// <summary>
    /// For A 350, D 0 and Alpha 90 this reads "{ A = 350, D = 0, ALPHA = 90 }".
    /// </summary>
    public string StringValue => $"{{ A = {Value.A}, D = {Value.D}, ALPHA = {Value.Alpha} }}";
  }
}
