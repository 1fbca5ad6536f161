namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;

  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.AtomsServices;
  using BelneVel.Common.LockHandling;
  using BelneVel.MadaConfiguration.KrcTypes;

  /// <summary>
  /// View model for <see cref="SoftBound"/>
  /// </summary>
  public sealed class SoftBoundParamItemNew : PropertyViewModelGeneric<double>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SoftBoundParamItemNew"/> class.
    /// </summary>
    /// <param name="softBoundProperty">The soft bound property</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public SoftBoundParamItemNew(IPropertyDescription softBoundProperty, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(softBoundProperty, serviceProvider, resolveResource, canParameterEditCondition)
    {
    }
  }
}
