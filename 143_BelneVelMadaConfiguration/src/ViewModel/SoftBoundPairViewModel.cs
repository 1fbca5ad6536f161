namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;
  using System.Collections.Generic;

  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.AtomsServices;
  using BelneVel.Common.LockHandling;

  /// <summary>
  /// A model for the soft bounds of a single axis.
  /// </summary>
  public sealed class SoftBoundPairViewModel : ItemsPropertyViewModel
  {
    /// <summary>
    /// Either bound stays null when the node has no axis type or lacks that property.
    /// </summary>
    private readonly PropertyViewModelGeneric<double> lowerSoftBound;
    private readonly PropertyViewModelGeneric<double> upperSoftBound;

    /// <summary>
    /// Initializes a new instance of the <see cref="SoftBoundPairViewModel"/> class.
    /// </summary>
    /// <param name="node">The <see cref="KinematicNode"/> the parameter should be loaded for</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public SoftBoundPairViewModel([NotNull]IKinematicNode node, [NotNull]IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(node, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // Without a controller the display name is used, except that the placeholder
      // "DefaultAxisName" is replaced by the "TxtAxis" text plus the 1-based node index. For
      // example, the third node gives "<TxtAxis> 3". With a controller the node identifier is
      // used.
      if (node.KinematicMachine.Controller == null)
      {
        // ReSharper disable once PossibleNullReferenceException
        if (node.DisplayName == "DefaultAxisName")
        {
          this.Name = string.Format("{0} {1}", this.ResolveResource("TxtAxis"), node.KinematicMachine.KinematicNodes.IndexOf(node) + 1);
        }
        else
        {
          this.Name = node.DisplayName;
        }
      }
      else
      {
        this.Name = node.GetIdentifier();
      }

      var properties = node.PropertiesRoot;
      // Validation is only set up for nodes that carry an axis type. Otherwise there is no
      // validation context and both bounds stay null.
      if (properties.ContainsProperty("Mada\\AxisType"))
      {
        var softBoundType = this.GetNodeType(properties);
        this.ValidationContext = new SoftBoundValidationContext(resolveResource, softBoundType);
        var softwareBoundLower = properties.GetProperty("Mada\\SoftwareBoundLower");
        if (softwareBoundLower != null)
        {
          this.lowerSoftBound = new PropertyViewModelGeneric<double>(softwareBoundLower, serviceProvider, this.ResolveResource, this.ParameterLockCondition);
          // Both bounds share one context so that editing one re-validates the other.
          this.ValidationContext.Add(this.lowerSoftBound);
          // Automation ids are built from Name, so Name must be assigned before this point.
          this.lowerSoftBound.AutomationId = string.Format("{0}_LowerBound", this.Name);
        }

        var softwareBoundUpper = properties.GetProperty("Mada\\SoftwareBoundUpper");
        if (softwareBoundUpper != null)
        {
          this.upperSoftBound = new PropertyViewModelGeneric<double>(softwareBoundUpper, serviceProvider, this.ResolveResource, this.ParameterLockCondition);
          this.ValidationContext.Add(this.upperSoftBound);
          this.upperSoftBound.AutomationId = string.Format("{0}_UpperBound", this.Name);
        }

        // One initial validation is enough, because validating either bound also checks the other
        // when it exists.
        this.ValidationContext.Validate(this.lowerSoftBound ?? this.upperSoftBound);
      }

      // The pair is filtered by its own name, not by the names of its bound items.
      this.FilterOnChilds = false;
    }

    /// <summary>
    /// Gets the lower soft bound.
    /// </summary>
    /// <value>
    /// The lower soft bound.
    /// </value>
    public PropertyViewModelGeneric<double> LowerSoftBound
    {
      get { return this.lowerSoftBound; }
    }

    /// <summary>
    /// Gets the upper soft bound.
    /// </summary>
    /// <value>
    /// The upper soft bound.
    /// </value>
    public PropertyViewModelGeneric<double> UpperSoftBound
    {
      get { return this.upperSoftBound; }
    }

    /// <summary>
    /// Initializes the items.
    /// </summary>
    /// <returns>
    /// Soft bounds depending on the Axistype and existing settings in the DAT file in a <see cref="SoftBoundPairViewModel"/>
    /// </returns>
    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      // Either yield may be null. The Items property skips null entries.
      yield return this.lowerSoftBound;
      yield return this.upperSoftBound;
    }

    /// <summary>
    /// Gets the type of the node.
    /// </summary>
    /// <param name="propertiesRoot">The properties root.</param>
    /// <returns>The axis type from the properties of the kinematic node with csv enum values</returns>
    private AxisTypeEnum GetNodeType(IPropertiesNode propertiesRoot)
    {
      // Enum.Parse is case-sensitive and throws if the stored text names no member of
      // AxisTypeEnum.
      var nodeType = propertiesRoot.GetValue<string>("Mada\\AxisType");
      return (AxisTypeEnum)Enum.Parse(typeof(AxisTypeEnum), nodeType);
    }
  }
}
