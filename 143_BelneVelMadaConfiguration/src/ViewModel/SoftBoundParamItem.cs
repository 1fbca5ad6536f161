namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;

  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.AtomsServices;
  using BelneVel.CoreUtil.Windows;
  using BelneVel.Common.LockHandling;

  /// <summary>
  /// View model for <see cref="Enums.sSFN"/> and <see cref="Enums.sSFP"/> properties.
  /// </summary>
  public sealed class SoftBoundParamItem : NotifyPropertyChanged, ICanSave
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SoftBoundParamItem"/> class.
    /// </summary>
    /// <param name="axisIdentifier">Identifier of the axis.</param>
    /// <param name="upperBound">The upper bound.</param>
    /// <param name="lowerBound">The lower bound.</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public SoftBoundParamItem(string axisIdentifier, IPropertyDescription upperBound, IPropertyDescription lowerBound, [NotNull] IServiceProvider serviceProvider, Func<string,string> resolveResource, LockCondition canParameterEditCondition)
    {
      // The constructor takes the upper bound before the lower bound. Keep that order in mind when
      // calling it.
      this.LowerBound = new PropertyViewModelGeneric<double>(lowerBound, serviceProvider, resolveResource, canParameterEditCondition);
      this.UpperBound = new PropertyViewModelGeneric<double>(upperBound, serviceProvider, resolveResource, canParameterEditCondition);
      this.AxisIdentifier = axisIdentifier;
      this.LowerBound.IsDirtyChanged += this.OnBoundIsDirtyChanged;
      this.UpperBound.IsDirtyChanged += this.OnBoundIsDirtyChanged;
    }

    /// <inheritdoc />
    public event EventHandler IsDirtyChanged;

    /// <summary>
    /// Gets or sets the axis identifier.
    /// </summary>
    /// <value>The axis identifier.</value>
    public string AxisIdentifier { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance is dirty.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
    /// </value>
    public bool IsDirty
    {
      get
      {
        // The item is dirty as soon as either bound differs from its loaded value.
        return this.LowerBound.IsDirty || this.UpperBound.IsDirty;
      }
    }

    /// <summary>
    /// Gets or sets the lower bound.
    /// </summary>
    /// <value>The lower bound.</value>
    public PropertyViewModel LowerBound { get; private set; }

    /// <summary>
    /// Gets the upper bound automation id.
    /// </summary>
    /// <value>
    /// The upper bound automation id.
    /// </value>
    public string UpperBoundAutomationId
    {
      get
      {
        // Uses the same "_UpperBound"/"_LowerBound" suffixes as SoftBoundPairViewModel, so both
        // layouts expose identical automation ids.
        return this.AxisIdentifier + "_UpperBound";
      }
    }

    /// <summary>
    /// Gets the lower bound automation id.
    /// </summary>
    /// <value>
    /// The lower bound automation id.
    /// </value>
    public string LowerBoundAutomationId
    {
      get
      {
        return this.AxisIdentifier + "_LowerBound";
      }
    }

    /// <summary>
    /// Gets or sets the upper bound.
    /// </summary>
    /// <value>The upper bound.</value>
    public PropertyViewModel UpperBound { get; private set; }

    /// <summary>
    /// Saves this instance.
    /// </summary>
    public void Save()
    {
      // Each bound saves only its own property. Order does not matter because they write
      // independent values.
      this.LowerBound.Save();
      this.UpperBound.Save();
    }

    private void OnBoundIsDirtyChanged(object sender, EventArgs e)
    {
      EventHandler handler = this.IsDirtyChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
  }
}
