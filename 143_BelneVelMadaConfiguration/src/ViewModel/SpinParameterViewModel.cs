namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;
  using System.Collections.Generic;

  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.AtomsServices;
  using BelneVel.Common.LockHandling;
  using BelneVel.MadaConfiguration.KrcTypes;

  /// <summary>
  /// View model for <see cref="Spin"/>
  /// </summary>
  public sealed class SpinParameterViewModel : PropertyViewModelGeneric<Spin>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SpinParameterViewModel"/> class.
    /// </summary>
    /// <param name="propertyOwner">The property owner.</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public SpinParameterViewModel([NotNull] IPropertiesNode propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // The Spin is shown as five numeric fields instead of as a single value.
      this.ParameterType = "NumericFloat";
      // Each name must match a case in SpinItem.GetValue, because SpinItem reads its value in the
      // constructor and throws for unknown names.
      this.SpinItems = new List<SpinItem>
      {
          new SpinItem(this, "SpinAxis"),
          new SpinItem(this, "SpinBeta"),
          new SpinItem(this, "SpinRadG"),
          new SpinItem(this, "SpinRadH"),
          new SpinItem(this, "SpinSg")
      };
    }

    /// <summary>
    /// Gets or sets the spin items.
    /// </summary>
    /// <value>
    /// The spin items.
    /// </value>
    public IList<SpinItem> SpinItems { get; set; }
  }
}
