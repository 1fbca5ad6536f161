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
  /// View model for <see cref="Enums"/> based upon <see cref="string"/> 
  /// </summary>
  public class StringSelectionParameterViewModel : PropertyViewModelGeneric<string>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="StringSelectionParameterViewModel"/> class.
    /// </summary>
    /// <param name="propertyOwner">The property owner.</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public StringSelectionParameterViewModel(IPropertyDescription propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
    }

    /// <summary>
    /// Gets or sets the value of this parameter.
    /// </summary>
    public string SelectedValue
    {
      get
      {
        return this.Value;
      }

      set
      {
        // Plain string equality, so a change in case alone counts as a change.
        if (this.Value == value)
        {
          return;
        }

        // Value is set before validating, so the context validates the new value.
        this.Value = value;
        this.FirePropertyChanged(() => this.SelectedValue);

        // ReSharper disable once HeuristicUnreachableCode
        if (this.ValidationContext != null)
        {
          // ReSharper disable once HeuristicUnreachableCode
          // ReSharper disable once ExceptionNotDocumented
          this.ValidationContext.Validate(this);
          // IsValid and Error reflect the validation outcome, so they are notified after Validate.
          this.FirePropertyChanged(() => this.IsValid);
          this.FirePropertyChanged(() => this.Error);
        }
      }
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    /// <value>
    /// The values.
    /// </value>
    public IList<string> Values { get; protected set; }
  }
}
