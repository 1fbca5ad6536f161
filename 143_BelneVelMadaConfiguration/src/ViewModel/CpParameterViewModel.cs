/*
 * Shows a CP velocity struct held in a struct node as one float-typed parameter with a one-line
 * text form.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// A CP velocity struct (CP, ORI1, ORI2) stored as a struct node.
  /// </summary>
  public class CpParameterViewModel : PropertyViewModelGeneric<CP>
  {
    public CpParameterViewModel([NotNull] IPropertiesNode propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      ParameterType = "NumericFloat";
    }

    /// <summary>
    /// Doubled braces are literal, so Cp 2, Ori1 300 and Ori2 300 read "{ CP = 2, ORI1 = 300, ORI2
    /// = 300 }".
    /// </summary>
    public string StringValue => $"{{ CP = {Value.Cp}, ORI1 = {Value.Ori1}, ORI2 = {Value.Ori2} }}";
  }
}
