namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.AtomsServices;
  using BelneVel.Common.LockHandling;
  using BelneVel.MadaConfiguration.KrcTypes;

  /// <summary>
  /// View model for <see cref="Enums"/> based on <see cref="string"/>
  /// </summary>
  public sealed class StringBasedEnumParameterViewModel : StringSelectionParameterViewModel
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="StringBasedEnumParameterViewModel"/> class.
    /// </summary>
    /// <param name="propertyOwner">The property owner.</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public StringBasedEnumParameterViewModel(IPropertyDescription propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // Without "Values" metadata the list starts empty.
      var metaDataValues = new string[0];
      if (propertyOwner.ContainsMetaData("Values"))
      {
        metaDataValues = propertyOwner.GetMetaDataValue<string[]>("Values");
      }

      this.Values = new List<string>(metaDataValues);
      // The current value is appended when it is not in the list, so the selection can always show
      // it. For example, {A, B} with current C becomes {A, B, C}.
      if (!this.Values.Contains(this.Value))
      {
        this.Values.Add(this.Value);
      }
    }
  }
}
